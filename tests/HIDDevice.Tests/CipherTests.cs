using System;
using System.IO;
using System.Linq;
using HardwareInfo;
using Xunit;

namespace HIDDevice.Tests
{
	public class CipherTests
	{
		/// <summary>
		/// The key is the bytes 1 to 16.
		/// </summary>
		static readonly byte[] Key = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();

		static MemoryStream Written(byte[] data)
		{
			MemoryStream stream = new MemoryStream();
			stream.Write(data, 0, data.Length);
			return stream;
		}

		[Theory]
		[InlineData(0)]
		[InlineData(15)]
		[InlineData(33)]
		public void CipherUndoesItselfForAnyLength(int length)
		{
			// Lengths 0, 15 and 33 cover empty input, input under 16 bytes and input over 32
			// bytes.
			byte[] plain = Enumerable.Range(0, length).Select(i => (byte)(i * 7)).ToArray();
			MemoryStream source = Written(plain);

			// Passing false leaves the source open, as checked just below. Passing true closes it,
			// as the next test shows.
			byte[] sealedBytes = new AesCipher().TransformStream(source, false);
			byte[] keyed = new AesCipher().Encrypt(Written(plain), Key, true);

			Assert.True(source.CanRead);
			Assert.Equal(length, sealedBytes.Length);
			Assert.Equal(plain, new AesCipher().DecryptStream(Written(sealedBytes), true));
			// Encrypt applied twice with the same key gives the plain bytes back.
			Assert.Equal(plain, new AesCipher().Encrypt(Written(keyed), Key, true));
			// For length 0 every array is empty, so the differences can only be checked on longer
			// input.
			if (length > 0)
			{
				Assert.NotEqual(plain, sealedBytes);
				Assert.NotEqual(sealedBytes, keyed);
			}
		}

		[Fact]
		public void TransformClosesTheSourceWhenAsked()
		{
			MemoryStream source = Written(new byte[] { 1, 2, 3 });
			new AesCipher().Decrypt(source, true);
			Assert.False(source.CanRead);
		}

		[Fact]
		public void EncryptStringDiffersFromEncryptToBase64OnlyByTransformText()
		{
			string text = "licence holder ~ 42";
			string base64 = AesCipher.EncryptToBase64(text, Key);
			string escaped = AesCipher.EncryptString(text, Key);

			Assert.Equal(base64, Uri.UnescapeDataString(escaped));
			// The text is 19 bytes, so its Base64 is 28 chars ending in "==". Escaping changes
			// '=', so the two forms differ.
			Assert.NotEqual(base64, escaped);
			byte[] plain = new AesCipher().Encrypt(Written(Convert.FromBase64String(base64)), Key, true);
			// Each byte becomes one char, so this check needs single-byte text.
			Assert.Equal(text, new string(plain.Select(b => (char)b).ToArray()));
		}

		[Fact]
		public void DecryptBytesGivesTheOwnKeyTransformInBase64()
		{
			byte[] data = { 20, 26, 12, 13 };
			byte[] transformed = Convert.FromBase64String(AesCipher.DecryptBytes(data));
			Assert.Equal(data, new AesCipher().Decrypt(Written(transformed), true));
			// The hex of several bytes is the hex of each byte in turn.
			Assert.Equal(AesCipher.BytesToHex(new byte[] { 1 }) + AesCipher.BytesToHex(new byte[] { 2 }), AesCipher.BytesToHex(new byte[] { 1, 2 }));
			Assert.NotEqual(AesCipher.BytesToHex(new byte[] { 1 }), AesCipher.BytesToHex(new byte[] { 2 }));
		}

		[Fact]
		public void DatesStopAtTheirHiddenFormats()
		{
			Assert.Throws<FormatException>(() => AesCipher.EncodeDate(new DateTime(2024, 5, 17)));
			Assert.Throws<OverflowException>(() => AesCipher.DecodeDate("020256"));
			Assert.Throws<FormatException>(() => AesCipher.DecodeDate("020024005017"));
		}
	}
}
