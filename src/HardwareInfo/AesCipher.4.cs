/*
 * Gathers a few hardware properties through WMI into an activation context and converts dates,
 * strings and byte arrays to and from encoded text using the class's own Decrypt and Encrypt
 * methods. CollectWmiData reads the first instance of three WMI classes, each in its own try
 * block, so one failing query leaves the others in place. The date, string and Base64 helpers each
 * copy their bytes into a fresh MemoryStream rewound to position zero before handing it to a new
 * AesCipher instance.
 */
using System;
using System.IO;
using System.Management;
using System.Runtime.CompilerServices;

namespace HardwareInfo {
	internal sealed partial class AesCipher {
		/// <summary>
		/// Builds a new context and fills its buffered section with up to three entries, one per
		/// WMI class. Every failure is swallowed, so the context is returned even when no entry was
		/// added.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static AesCipher.ActivationContext CollectWmiData() {
			AesCipher.ActivationContext result = new AesCipher.ActivationContext();
			try {
				ManagementClass managementClass = new ManagementClass(StringTable.StringTable.GetString(1362));
				ManagementObjectCollection instances = managementClass.GetInstances();
				// Only the first instance is used: the break at the end of the loop body stops
				// after one entry, and an empty collection adds nothing.
				foreach (ManagementObject managementObject in instances) {
					AesCipher.ConfigEntry2 entry = new AesCipher.ConfigEntry2(StringTable.StringTable.GetString(2832));
					// A null property value is stored as an empty string rather than skipped, so
					// the entry still carries the key.
					if (GetPropertyValue(managementObject.Properties[StringTable.StringTable.GetString(2844)]) != null) {
						ConfigureEntry(entry, StringTable.StringTable.GetString(2844), GetPropertyValue(managementObject.Properties[StringTable.StringTable.GetString(2844)]).ToString(), "");
					}
					else {
						ConfigureEntry(entry, StringTable.StringTable.GetString(2844), "", "");
					}
					if (GetPropertyValue(GetPropertyByName(managementObject.Properties, StringTable.StringTable.GetString(2872))) != null) {
						ConfigureEntry(entry, StringTable.StringTable.GetString(2872), GetPropertyValue(GetPropertyByName(managementObject.Properties, StringTable.StringTable.GetString(2872)))
							.ToString(), "");
					}
					else {
						ConfigureEntry(entry, StringTable.StringTable.GetString(2872), "", "");
					}
					if (GetPropertyValue(GetPropertyByName(managementObject.Properties, StringTable.StringTable.GetString(2890))) != null) {
						ConfigureEntry(entry, StringTable.StringTable.GetString(2890), GetPropertyValue(GetPropertyByName(managementObject.Properties, StringTable.StringTable.GetString(2890)))
							.ToString(), "");
					}
					else {
						ConfigureEntry(entry, StringTable.StringTable.GetString(2890), "", "");
					}
					((AesCipher.ConfigSection)GetBufferedValue(result)).Add(entry);
					break;
				}
			}
			catch { }
			// Runs regardless of whether the first block succeeded. Its entry goes through AddItem
			// rather than a direct cast and Add.
			try {
				ManagementClass managementClass = new ManagementClass(StringTable.StringTable.GetString(1564));
				ManagementObjectCollection managementObjectCollection = managementClass.GetInstances();
				foreach (ManagementObject managementObject2 in managementObjectCollection) {
					AesCipher.ConfigEntry2 entry2 = new AesCipher.ConfigEntry2(StringTable.StringTable.GetString(2928));
					if (GetPropertyValue(GetPropertyByName(managementObject2.Properties, StringTable.StringTable.GetString(2844))) == null) {
						ConfigureEntry(entry2, StringTable.StringTable.GetString(2844), "", "");
						AddItem(GetBufferedValue(result), entry2);
					}
					else {
						ConfigureEntry(entry2, StringTable.StringTable.GetString(2844), GetPropertyValue(GetPropertyByName(managementObject2.Properties, StringTable.StringTable.GetString(2844))).ToString(), "");
						AddItem(GetBufferedValue(result), entry2);
					}
					break;
				}
			}
			catch { }
			try {
				ManagementClass managementClass = new ManagementClass(StringTable.StringTable.GetString(1672));
				ManagementObjectCollection managementObjectCollection = managementClass.GetInstances();
				foreach (ManagementObject managementObject3 in managementObjectCollection) {
					AesCipher.ConfigEntry2 entry3 = new AesCipher.ConfigEntry2(StringTable.StringTable.GetString(2942));
					// Reads Value through the collection indexer directly. If that throws for this
					// instance, the catch below drops the whole third entry.
					if (managementObject3.Properties[StringTable.StringTable.GetString(2844)].Value != null) {
						ConfigureEntry(entry3, StringTable.StringTable.GetString(2844), GetPropertyValue(GetPropertyByName(managementObject3.Properties, StringTable.StringTable.GetString(2844))).ToString(), "");
					}
					else {
						ConfigureEntry(entry3, StringTable.StringTable.GetString(2844), "", "");
					}
					if (GetPropertyValue(GetPropertyByName(managementObject3.Properties, StringTable.StringTable.GetString(38))) != null) {
						ConfigureEntry(entry3, StringTable.StringTable.GetString(38), GetPropertyValue(GetPropertyByName(managementObject3.Properties, StringTable.StringTable.GetString(38))).ToString(), "");
					}
					else {
						ConfigureEntry(entry3, StringTable.StringTable.GetString(38), "", "");
					}
					if (GetPropertyValue(GetPropertyByName(managementObject3.Properties, StringTable.StringTable.GetString(2964))) != null) {
						ConfigureEntry(entry3, StringTable.StringTable.GetString(2964), GetPropertyValue(GetPropertyByName(managementObject3.Properties, StringTable.StringTable.GetString(2964))).ToString(), "");
					}
					else {
						ConfigureEntry(entry3, StringTable.StringTable.GetString(2964), "", "");
					}
					AddItem(GetBufferedValue(result), entry3);
					break;
				}
			}
			catch { }
			// Holds zero to three entries, depending on which queries succeeded.
			return result;
		}

		/// <summary>
		/// Expects the text as consecutive three-digit decimal groups, one per byte: "012034"
		/// yields bytes 12 and 34, and a trailing partial group is ignored. A group above 255 or
		/// containing non-digits makes Convert.ToByte throw.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static DateTime DecodeDate(string text) {
			byte[] array = new byte[text.Length / 3];
			int num = 0;
			while (num < text.Length / 3) {
				array[num] = Convert.ToByte(text.Substring(num * 3, 3));
				num++;
			}
			MemoryStream memoryStream = new MemoryStream();
			memoryStream.Write(array, 0, array.Length);
			memoryStream.Position = 0L;
			// The decrypted array needs at least four bytes. The first two are formatted and
			// concatenated to form the year, the third is the month and the fourth the day, and
			// the DateTime constructor throws if any of these is out of range.
			byte[] array2 = new AesCipher().Decrypt(memoryStream, true);
			return new DateTime(Convert.ToInt32(array2[0].ToString(StringTable.StringTable.GetString(3608)) + array2[1].ToString(StringTable.StringTable.GetString(3608))), (int)array2[2], (int)array2[3]);
		}

		/// <summary>
		/// Splits the formatted year into two two-character pieces, so the formatted year must have
		/// at least four characters or Substring throws. Month and day follow as single bytes, and
		/// the four bytes pass through DecryptBytes to come back as Base64.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string EncodeDate(DateTime date) {
			byte[] array = new byte[]
			{
				Convert.ToByte(date.Year.ToString(StringTable.StringTable.GetString(3600)).Substring(0, 2)),
				Convert.ToByte(date.Year.ToString(StringTable.StringTable.GetString(3600)).Substring(2, 2)),
				Convert.ToByte(date.Month),
				Convert.ToByte(date.Day)
			};
			return DecryptBytes(array);
		}

		/// <summary>
		/// Formats every byte from CollectReportBytes with the same per-byte format string and
		/// joins the results in order, so an empty array yields an empty string. BytesToHex does
		/// the same for a caller-supplied array.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string ToHexString() {
			byte[] bytes = CollectReportBytes();
			string text = "";
			for (int i = 0; i < bytes.Length; i++) {
				text += bytes[i].ToString(StringTable.StringTable.GetString(3592));
			}
			return text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string BytesToHex(byte[] bytes) {
			string text = "";
			for (int i = 0; i < bytes.Length; i++) {
				text += bytes[i].ToString(StringTable.StringTable.GetString(3592));
			}
			return text;
		}

		/// <summary>
		/// Copies the data into a new stream and rewinds it so that Decrypt reads from the start.
		/// The return value is the Base64 form of the output, not the raw bytes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string DecryptBytes(byte[] data) {
			MemoryStream memoryStream = new MemoryStream();
			memoryStream.Write(data, 0, data.Length);
			memoryStream.Position = 0L;
			AesCipher cipher = new AesCipher();
			return Convert.ToBase64String(cipher.Decrypt(memoryStream, true));
		}

		/// <summary>
		/// Narrows each character to one byte via ToByteValue, encrypts the bytes with the given
		/// key, then passes the Base64 text through TransformText. EncryptToBase64 performs the
		/// same steps but returns the Base64 unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string EncryptString(string text, byte[] key) {
			byte[] array = new byte[text.Length];
			for (int i = 0; i < text.Length; i++) {
				array[i] = ToByteValue(text[i]);
			}
			MemoryStream memoryStream = new MemoryStream();
			memoryStream.Write(array, 0, array.Length);
			memoryStream.Position = 0L;
			AesCipher cipher = new AesCipher();
			byte[] array2 = cipher.Encrypt(memoryStream, key, true);
			return (string)TransformText(Convert.ToBase64String(array2));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string EncryptToBase64(string text, byte[] key) {
			byte[] array = new byte[text.Length];
			for (int i = 0; i < text.Length; i++) {
				array[i] = ToByteValue(text[i]);
			}
			MemoryStream memoryStream = new MemoryStream();
			memoryStream.Write(array, 0, array.Length);
			memoryStream.Position = 0L;
			AesCipher cipher = new AesCipher();
			byte[] array2 = cipher.Encrypt(memoryStream, key, true);
			return Convert.ToBase64String(array2);
		}
	}
}
