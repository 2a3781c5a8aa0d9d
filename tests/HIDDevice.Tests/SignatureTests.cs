using System;
using System.Text;
using HardwareInfo;
using Xunit;
using static HIDDevice.Tests.Wmi;

namespace HIDDevice.Tests
{
	public class SignatureTests
	{
		[Fact]
		public void VerifyRefusesAWrongSignatureAndANullScheme()
		{
			byte[] data = Encoding.ASCII.GetBytes("payload");
			// A new key does not accept 128 zero bytes as a signature. A null scheme gives false
			// instead of throwing.
			Assert.False(AesCipher.SignatureVerifier.Verify(new AesCipher.KeyProtector(), data, new byte[128]));
			Assert.False(AesCipher.SignatureVerifier.Verify(null, data, new byte[128]));
		}

		[Fact]
		public void ParseKeyReadsThreeDigitGroups()
		{
			AesCipher.SignatureVerifier verifier = new AesCipher.SignatureVerifier();
			// Groups of three digits become bytes: 065, 066 and 255 give 65, 66 and 255. The
			// trailing "12" is too short for a group and is dropped.
			verifier.ParseKey("065066255" + "12");
			Assert.Equal(new byte[] { 65, 66, 255 }, verifier.GetKeyBytes());
			// The group 256 does not fit in a byte.
			Assert.Throws<OverflowException>(() => verifier.ParseKey("001256"));
			string key = verifier.ExportKey();
			Assert.Contains("<Modulus>", key);
			// Only the public part is exported: Modulus is present, but the private exponent D is
			// not.
			Assert.DoesNotContain("<D>", key);
		}

		[Fact]
		public void KeyValueStoreKeepsTheFirstValueOfASwitch()
		{
			// The switch pattern is hidden: spelled as its marker it matches the marker text with
			// any char for its dot, and captures the id as the switch name.
			string prefix = M(4606).Replace("(", "").Replace(")", "").Replace(".", "-");
			// This drops the four digits of the id, leaving the marker text in front of it.
			prefix = prefix.Substring(0, prefix.Length - 4);
			AesCipher.KeyValueStore store = new AesCipher.KeyValueStore(new[] { "/a", prefix + "4606first", prefix + "4606second", "lone" });

			// A second switch with the same name is ignored, and "/a" and "lone" give no value.
			Assert.Equal("first", store.GetValue("4606"));
			Assert.Null(store.GetValue("/a"));
		}

		[Fact]
		public void Crc32NeedsItsTableThenGivesTheCheckValue()
		{
			byte[] check = Encoding.ASCII.GetBytes("123456789");
			// The table is built once per process, so the throw can only be checked if no earlier
			// test built it.
			if (!AesCipher.Crc32.IsTableReady())
			{
				Assert.Throws<InvalidOperationException>(() => AesCipher.Crc32.ComputeHash2(check));
			}
			AesCipher.Crc32.HashPolynomial();
			AesCipher.Crc32.HashInt32(-1);

			// 0xCBF43926 is the CRC-32 check value for "123456789" with the reflected polynomial
			// 0xEDB88320.
			Assert.Equal(BitConverter.GetBytes(0xCBF43926u), AesCipher.Crc32.ComputeHash2(check));
			Assert.Equal(0xEDB88320u, AesCipher.Crc32.Polynomial);
			Assert.Equal(BitConverter.GetBytes(0xCBF43926u), AesCipher.Crc32.GetEncodedBytes("123456789", Encoding.ASCII));
		}
	}
}
