using System.Collections;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace HardwareInfo
{
	internal sealed partial class AesCipher
	{
		/// <summary>
		/// Checks RSA signatures (SHA-1, PKCS #1). A new one holds a fresh key of its own, so it
		/// accepts nothing until the signer's public key is imported through FromXmlString.
		/// </summary>
		internal sealed class KeyProtector : AsymmetricAlgorithm
		{
			private RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool VerifyHash(byte[] data, byte[] signature)
			{
				return this.rsa.VerifyData(data, "SHA1", signature);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override void FromXmlString(string xmlString)
			{
				this.rsa.FromXmlString(xmlString);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override string ToXmlString(bool includePrivateParameters)
			{
				return this.rsa.ToXmlString(includePrivateParameters);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					this.rsa.Clear();
				}
				base.Dispose(disposing);
			}
		}

		internal sealed partial class SignatureVerifier
		{
			private byte[] buffer;

			private string keyContainer;

			private bool failed = true;

			private KeyProtector keyProtector;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public SignatureVerifier() : this(new KeyProtector())
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public byte[] GetKeyBytes()
			{
				return this.buffer;
			}

			/// <summary>
			/// Each three digits give one byte, so "065066" gives { 65, 66 }; a trailing one or two
			/// digits are dropped, and a group above 255 throws.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void ParseKey(string text)
			{
				byte[] bytes = new byte[GetLength(text) / 3];
				for (int i = 0; i < bytes.Length; i++)
				{
					bytes[i] = ParseByte(SubstringOf(text, i * 3, 3));
				}
				this.buffer = bytes;
			}

			/// <summary>
			/// The public key as XML.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public string ExportKey()
			{
				return (string)ExportXmlKey(this.GetScheme(), false);
			}
		}

		internal sealed partial class KeyValueStore
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void AddEntry(object s, object key, object value)
			{
				((Hashtable)s).Add(key, value);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ReplaceWithRegex(object s, object input, object replacement)
			{
				return ((Regex)s).Replace((string)input, (string)replacement);
			}
		}
	}
}
