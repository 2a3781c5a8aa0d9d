/*
 * Builds activation data as a tree of named text fields, serializes it, and turns the result into
 * bytes through AesCipher. CreateContext copies the helper's key bytes, flags, limits, dates,
 * serialized data stream, caption and attribute pairs into one entry. The Encrypt methods all
 * follow one pipeline: get a context, serialize it into a MemoryStream with a StreamWriter, then
 * call TransformStream with true. SaveContext passes that output through WrapPayload, which packs
 * it with Data and transforms again with false, then writes it to a file. GetRelativePath turns a
 * path into one relative to another path's folder.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;

namespace HardwareInfo
{
	internal sealed partial class AesCipher
	{
		internal sealed partial class DigestHelper
		{
			/// <summary>
			/// Builds a new context with a single entry, filled field by field from this helper's
			/// current state. It also replaces Icon with fresh key bytes from a new
			/// SignatureVerifier, so each call changes that field before the base64 copy of it is
			/// stored.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public ActivationContext CreateContext()
			{
				ActivationContext context = new ActivationContext();
				ConfigEntry2 entry = new ConfigEntry2(StringTable.StringTable.Get(13682));
				string keyText = "";
				// Each key byte is formatted with the same table format string and appended with
				// no separator, so the field is just the formatted bytes placed end to end.
				for (int i = 0; i < Crypto.GetKeyBytes().Length; i++)
				{
					keyText = (string)ConcatStrings(keyText, ((byte[])GetKey(Crypto))[i].ToString(StringTable.StringTable.Get(3592)));
				}
				InitializeBuilder(entry, StringTable.StringTable.Get(10584), keyText, "");
				InitializeBuilder(entry, StringTable.StringTable.Get(11680), AllowDragDrop.ToString(), "");
				// Year, month and day are formatted separately and joined with no separator, so
				// the field depends on those format strings to keep a fixed width.
				InitializeBuilder(entry, StringTable.StringTable.Get(11722), ConcatThreeStrings(ExpiryDate.Year.ToString(StringTable.StringTable.Get(3600)), ExpiryDate.Month.ToString(StringTable.StringTable.Get(3608)), ExpiryDate.Day.ToString(StringTable.StringTable.Get(3608))), "");
				InitializeBuilder(entry, StringTable.StringTable.Get(12734), IsEnterprise.ToString(), "");
				InitializeBuilder(entry, StringTable.StringTable.Get(11524), IsRegistered.ToString(), "");
				InitializeBuilder(entry, StringTable.StringTable.Get(11562), ExpandTreeOnOpen.ToString(), "");
				InitializeBuilder(entry, StringTable.StringTable.Get(11600), FilterByDate.ToString(), "");
				InitializeBuilder(entry, StringTable.StringTable.Get(11642), CanExport.ToString(), "");
				InitializeBuilder(entry, StringTable.StringTable.Get(12784), IsNetworkAllowed.ToString(), "");
				InitializeBuilder(entry, StringTable.StringTable.Get(12838), Tier.ToString(), "");
				InitializeBuilder(entry, StringTable.StringTable.Get(12888), MaxUsers.ToString(), "");
				InitializeBuilder(entry, StringTable.StringTable.Get(12520), IsOffline.ToString(), "");
				Icon = new SignatureVerifier().GetKeyBytes();
				InitializeBuilder(entry, StringTable.StringTable.Get(13718), EncodeBase64(Icon), "");
				InitializeBuilder(entry, StringTable.StringTable.Get(12582), IsBold.ToString(), "");
				InitializeBuilder(entry, StringTable.StringTable.Get(12654), EnableAutoLogin.ToString(), "");
				InitializeBuilder(entry, StringTable.StringTable.Get(12210), MaxHistoryItems.ToString(), "");
				InitializeBuilder(entry, StringTable.StringTable.Get(12258), GracePeriodDays.ToString(), "");
				// DataStream is serialized into its own memory stream, and the resulting bytes are
				// formatted one by one like the key.
				MemoryStream memoryStream = new MemoryStream();
				StreamWriter streamWriter = new StreamWriter((Stream)memoryStream);
				SerializeToWriter(DataStream, streamWriter);
				byte[] array = (byte[])StreamToBytes(memoryStream);
				string dataText = "";
				for (int j = 0; j < array.Length; j++)
				{
					dataText = (string)ConcatStrings(dataText, array[j].ToString(StringTable.StringTable.Get(3592)));
				}
				// The writer and stream are closed only after the bytes have been copied into the
				// array.
				CloseWriter(streamWriter);
				CloseStream(memoryStream);
				InitializeBuilder(entry, StringTable.StringTable.Get(13766), dataText, "");
				InitializeBuilder(entry, StringTable.StringTable.Get(13638), Caption, "");
				string attributesText = "";
				// Each attribute adds its key and value to the text, each followed by the table
				// delimiter.
				IDictionaryEnumerator enumerator = (IDictionaryEnumerator)GetHashtableEnumerator(Attributes);
				while (MoveNextEntry(enumerator))
				{
					string[] parts = new string[5];
					parts[0] = attributesText;
					// Occurrences of the delimiter inside a key or value are replaced before the
					// delimiter is appended. This keeps the delimiter from appearing inside a key
					// or value, where it would be read as a boundary between items.
					parts[1] = (string)ReplaceText(enumerator.Key.ToString().Replace(StringTable.StringTable.Get(10676), StringTable.StringTable.Get(10682)), StringTable.StringTable.Get(4420), StringTable.StringTable.Get(10698));
					parts[2] = StringTable.StringTable.Get(4420);
					parts[3] = (string)ReplaceText(ReplaceText(GetEntryValue(enumerator).ToString(), StringTable.StringTable.Get(10676), StringTable.StringTable.Get(10682)), StringTable.StringTable.Get(4420), StringTable.StringTable.Get(10698));
					parts[4] = StringTable.StringTable.Get(4420);
					attributesText = (string)JoinStrings(parts);
				}
				// One more replacement is applied to the whole joined text, after all pairs are
				// added.
				attributesText = (string)ReplaceText(attributesText, StringTable.StringTable.Get(86), StringTable.StringTable.Get(10714));
				InitializeBuilder(entry, StringTable.StringTable.Get(10720), attributesText, "");
				// The entry is attached to the context's result node only after every field has
				// been added.
				BindNode(GetResult(context), entry);
				return context;
			}

			/// <summary>
			/// Serializes the report from BuildReport(false, false). The primary and secondary
			/// variants below differ only in the two flags passed.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public byte[] EncryptReport()
			{
				ActivationContext source = BuildReport(false, false);
				MemoryStream memoryStream = new MemoryStream();
				StreamWriter destination = new StreamWriter((Stream)memoryStream);
				SerializeToWriter(source, destination);
				AesCipher cipher = new AesCipher();
				return cipher.TransformStream(memoryStream, true);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public byte[] EncryptPrimaryReport()
			{
				ActivationContext source = BuildReport(true, false);
				MemoryStream memoryStream = new MemoryStream();
				StreamWriter destination = new StreamWriter((Stream)memoryStream);
				SerializeToWriter(source, destination);
				AesCipher cipher = new AesCipher();
				return cipher.TransformStream(memoryStream, true);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public byte[] EncryptSecondaryReport()
			{
				ActivationContext source = BuildReport(false, true);
				MemoryStream memoryStream = new MemoryStream();
				StreamWriter destination = new StreamWriter((Stream)memoryStream);
				SerializeToWriter(source, destination);
				AesCipher cipher = new AesCipher();
				return cipher.TransformStream(memoryStream, true);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public byte[] EncryptContext()
			{
				ActivationContext source = CreateContext();
				MemoryStream memoryStream = new MemoryStream();
				StreamWriter destination = new StreamWriter((Stream)memoryStream);
				SerializeToWriter(source, destination);
				AesCipher cipher = new AesCipher();
				return cipher.TransformStream(memoryStream, true);
			}

			/// <summary>
			/// Runs the shared serialize-and-transform pipeline on a context that the caller
			/// supplies.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static byte[] EncryptContext(ActivationContext source)
			{
				MemoryStream memoryStream = new MemoryStream();
				StreamWriter destination = new StreamWriter((Stream)memoryStream);
				SerializeToWriter(source, destination);
				AesCipher cipher = new AesCipher();
				return cipher.TransformStream(memoryStream, true);
			}

			/// <summary>
			/// Produces two layers: the encrypted context is wrapped with Data and transformed
			/// again. FileMode.Create overwrites any existing file at path.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SaveContext(string path)
			{
				byte[] array = EncryptContext();
				array = WrapPayload(array);
				FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
				WriteBytes(fileStream, array, 0, array.Length);
				CloseStream(fileStream);
			}

			/// <summary>
			/// Stores the payload and Data as base64 fields of a new entry. TransformStream is
			/// called with false here, unlike the true used for the inner layers.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public byte[] WrapPayload(byte[] payload)
			{
				ActivationContext source = new ActivationContext();
				ConfigEntry2 entry = new ConfigEntry2(StringTable.StringTable.Get(13806));
				InitializeBuilder(entry, StringTable.StringTable.Get(13854), EncodeBase64(payload), "");
				InitializeBuilder(entry, StringTable.StringTable.Get(13884), EncodeBase64(Data), "");
				BindNode(GetResult(source), entry);
				MemoryStream memoryStream = new MemoryStream();
				StreamWriter destination = new StreamWriter((Stream)memoryStream);
				SerializeToWriter(source, destination);
				AesCipher cipher = new AesCipher();
				return cipher.TransformStream(memoryStream, false);
			}

			/// <summary>
			/// Writes the report output directly, with no WrapPayload layer, unlike SaveContext.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SaveReport(string path)
			{
				byte[] array = EncryptReport();
				FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
				WriteBytes(fileStream, array, 0, array.Length);
				CloseStream(fileStream);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public string GetRelativePath(string InStr, string BaseStr)
			{
				string result;
				try
				{
					// The test compares upper-cased folder paths, so a match ignores letter case.
					// The same separator is appended to both folders, so a folder only matches on
					// whole path components. InStr's folder must start the base folder.
					if (IndexOfText(ConcatStrings(ToUpperText(GetParentDirectory(ReplaceText(ReplaceText(BaseStr, StringTable.StringTable.Get(32), ""), StringTable.StringTable.Get(92), ""))), StringTable.StringTable.Get(68)), ToUpperText(ConcatStrings(GetParentDirectory(InStr), StringTable.StringTable.Get(68)))) == 0)
					{
						// The remainder is cut from the original BaseStr, not from the copy used
						// in the test, at the length of InStr's folder. For example, if that
						// folder is C:\App and BaseStr is C:\App\Data\x.txt, cutting at 6 gives
						// \Data\x.txt, and the backslash trim turns it into Data\x.txt.
						object remainder = SubstringFrom(BaseStr, GetTextLength(GetParentDirectory(InStr)));
						char[] separators = new char[1] { '\\' };
						result = (string)TrimChars(remainder, separators);
					}
					else
					{
						// A base path outside InStr's folder is returned unchanged.
						result = BaseStr;
					}
				}
				catch
				{
					// Any exception from the path helpers also falls back to the unchanged
					// BaseStr.
					result = BaseStr;
				}
				return result;
			}
		}
	}
}
