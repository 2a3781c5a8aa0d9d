/*
 * Declares plain data records nested in AesCipher, which hold native handles, flag words and
 * fixed-size inline strings and byte arrays, and DigestHelper, a set of stateless static
 * forwarders. Most forwarders take their arguments as object, cast them to the expected type and
 * make a single call into the framework or into AesCipher's own types. These calls cover string
 * work, Base64, stream I/O, Hashtable edits, parsing, config sections, activation-context load and
 * save, and signature checks. NoInlining keeps every forwarder as its own call frame. A wrong
 * argument type fails at the cast with InvalidCastException, and errors from the wrapped call
 * propagate unchanged.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using HardwareInfo;

namespace HardwareInfo {
    internal sealed partial class AesCipher {
        /// <summary>
        /// Pairs a flags value and an id with the native handle they belong to.
        /// </summary>
        private struct HandlePair {
            internal AesCipher.QueryFlags PrimaryPart;

            internal AesCipher.QueryId SecondaryPart;

            internal IntPtr Handle;
        }

        /// <summary>
        /// Input record whose uint, char and byte fields lay out in declaration order, because C#
        /// structs default to sequential layout.
        /// </summary>
        private struct InputRecord {
            internal uint StateFlags;

            internal uint ModeFlags;

            internal char LeadChar;

            internal char TrailChar;

            internal byte LeadByte;

            internal byte TrailByte;

            internal uint WidthValue;

            internal uint HeightValue;

            internal uint OffsetValue;

            internal uint LengthValue;

            internal AesCipher.LayoutInfo Layout;

            internal uint Reserved;

            internal IntPtr ContextHandle;
        }

        /// <summary>
        /// Couples a native identifier with two fixed-width labels and an integer kind.
        /// </summary>
        internal struct ShortcutEntry {
            internal IntPtr Identifier;

            internal AesCipher.FixedLabel PrimaryLabel;

            internal AesCipher.FixedLabel SecondaryLabel;

            internal int Kind;
        }

        internal struct FixedLabel {
            /// <summary>
            /// ByValTStr stores the text inline as a 16-character buffer rather than as a pointer,
            /// so longer text is cut when the struct is marshaled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            internal string Text;
        }

        internal struct AdapterInfoList {
            internal IntPtr InstanceHandle;

            internal int Index;

            /// <summary>
            /// Reserves 260 inline characters, the same width as the Windows MAX_PATH limit.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            internal string FilePath;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 132)]
            internal string DisplayName;

            internal uint Attributes;

            /// <summary>
            /// Marshaled inline as exactly 8 bytes, not as a reference to a separate array.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            internal byte[] Signature;

            internal int Revision;

            internal uint SizeBytes;

            internal uint Timestamp;

            internal IntPtr BaseAddress;

            internal AesCipher.ShortcutEntry CreatedStamp;

            internal AesCipher.ShortcutEntry ModifiedStamp;

            internal AesCipher.ShortcutEntry AccessedStamp;

            /// <summary>
            /// A bool field in a marshaled struct defaults to a 4-byte Win32 BOOL, which affects
            /// the offsets of the fields after it.
            /// </summary>
            internal bool IsLoaded;

            internal AesCipher.ShortcutEntry ObtainedStamp;

            internal AesCipher.ShortcutEntry ExpiresStamp;

            internal int Priority;

            internal int Depth;
        }

        internal sealed partial class DigestHelper 
        {

            /// <summary>
            /// Adds an entry to a config section; both arguments must already be of those exact
            /// nested types.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void BindNode(object e, object o) {
                ((HardwareInfo.AesCipher.ConfigSection) e).AddEntry((HardwareInfo.AesCipher.ConfigEntry2) o);
            }
            /// <summary>
            /// Casts each part to string first, and string.Concat treats a null part as empty.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConcatThreeStrings(object e, object o, object z) {
                return string.Concat((string) e, (string) o, (string) z);
            }
            /// <summary>
            /// Turns a Color into text through MachineProbe; ParseColor further down is the reverse
            /// path.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ColorToText(Color e) {
                return HardwareInfo.AesCipher.MachineProbe.FormatColor(e);
            }
            /// <summary>
            /// Encodes every byte of the array; for example, 3 bytes become 4 characters.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object EncodeBase64(object e) {
                return System.Convert.ToBase64String((byte[]) e);
            }
            /// <summary>
            /// Writes the activation context out through the given TextWriter; LoadFromText reads
            /// the text form back.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void SerializeToWriter(object e, object o) {
                ((HardwareInfo.AesCipher.ActivationContext) e).Save((TextWriter) o);
            }
            /// <summary>
            /// ToArray copies the whole buffer whatever the current Position is.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object StreamToBytes(object e) {
                return ((MemoryStream) e).ToArray();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void CloseWriter(object e) {
                ((TextWriter) e).Close();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void CloseStream(object e) {
                ((Stream) e).Close();
            }
            /// <summary>
            /// Passes the stream and flag straight to the cipher's TransformStream;
            /// ReadStreamContent does the same for DecryptStream.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object TransformStreamContent(object e, object o, bool z) {
                return ((HardwareInfo.AesCipher) e).TransformStream((MemoryStream) o, z);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void WriteBytes(object e, object o, int z, int aa) {
                ((Stream) e).Write((byte[]) o, z, aa);
            }
            /// <summary>
            /// Returns the part before the last separator, so "C:\a\b.txt" gives "C:\a"; a root
            /// path or null gives null.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetParentDirectory(object e) {
                return Path.GetDirectoryName((string) e);
            }
            /// <summary>
            /// Upper-cases using the current culture's rules.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ToUpperText(object e) {
                return ((string) e).ToUpper();
            }
            /// <summary>
            /// Returns -1 when not found and 0 for an empty search string; the comparison is
            /// culture-sensitive.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int IndexOfText(object e, object o) {
                return ((string) e).IndexOf((string) o);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetTextLength(object e) {
                return ((string) e).Length;
            }
            /// <summary>
            /// Index equal to the length yields an empty string; a larger index throws
            /// ArgumentOutOfRangeException.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object SubstringFrom(object e, int o) {
                return ((string) e).Substring(o);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object TrimChars(object e, object o) {
                return ((string) e).Trim((char[]) o);
            }
            /// <summary>
            /// Throws IndexOutOfRangeException when the index is not below the string length.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static char CharAt(object e, int o) {
                return ((string) e)[o];
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool IsRootedPath(object e) {
                return Path.IsPathRooted((string) e);
            }
            /// <summary>
            /// Uses the object overload, so each value is turned into text with ToString and nulls
            /// become empty.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConcatObjects(object e, object o, object z) {
                return string.Concat(e, o, z);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object TrimText(object e) {
                return ((string) e).Trim();
            }
            /// <summary>
            /// Fills the activation context from its text form; SerializeToWriter produces that
            /// form.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void LoadFromText(object e, object o) {
                ((HardwareInfo.AesCipher.ActivationContext) e).Load((string) o);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ResolveNodeValue(object e, object o) {
                return ((HardwareInfo.AesCipher.ConfigEntry2) e).GetValue((string) o);
            }
            /// <summary>
            /// Accepts "true" or "false" in any letter case with surrounding whitespace; anything
            /// else throws FormatException.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool ParseBool(object e) {
                return bool.Parse((string) e);
            }
            /// <summary>
            /// Convert.ToInt32 returns 0 for a null string rather than throwing; malformed text
            /// throws FormatException.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int ParseInt(object e) {
                return System.Convert.ToInt32((string) e);
            }
            /// <summary>
            /// Hands the key text to the verifier's ParseKey.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void ProcessVerifierInput(object e, object o) {
                ((HardwareInfo.AesCipher.SignatureVerifier) e).ParseKey((string) o);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object SplitText(object e, object o) {
                return ((string) e).Split((char[]) o);
            }
            /// <summary>
            /// Hashtable.Add throws ArgumentException when the key is already present, so callers
            /// must clear the table or use unique keys.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void AddHashEntry(object e, object o, object z) {
                ((Hashtable) e).Add(o, z);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object LookupPropertyValue(object e, object o) {
                return ((HardwareInfo.AesCipher.ConfigSection) e).GetEntry((string) o);
            }
            /// <summary>
            /// Pairs with ResolveTypeHandle: a handle obtained from a token is turned into a Type
            /// here.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static Type ResolveRuntimeType(RuntimeTypeHandle e) {
                return Type.GetTypeFromHandle(e);
            }
            /// <summary>
            /// Case-sensitive; numeric text and comma-separated names for flag enums are accepted
            /// as well.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ParseEnumValue(Type e, object o) {
                return Enum.Parse(e, (string) o);
            }
            /// <summary>
            /// Ordinal comparison in which two nulls count as equal.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool AreStringsEqual(object e, object o) {
                return (string) e == (string) o;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object SubstringRange(object e, int o, int z) {
                return ((string) e).Substring(o, z);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static Color ParseColor(object e) {
                return HardwareInfo.AesCipher.MachineProbe.ParseColor((string) e);
            }
            /// <summary>
            /// Forwards the integer token to TypeHandleFactory to obtain a runtime type handle.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static RuntimeTypeHandle ResolveTypeHandle(int token) {
                return RuntimeSupport.TypeHandleFactory.GetTypeHandle(token);
            }
            /// <summary>
            /// Throws FormatException when the text is not valid Base64.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object DecodeBase64(object e) {
                return System.Convert.FromBase64String((string) e);
            }
            /// <summary>
            /// Null gives 0, while "256" throws OverflowException because a byte holds only 0 to
            /// 255.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static byte ParseByte(object e) {
                return System.Convert.ToByte((string) e);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void SetStreamPosition(object e, long o) {
                ((Stream) e).Position = o;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void ClearHashtable(object e) {
                ((Hashtable) e).Clear();
            }
            /// <summary>
            /// Forwards to DecryptStream with the flag unchanged.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ReadStreamContent(object e, object o, bool z) {
                return ((HardwareInfo.AesCipher) e).DecryptStream((MemoryStream) o, z);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static long GetStreamLength(object e) {
                return ((Stream) e).Length;
            }
            /// <summary>
            /// Read may return fewer bytes than requested, and 0 means the end of the stream, so
            /// callers that need a full block must loop.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int ReadBytes3(object e, object o, int z, int aa) {
                return ((Stream) e).Read((byte[]) o, z, aa);
            }
            /// <summary>
            /// Returns the verifier's result for the key protector, data and signature bytes,
            /// passed in that order.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool VerifySignature(object e, object o, object z) {
                return HardwareInfo.AesCipher.SignatureVerifier.Verify((HardwareInfo.AesCipher.KeyProtector) e, (byte[]) o, (byte[]) z);
            }
        }
    }
}
