using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace HardwareInfo
{
	internal sealed partial class AesCipher
	{
		/// <summary>
		/// The class's own key, used by every transform that takes none.
		/// </summary>
		private static readonly byte[] ownKey = new byte[] { 0x3b, 0x91, 0x0e, 0xd4, 0x67, 0xa2, 0x5c, 0x18, 0xf3, 0x4d, 0x82, 0x29, 0xb6, 0x70, 0xe5, 0x0a };

		/// <summary>
		/// XORs the whole stream, whatever its Position, with AES-encrypted counter blocks, so the
		/// same call undoes itself and keeps any length. closeStream closes the source stream.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] Encrypt(MemoryStream stream, byte[] key, bool closeStream)
		{
			byte[] data = stream.ToArray();
			if (closeStream)
			{
				stream.Close();
			}
			using (Aes aes = Aes.Create())
			{
				aes.Mode = CipherMode.ECB;
				aes.Padding = PaddingMode.None;
				aes.Key = key;
				using (ICryptoTransform transform = aes.CreateEncryptor())
				{
					byte[] counter = new byte[16];
					byte[] keystream = new byte[16];
					for (int i = 0; i < data.Length; i++)
					{
						if (i % 16 == 0)
						{
							BitConverter.GetBytes((long)(i / 16)).CopyTo(counter, 0);
							transform.TransformBlock(counter, 0, 16, keystream, 0);
						}
						data[i] ^= keystream[i % 16];
					}
				}
			}
			return data;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] Decrypt(MemoryStream stream, bool closeStream)
		{
			return this.Encrypt(stream, AesCipher.ownKey, closeStream);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] TransformStream(MemoryStream stream, bool closeStream)
		{
			return this.Encrypt(stream, AesCipher.ownKey, closeStream);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] DecryptStream(MemoryStream stream, bool closeStream)
		{
			return this.Encrypt(stream, AesCipher.ownKey, closeStream);
		}

		/// <summary>
		/// The CollectWmiData record, encrypted as a licence record is.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static byte[] CollectReportBytes()
		{
			return DigestHelper.EncryptContext(CollectWmiData());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static byte ToByteValue(char e)
		{
			return Convert.ToByte(e);
		}

		/// <summary>
		/// Escapes the text for use in a URL.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object TransformText(object e)
		{
			return Uri.EscapeDataString((string)e);
		}
	}
}
