using System;
using System.Linq;
using System.Text;
using HardwareInfo;
using Xunit;
using static HIDDevice.Tests.Wmi;

namespace HIDDevice.Tests
{
	public class HardwareTests
	{
		[Fact]
		public void CollectWmiDataReadsTheFirstInstanceOfEachClass()
		{
			// There are two instances of the same class. Only the first one, "Maker", is expected
			// to be read.
			Environment.SetEnvironmentVariable("WMI_DATA", Write(
				"[" + M(1362) + "]\n" + M(2844) + "=Maker\n" + M(2890) + "=Version 2\n" +
				"[" + M(1362) + "]\n" + M(2844) + "=Second\n" +
				"[" + M(1564) + "]\n" + M(2844) + "=Bios Maker\n"));
			try
			{
				AesCipher.ConfigSection record = AesCipher.CollectWmiData().GetResult();

				AesCipher.ConfigEntry2 board = record.GetEntry(M(2832));
				Assert.Equal("Maker", board.GetValue(M(2844)));
				// A property that the data leaves out reads as "" in the record, although the stub
				// gives null for it.
				Assert.Equal("", board.GetValue(M(2872)));
				Assert.Equal("Version 2", board.GetValue(M(2890)));
				Assert.Equal("Bios Maker", record.GetEntry(M(2928)).GetValue(M(2844)));
				// A class with no instance in the file gives no section.
				Assert.Null(record.GetEntry(M(2942)));
			}
			finally
			{
				// This puts the shared file back, so later tests and the cached readers see the
				// data they expect.
				Use();
			}
		}

		[Fact]
		public void HardwareIdGroupComesFromWmiDataOrFromTheFallbackDigest()
		{
			Use();
			string[] separator = { M(2990) };
			// The last flag chooses between WMI data and the fallback. Both give 5 groups and
			// share the first 3.
			string[] fromData = AesCipher.BuildHardwareId(true, false, false, true).Split(separator, StringSplitOptions.None);
			string[] fallback = AesCipher.BuildHardwareId(true, false, false, false).Split(separator, StringSplitOptions.None);

			Assert.Equal(5, fromData.Length);
			Assert.Equal(fallback.Take(3), fromData.Take(3));
			// The fourth group is bytes 3 and 11 of the digest of "SYS-1" taken as UTF-16, the
			// value from the shared data file.
			byte[] digest = (byte[])AesCipher.GetHashedValue(Encoding.Unicode.GetBytes("SYS-1"));
			Assert.Equal(digest[3].ToString(M(2996)) + digest[11].ToString(M(2996)), fromData[3]);
			Assert.NotEqual(fallback[3], fromData[3]);
			Assert.NotEqual(fallback[4], fromData[4]);
		}
	}
}
