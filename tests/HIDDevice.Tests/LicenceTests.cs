using System;
using System.Drawing;
using System.IO;
using System.Text;
using HardwareInfo;
using Licensing;
using Xunit;
using static HIDDevice.Tests.Wmi;

namespace HIDDevice.Tests
{
	public class LicenceTests
	{
		/// <summary>
		/// One fixed folder is used, so its files are overwritten from run to run.
		/// </summary>
		static readonly string Folder = Path.Combine(Path.GetTempPath(), "hiddevice-licence");

		/// <summary>
		/// Several values set what is checked later. "065066" gives key bytes 65 and 66, three
		/// digits each. "20271231" is 31 December 2027. In "a|1|b|2|odd" the unpaired "odd" is
		/// dropped, which leaves 2 attributes. The relative Title is resolved against the licence
		/// file's folder, while the rooted Body is kept as written.
		/// </summary>
		static readonly string Record =
			"[" + M(13682) + "]\n" +
			M(10584) + " = 065066\n" +
			M(11680) + " = True\n" +
			M(11722) + " = 20271231\n" +
			M(11524) + " = True\n" +
			M(12838) + " = Runtime_Minutes\n" +
			M(12888) + " = 25\n" +
			M(12258) + " = soon\n" +
			M(13638) + " = Licensed to Test\n" +
			M(10720) + " = a|1|b|2|odd\n" +
			"Title = help/title.txt\n" +
			"Body = /srv/body.txt\n";

		static byte[] Sealed(string text)
		{
			MemoryStream stream = new MemoryStream();
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			stream.Write(bytes, 0, bytes.Length);
			// The stream is not rewound here. The cipher tests show the transform still reads it
			// from the start.
			return new AesCipher().TransformStream(stream, true);
		}

		static string Opened(byte[] data)
		{
			MemoryStream stream = new MemoryStream();
			stream.Write(data, 0, data.Length);
			return Encoding.UTF8.GetString(new AesCipher().DecryptStream(stream, true));
		}

		static string Saved(AesCipher.ActivationContext document)
		{
			StringWriter writer = new StringWriter();
			document.Save(writer);
			return writer.ToString();
		}

		static string WriteFile(string name, byte[] data)
		{
			Directory.CreateDirectory(Folder);
			string path = Path.Combine(Folder, name);
			File.WriteAllBytes(path, data);
			return path;
		}

		static void AssertRecordRead(AesCipher.DigestHelper helper)
		{
			Assert.Equal(new byte[] { 65, 66 }, helper.Crypto.GetKeyBytes());
			Assert.True(helper.AllowDragDrop);
			Assert.Equal(new DateTime(2027, 12, 31), helper.ExpiryDate);
			Assert.True(helper.IsRegistered);
			Assert.Equal(LicenseLimit.Runtime_Minutes, helper.Tier);
			Assert.Equal(25, helper.MaxUsers);
			Assert.Equal("Licensed to Test", helper.Caption);
			Assert.Equal(2, helper.Attributes.Count);
			Assert.Equal("2", helper.Attributes["b"]);
		}

		[Fact]
		public void LoadFromPathReadsThePlainRecordAndItsDefaults()
		{
			string path = WriteFile("plain.lic", Encoding.UTF8.GetBytes(Record));
			AesCipher.DigestHelper helper = new AesCipher.DigestHelper();

			helper.LoadFromPath(path);

			AssertRecordRead(helper);
			// These are the values used when the record leaves the key out.
			Assert.Equal(5, helper.GracePeriodDays);
			Assert.Equal(1, helper.MaxHistoryItems);
			Assert.False(helper.IsEnterprise);
			Assert.True(helper.ExpandTreeOnOpen && helper.FilterByDate && helper.CanExport && helper.IsBold);
			Assert.Empty(helper.Icon);
			Assert.Null(helper.DataStream);
			Assert.Equal(Path.Combine(Folder, "help/title.txt"), helper.Title);
			Assert.Equal("/srv/body.txt", helper.Body);
			Assert.Equal("", helper.Phone);
		}

		[Fact]
		public void EncryptedRecordLoadsFromFileBytesAndSettings()
		{
			byte[] data = Sealed(Record);
			string path = WriteFile("sealed.lic", data);

			AesCipher.DigestHelper fromFile = new AesCipher.DigestHelper();
			fromFile.LoadFromFile(path);
			AesCipher.DigestHelper parsed = new AesCipher.DigestHelper();
			parsed.ParseBytes(data);
			AesCipher.DigestHelper loaded = new AesCipher.DigestHelper();
			loaded.LoadFromBytes(data);
			AesCipher.DigestHelper unsigned = new AesCipher.DigestHelper();
			// Passing false reads the sealed record directly, without a signed wrapper.
			unsigned.DecryptInto(data, false, unsigned);

			AssertRecordRead(fromFile);
			AssertRecordRead(parsed);
			AssertRecordRead(loaded);
			AssertRecordRead(unsigned);
			Assert.Equal(Path.Combine(Folder, "help/title.txt"), fromFile.Title);
			// Parsing bytes keeps the relative Title as written, while the unsigned path gives "".
			Assert.Equal("help/title.txt", parsed.Title);
			Assert.Equal("", unsigned.Title);
			Assert.False(unsigned.CheckForUpdates);
			Assert.Equal("25", fromFile.ReadFile(path).GetResult().GetEntry(M(13682)).GetValue(M(12888)));
			Assert.Equal("25", fromFile.ReadSettings(data).GetResult().GetEntry(M(13682)).GetValue(M(12888)));
		}

		[Fact]
		public void SignedLicenceWithoutAValidSignatureIsRefused()
		{
			// The wrapper holds the sealed record and 128 zero bytes as its signature, which
			// cannot verify.
			string wrapper = "[" + M(13806) + "]\n" +
				M(13854) + " = " + Convert.ToBase64String(Sealed(Record)) + "\n" +
				M(13884) + " = " + Convert.ToBase64String(new byte[128]) + "\n";
			AesCipher.DigestHelper helper = new AesCipher.DigestHelper();
			AesCipher.SignatureVerifier first = helper.Crypto;
			AesCipher.KeyProtector firstScheme = first.GetScheme();

			helper.DecryptInto(Sealed(wrapper), true, helper);

			// A refused record leaves the licence unregistered. The old verifier is replaced and
			// its scheme disposed, which is why ToXmlString then throws.
			Assert.False(helper.IsRegistered);
			Assert.Equal(0, helper.MaxUsers);
			Assert.True(helper.CheckForUpdates);
			Assert.NotSame(first, helper.Crypto);
			Assert.Throws<ObjectDisposedException>(() => firstScheme.ToXmlString(false));

			AesCipher.SignatureVerifier second = helper.Crypto;
			// A missing file and data without a wrapper each replace the verifier too.
			helper.TryLoadFile(Path.Combine(Folder, "missing.lic"), true, helper);
			Assert.NotSame(second, helper.Crypto);

			AesCipher.SignatureVerifier third = helper.Crypto;
			helper.TryDecrypt(Sealed("no wrapper"), true, helper);
			Assert.NotSame(third, helper.Crypto);
			Assert.False(helper.IsRegistered);
		}

		[Fact]
		public void CreateContextHoldsEveryFieldItWrites()
		{
			AesCipher.DigestHelper helper = new AesCipher.DigestHelper();
			helper.IsRegistered = true;
			helper.MaxUsers = 7;
			helper.Tier = LicenseLimit.Runtime_Minutes;
			helper.Caption = "Caption";
			helper.Attributes["key"] = "value";

			AesCipher.ConfigEntry2 entry = helper.CreateContext().GetResult().GetEntry(M(13682));

			foreach (int id in new[] { 10584, 11680, 11722, 12734, 11524, 11562, 11600, 11642, 12784, 12838, 12888, 12520, 13718, 12582, 12654, 12210, 12258, 13766, 13638, 10720 })
			{
				Assert.NotNull(entry.GetValue(M(id)));
			}
			Assert.Equal("True", entry.GetValue(M(11524)));
			Assert.Equal("7", entry.GetValue(M(12888)));
			Assert.Equal("Runtime_Minutes", entry.GetValue(M(12838)));
			Assert.Equal("Caption", entry.GetValue(M(13638)));
			// The separator follows every key and every value, the last one included.
			Assert.Equal("key" + M(4420) + "value" + M(4420), entry.GetValue(M(10720)));
		}

		[Fact]
		public void RecordsAndReportsAreWrittenEncrypted()
		{
			// The hardware readers cache their results, so this must be the shared data file.
			Use();
			AesCipher.DigestHelper helper = new AesCipher.DigestHelper();
			helper.Data = new byte[] { 9, 8, 7 };
			string contextPath = Path.Combine(Folder, "saved.lic");
			string reportPath = Path.Combine(Folder, "report.bin");
			Directory.CreateDirectory(Folder);

			// The saved file is a sealed wrapper holding, in Base64, both EncryptContext and Data.
			helper.SaveContext(contextPath);
			helper.SaveReport(reportPath);

			// EncryptContext is the sealed form of what Save writes for CreateContext.
			Assert.Equal(Saved(helper.CreateContext()), Opened(helper.EncryptContext()));
			string wrapper = Opened(File.ReadAllBytes(contextPath));
			Assert.Contains(Convert.ToBase64String(helper.EncryptContext()), wrapper);
			Assert.Contains(Convert.ToBase64String(helper.Data), wrapper);
			Assert.Equal(helper.EncryptReport(), File.ReadAllBytes(reportPath));
			Assert.Equal(Saved(helper.BuildReport(false, false)), Opened(helper.EncryptReport()));
			Assert.Equal(Saved(helper.BuildReport(true, false)), Opened(helper.EncryptPrimaryReport()));
			Assert.Equal(Saved(helper.BuildReport(false, true)), Opened(helper.EncryptSecondaryReport()));
			// The secondary report carries the hardware id built with these flags.
			Assert.Contains(AesCipher.BuildHardwareId(true, true, false, true), Opened(helper.EncryptSecondaryReport()));
			// ToHexString is the hex of the sealed WMI record.
			Assert.Equal(AesCipher.BytesToHex(AesCipher.DigestHelper.EncryptContext(AesCipher.CollectWmiData())), new AesCipher().ToHexString());
		}

		[Fact]
		public void RelativePathsColoursAndTypeTokens()
		{
			AesCipher.DigestHelper helper = new AesCipher.DigestHelper();
			// The folder test appends the hidden separator, upper-cased on one side only, so a base
			// path lies inside only when its folder spells that separator in capitals.
			string inside = "/data/app" + M(68).ToUpper() + "/g.txt";
			Assert.Equal(M(68).ToUpper() + "/g.txt", helper.GetRelativePath("/data/app/x.lic", inside));
			Assert.Equal("/data/app/g.txt", helper.GetRelativePath("/data/app/x.lic", "/data/app/g.txt"));
			// A base path in another folder leaves the path whole.
			Assert.Equal(inside, helper.GetRelativePath("/app/x.lic", inside));
			Assert.Equal("/other/g.txt", helper.GetRelativePath("/data/app/x.lic", "/other/g.txt"));
			// A null base path returns the path unchanged.
			Assert.Equal("b", helper.GetRelativePath(null, "b"));

			Color colour = Color.FromArgb(157, 211, 252);
			// The colour is written as decimal "R,G,B". FromArgb with three parts gives alpha 255,
			// so the round trip keeps the whole ARGB value.
			Assert.Equal("157,211,252", AesCipher.DigestHelper.ColorToText(colour));
			Assert.Equal(colour.ToArgb(), AesCipher.DigestHelper.ParseColor("157,211,252").ToArgb());

			// The token is resolved in the library's own module.
			Type type = Type.GetTypeFromHandle(AesCipher.DigestHelper.ResolveTypeHandle(typeof(AesCipher.DigestHelper).MetadataToken));
			Assert.Equal(typeof(AesCipher.DigestHelper), type);
		}
	}
}
