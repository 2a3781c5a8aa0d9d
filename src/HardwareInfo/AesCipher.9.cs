using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace HardwareInfo
{
    using System.Collections;
    using System.Drawing;
    using System.IO;
    using System.Management;
    using System.Runtime.CompilerServices;
    using System.Security.AccessControl;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Class AesCipher.
    /// </summary>
    internal sealed partial class AesCipher
    {
        /// <summary>
        /// Class DigestHelper.
        /// </summary>
        internal sealed partial class DigestHelper
        {
            /// <summary>
            /// Reads the whole file into one buffer, decrypts it and loads the licence from the
            /// plaintext. A zero-length file yields an empty buffer that is still passed to the
            /// cipher.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void LoadFromFile(string path)
            {
                FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
                SetStreamPosition(file, 0L);
                byte[] data = new byte[GetStreamLength(file)];
                ReadBytes3(file, data, 0, data.Length);
                CloseStream(file);

                byte[] encrypted = data;
                MemoryStream input = new MemoryStream();
                WriteBytes(input, encrypted, 0, encrypted.Length);
                AesCipher cipher = new AesCipher();
                byte[] plain = (byte[])ReadStreamContent(cipher, input, true);

                MemoryStream output = new MemoryStream(plain.Length);
                SetStreamPosition(output, 0L);
                WriteBytes(output, plain, 0, plain.Length);
                // Writing leaves the position at the end, so it is reset before the context reads
                // the stream.
                output.Position = 0L;
                ActivationContext context = new ActivationContext(output);
                CloseStream(output);
                LoadLicense(context);

                // Each non-empty text field is resolved against the location of the loaded file.
                // Empty fields stay empty. This runs after LoadLicense and uses the values it set.
                if (GetTextLength(Phone) > 0)
                {
                    Phone = ResolvePath(path, Phone);
                }
                if (GetTextLength(Title) > 0)
                {
                    Title = ResolvePath(path, Title);
                }
                if (Author.Length > 0)
                {
                    Author = ResolvePath(path, Author);
                }
                if (Footer.Length > 0)
                {
                    Footer = ResolvePath(path, Footer);
                }
                if (GetTextLength(Comment) > 0)
                {
                    Comment = ResolvePath(path, Comment);
                }
                if (GetTextLength(Body) > 0)
                {
                    Body = ResolvePath(path, Body);
                }
            }

            /// <summary>
            /// Same as LoadFromFile but from memory. There is no path, so text fields are left
            /// unresolved.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ParseBytes(byte[] data)
            {
                byte[] source = data;
                byte[] encrypted = source;
                MemoryStream input = new MemoryStream();
                WriteBytes(input, encrypted, 0, encrypted.Length);
                AesCipher cipher = new AesCipher();
                byte[] plain = (byte[])ReadStreamContent(cipher, input, true);

                MemoryStream output = new MemoryStream(plain.Length);
                SetStreamPosition(output, 0L);
                output.Write(plain, 0, plain.Length);
                // Reset to the start, so the context reads the plaintext from the first byte.
                SetStreamPosition(output, 0L);
                ActivationContext context = new ActivationContext(output);
                CloseStream(output);
                LoadLicense(context);
            }

            /// <summary>
            /// When signed is true, the decrypted data must hold an entry with a base64 payload and
            /// a base64 signature. When signed is false, the data is decrypted and read directly.
            /// CheckForUpdates always ends equal to signed.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void DecryptInto(byte[] data, bool signed, DigestHelper owner)
            {
                if (signed)
                {
                    MemoryStream input = new MemoryStream();
                    WriteBytes(input, data, 0, data.Length);
                    AesCipher cipher = new AesCipher();
                    byte[] plain = (byte[])ReadStreamContent(cipher, input, true);

                    MemoryStream output = new MemoryStream(plain.Length);
                    SetStreamPosition(output, 0L);
                    WriteBytes(output, plain, 0, plain.Length);
                    SetStreamPosition(output, 0L);
                    ActivationContext context = new ActivationContext(output);
                    output.Close();

                    ConfigEntry2 entry = (ConfigEntry2)LookupPropertyValue(GetResult(context), StringTable.StringTable.GetString(13806));
                    // The payload and the signature are decoded separately. A malformed base64
                    // value throws FormatException, which TryLoadFile and TryDecrypt catch.
                    byte[] payload = (byte[])DecodeBase64(ResolveNodeValue(entry, StringTable.StringTable.GetString(13854)));
                    byte[] signature = Convert.FromBase64String((string)ResolveNodeValue(entry, StringTable.StringTable.GetString(13884)));

                    // The payload is checked against the owner's key, not this instance's. On
                    // success the payload is still encrypted and goes through the unsigned branch
                    // below. On failure the current key is cleared and replaced with an empty
                    // verifier, and nothing is loaded.
                    if (VerifySignature(GetCryptoAlgorithm(owner.Crypto), payload, signature))
                    {
                        // Recursion is one level deep only, because signed is false here. The
                        // nested call sets CheckForUpdates to false, and the line after the
                        // if-else then sets it back to true.
                        DecryptInto(payload, false, owner);
                    }
                    else
                    {
                        // Crypto, or its scheme, may be null. In that case it is only replaced,
                        // with nothing to clear.
                        if (Crypto != null && GetCryptoAlgorithm(Crypto) != null)
                        {
                            ClearCrypto(GetCryptoAlgorithm(Crypto));
                        }
                        Crypto = new SignatureVerifier();
                    }
                    // Set after the nested call so that the outer call's flag wins.
                    CheckForUpdates = signed;
                    return;
                }

                MemoryStream rawInput = new MemoryStream();
                WriteBytes(rawInput, data, 0, data.Length);
                AesCipher rawCipher = new AesCipher();
                byte[] rawPlain = (byte[])ReadStreamContent(rawCipher, rawInput, true);

                MemoryStream rawOutput = new MemoryStream(rawPlain.Length);
                SetStreamPosition(rawOutput, 0L);
                WriteBytes(rawOutput, rawPlain, 0, rawPlain.Length);
                rawOutput.Position = 0L;
                ActivationContext rawContext = new ActivationContext(rawOutput);
                CloseStream(rawOutput);
                // The unsigned branch uses ReadLicense rather than LoadLicense. Text fields are
                // not resolved against any path here.
                ReadLicense(rawContext);
                CheckForUpdates = signed;
            }

            /// <summary>
            /// Decrypts without loading anything. The output stream is not closed here, unlike the
            /// loaders, so the returned context keeps an open stream.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public ActivationContext ReadSettings(byte[] data)
            {
                MemoryStream input = new MemoryStream();
                WriteBytes(input, data, 0, data.Length);
                AesCipher cipher = new AesCipher();
                byte[] plain = (byte[])ReadStreamContent(cipher, input, true);

                MemoryStream output = new MemoryStream(plain.Length);
                SetStreamPosition(output, 0L);
                WriteBytes(output, plain, 0, plain.Length);
                SetStreamPosition(output, 0L);
                ActivationContext context = new ActivationContext(output);
                return context;
            }

            /// <summary>
            /// The file is read whole before DecryptInto. Exceptions are swallowed and only the
            /// verifier is reset.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void TryLoadFile(string path, bool signed, DigestHelper owner)
            {
                byte[] data;
                try
                {
                    FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
                    SetStreamPosition(file, 0L);
                    data = new byte[GetStreamLength(file)];
                    ReadBytes3(file, data, 0, data.Length);
                    file.Close();
                    DecryptInto(data, signed, owner);
                }
                catch
                {
                    // Any failure on the way, from opening the file to reading the licence, leaves
                    // Crypto as a new, empty verifier. The old algorithm is cleared first so its
                    // key material is released.
                    if (Crypto != null && GetCryptoAlgorithm(Crypto) != null)
                    {
                        ClearCrypto(GetCryptoAlgorithm(Crypto));
                    }
                    Crypto = new SignatureVerifier();
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void TryDecrypt(byte[] data, bool signed, DigestHelper owner)
            {
                try
                {
                    DecryptInto(data, signed, owner);
                }
                catch
                {
                    // Same recovery as in TryLoadFile, for an in-memory buffer.
                    if (Crypto != null && Crypto.GetScheme() != null)
                    {
                        ClearCrypto(GetCryptoAlgorithm(Crypto));
                    }
                    Crypto = new SignatureVerifier();
                }
            }

            /// <summary>
            /// File-based form of ReadSettings. The file stream is closed before decryption, and
            /// the decrypted stream is left open.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public ActivationContext ReadFile(string path)
            {
                FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
                SetStreamPosition(file, 0L);
                byte[] data = new byte[GetStreamLength(file)];
                ReadBytes3(file, data, 0, data.Length);
                CloseStream(file);
                return ReadSettings(data);
            }

            /// <summary>
            /// The context is built from the path itself, with no decryption step. Only the field
            /// resolution matches LoadFromFile.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void LoadFromPath(string path)
            {
                LoadLicense(new ActivationContext(path));

                if (GetTextLength(Phone) > 0)
                {
                    Phone = ResolvePath(path, Phone);
                }
                if (GetTextLength(Title) > 0)
                {
                    Title = ResolvePath(path, Title);
                }
                if (GetTextLength(Author) > 0)
                {
                    Author = ResolvePath(path, Author);
                }
                if (GetTextLength(Footer) > 0)
                {
                    Footer = ResolvePath(path, Footer);
                }
                if (GetTextLength(Comment) > 0)
                {
                    Comment = ResolvePath(path, Comment);
                }
                if (GetTextLength(Body) > 0)
                {
                    Body = ResolvePath(path, Body);
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void Warmup()
            {
                Bootstrapper.Bootstrapper.Initialize();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static DateTime GetCurrentTime()
            {
                return DateTime.Now;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static Color MakeColor(int red, int green, int blue)
            {
                return Color.FromArgb(red, green, blue);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool ReturnTrue()
            {
                return true;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool ReturnFalse()
            {
                return false;
            }

            /// <summary>
            /// These helpers take object and cast inside. An argument of the wrong type throws
            /// InvalidCastException at the call.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetCryptoAlgorithm(object verifier)
            {
                return ((SignatureVerifier)verifier).GetScheme();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void ClearCrypto(object algorithm)
            {
                ((AsymmetricAlgorithm)algorithm).Clear();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void InitializeBuilder(object entry, object first, object second, object third)
            {
                ((ConfigEntry2)entry).Initialize((string)first, (string)second, (string)third);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetKey(object verifier)
            {
                return ((SignatureVerifier)verifier).GetKeyBytes();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConcatStrings(object first, object second)
            {
                return (string)first + (string)second;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetAlgorithmName(object verifier)
            {
                return ((SignatureVerifier)verifier).ExportKey();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetHashtableEnumerator(object table)
            {
                return ((Hashtable)table).GetEnumerator();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetEntryKey(object enumerator)
            {
                return ((IDictionaryEnumerator)enumerator).Key;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ReplaceText(object text, object oldValue, object newValue)
            {
                return ((string)text).Replace((string)oldValue, (string)newValue);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetEntryValue(object enumerator)
            {
                return ((IDictionaryEnumerator)enumerator).Value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object JoinStrings(object parts)
            {
                return string.Concat((string[])parts);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool MoveNextEntry(object enumerator)
            {
                return ((IEnumerator)enumerator).MoveNext();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetResult(object context)
            {
                return ((ActivationContext)context).GetResult();
            }
        }
    }
}
