/*
 * Reads license settings out of a configuration entry into this helper's properties, and loads
 * license bytes by passing them through an AesCipher before building an ActivationContext from the
 * result. ReadLicense fetches one entry from the context and then reads each setting under its own
 * key. Most settings sit in their own try/catch, so a missing or unparsable value falls back to a
 * default without stopping the settings after it. LoadFromBytes copies the bytes into a
 * MemoryStream, hands it to the cipher, and wraps the returned bytes in a stream that LoadLicense
 * consumes.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace HardwareInfo
{
	internal sealed partial class AesCipher
	{
		internal sealed partial class DigestHelper
		{
			/// <summary>
			/// Fills every license property from the entry found in the context under one key. Each
			/// setting has its own default, applied both when the key is absent and when parsing
			/// throws. ExpiryDate is the exception: on failure it keeps its previous value.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void ReadLicense(ActivationContext e)
			{
				ConfigEntry2 entry = (ConfigEntry2)LookupPropertyValue(GetResult(e), StringTable.StringTable.GetString(13682));
				try
				{
					// AllowDragDrop is set only when the value exists and is non-empty. An absent
					// or empty value leaves the previous setting in place, and only a thrown
					// exception forces false.
					if (ResolveNodeValue(entry, StringTable.StringTable.GetString(11680)) != null)
					{
						if (GetTextLength(entry.GetValue(StringTable.StringTable.GetString(11680))) > 0)
						{
							this.AllowDragDrop = ParseBool(ResolveNodeValue(entry, StringTable.StringTable.GetString(11680)));
						}
					}
				}
				catch
				{
					this.AllowDragDrop = false;
				}
				try
				{
					if (ResolveNodeValue(entry, StringTable.StringTable.GetString(11722)) != null)
					{
						// The date text is read by fixed positions: four characters for the year,
						// then two for the month, then two for the day. A shorter string or an
						// invalid month or day throws, and the empty catch keeps the old
						// ExpiryDate.
						string year = (string)SubstringRange(ResolveNodeValue(entry, StringTable.StringTable.GetString(11722)), 0, 4);
						string month = (string)SubstringRange(ResolveNodeValue(entry, StringTable.StringTable.GetString(11722)), 4, 2);
						string day = (string)SubstringRange(ResolveNodeValue(entry, StringTable.StringTable.GetString(11722)), 6, 2);
						this.ExpiryDate = new DateTime(ParseInt(year), ParseInt(month), ParseInt(day));
					}
				}
				catch
				{
				}
				// This call is not wrapped in a try block. If it throws, ReadLicense stops here
				// and none of the settings below are assigned.
				ProcessVerifierInput(this.Crypto, entry.GetValue(StringTable.StringTable.GetString(10584)));
				try
				{
					if (ResolveNodeValue(entry, StringTable.StringTable.GetString(12734)) != null)
					{
						this.IsEnterprise = ParseBool(ResolveNodeValue(entry, StringTable.StringTable.GetString(12734)));
					}
					else
					{
						this.IsEnterprise = false;
					}
				}
				catch
				{
					this.IsEnterprise = false;
				}
				try
				{
					if (ResolveNodeValue(entry, StringTable.StringTable.GetString(11524)) != null)
					{
						this.IsRegistered = ParseBool(ResolveNodeValue(entry, StringTable.StringTable.GetString(11524)));
					}
					else
					{
						this.IsRegistered = false;
					}
				}
				catch
				{
					this.IsRegistered = false;
				}
				try
				{
					if (ResolveNodeValue(entry, StringTable.StringTable.GetString(11562)) != null)
					{
						this.ExpandTreeOnOpen = ParseBool(ResolveNodeValue(entry, StringTable.StringTable.GetString(11562)));
					}
					else
					{
						this.ExpandTreeOnOpen = true;
					}
				}
				catch
				{
					this.ExpandTreeOnOpen = true;
				}
				try
				{
					if (ResolveNodeValue(entry, StringTable.StringTable.GetString(11600)) != null)
					{
						this.FilterByDate = ParseBool(entry.GetValue(StringTable.StringTable.GetString(11600)));
					}
					else
					{
						this.FilterByDate = true;
					}
				}
				catch
				{
					this.FilterByDate = true;
				}
				try
				{
					if (ResolveNodeValue(entry, StringTable.StringTable.GetString(11642)) != null)
					{
						this.CanExport = ParseBool(ResolveNodeValue(entry, StringTable.StringTable.GetString(11642)));
					}
					else
					{
						this.CanExport = true;
					}
				}
				catch
				{
					this.CanExport = true;
				}
				try
				{
					if (ResolveNodeValue(entry, StringTable.StringTable.GetString(12784)) != null)
					{
						this.IsNetworkAllowed = ParseBool(ResolveNodeValue(entry, StringTable.StringTable.GetString(12784)));
					}
					else
					{
						this.IsNetworkAllowed = false;
					}
				}
				catch
				{
					this.IsNetworkAllowed = false;
				}
				try
				{
					if (ResolveNodeValue(entry, StringTable.StringTable.GetString(12838)) != null)
					{
						// Enum.Parse needs the stored text to match a LicenseLimit member name. A
						// missing value or an unknown name both fall back to Trial_Days.
						this.Tier = (Licensing.LicenseLimit)Enum.Parse(typeof(Licensing.LicenseLimit), (string)ResolveNodeValue(entry, StringTable.StringTable.GetString(12838)));
					}
					else
					{
						this.Tier = Licensing.LicenseLimit.Trial_Days;
					}
				}
				catch
				{
					this.Tier = Licensing.LicenseLimit.Trial_Days;
				}
				try
				{
					if (ResolveNodeValue(entry, StringTable.StringTable.GetString(12888)) != null)
					{
						this.MaxUsers = ParseInt(ResolveNodeValue(entry, StringTable.StringTable.GetString(12888)));
					}
					else
					{
						this.MaxUsers = 1;
					}
				}
				catch
				{
					this.MaxUsers = 1;
				}
				try
				{
					if (ResolveNodeValue(entry, StringTable.StringTable.GetString(12520)) != null)
					{
						this.IsOffline = ParseBool(ResolveNodeValue(entry, StringTable.StringTable.GetString(12520)));
					}
					else
					{
						this.IsOffline = false;
					}
				}
				catch
				{
					this.IsOffline = false;
				}
				try
				{
					if (ResolveNodeValue(entry, StringTable.StringTable.GetString(12582)) != null)
					{
						this.IsBold = ParseBool(ResolveNodeValue(entry, StringTable.StringTable.GetString(12582)));
					}
					else
					{
						this.IsBold = true;
					}
				}
				catch
				{
					this.IsBold = true;
				}
				// IsBold chooses where the Icon bytes come from. When it is false, the bytes are
				// decoded from base64 text under a separate key. When it is true, they come from a
				// new SignatureVerifier. This block has no try, so a decode failure propagates to
				// the caller.
				if (!this.IsBold)
				{
					this.Icon = (byte[])DecodeBase64(ResolveNodeValue(entry, StringTable.StringTable.GetString(13718)));
				}
				else
				{
					this.Icon = new SignatureVerifier().GetKeyBytes();
				}
				try
				{
					if (entry.GetValue(StringTable.StringTable.GetString(12654)) != null)
					{
						this.EnableAutoLogin = ParseBool(ResolveNodeValue(entry, StringTable.StringTable.GetString(12654)));
					}
					else
					{
						this.EnableAutoLogin = false;
					}
				}
				catch
				{
					this.EnableAutoLogin = false;
				}
				try
				{
					if (ResolveNodeValue(entry, StringTable.StringTable.GetString(12210)) != null)
					{
						this.MaxHistoryItems = ParseInt(ResolveNodeValue(entry, StringTable.StringTable.GetString(12210)));
					}
					else
					{
						this.MaxHistoryItems = 1;
					}
				}
				catch
				{
					this.MaxHistoryItems = 1;
				}
				try
				{
					if (entry.GetValue(StringTable.StringTable.GetString(12258)) != null)
					{
						this.GracePeriodDays = ParseInt(ResolveNodeValue(entry, StringTable.StringTable.GetString(12258)));
					}
					else
					{
						this.GracePeriodDays = 5;
					}
				}
				catch
				{
					this.GracePeriodDays = 5;
				}
				try
				{
					this.Caption = entry.GetValue(StringTable.StringTable.GetString(13638));
				}
				catch
				{
					this.Caption = "";
				}
				try
				{
					// DataStream is reset to null before the lookup, so an absent value or any
					// failure below leaves it null rather than stale.
					this.DataStream = null;
					if (ResolveNodeValue(entry, StringTable.StringTable.GetString(13766)) != null)
					{
						string encoded = (string)ResolveNodeValue(entry, StringTable.StringTable.GetString(13766));
						// Every three characters of the text become one byte through ParseByte.
						// The integer division drops any trailing characters: seven characters
						// give two bytes, and the seventh character is ignored.
						byte[] array = new byte[GetTextLength(encoded) / 3];
						for (int num = 0; num < array.Length; num++)
						{
							string text = (string)SubstringRange(encoded, num * 3, 3);
							array[num] = ParseByte(text);
						}
						MemoryStream memoryStream = new MemoryStream();
						WriteBytes(memoryStream, array, 0, array.Length);
						// The stream is rewound after writing so the ActivationContext reads from
						// the first byte.
						SetStreamPosition(memoryStream, 0L);
						this.DataStream = new ActivationContext(memoryStream);
					}
				}
				catch
				{
				}
				try
				{
					// Attributes is cleared first, so the table holds only pairs from this entry.
					// An exception partway through the loop is swallowed and keeps the pairs added
					// so far.
					ClearHashtable(this.Attributes);
					string attributeText = (string)ResolveNodeValue(entry, StringTable.StringTable.GetString(10720));
					string[] array3 = (string[])SplitText(attributeText, new char[] { '|' });
					// The split pieces alternate between key and value. An odd count leaves the
					// last piece unused: five pieces give two pairs. Each key and value goes
					// through the same two text replacements before being stored.
					for (int num2 = 0; num2 < array3.Length / 2; num2++)
					{
						AddHashEntry(this.Attributes, ((string)ReplaceText(array3[num2 * 2], StringTable.StringTable.GetString(10682), StringTable.StringTable.GetString(10676))).Replace(StringTable.StringTable.GetString(10698), StringTable.StringTable.GetString(4420)), ReplaceText(ReplaceText(array3[num2 * 2 + 1], StringTable.StringTable.GetString(10682), StringTable.StringTable.GetString(10676)), StringTable.StringTable.GetString(10698), StringTable.StringTable.GetString(4420)));
					}
				}
				catch
				{
				}
			}
			/// <summary>
			/// Loads license data from raw bytes. The bytes are copied into a stream that
			/// ReadStreamContent reads through a new AesCipher. The returned bytes are then copied
			/// into a second stream, rewound, and wrapped in an ActivationContext, which is passed
			/// to LoadLicense.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void LoadFromBytes(byte[] e)
			{
				MemoryStream memoryStream = new MemoryStream();
				WriteBytes(memoryStream, e, 0, e.Length);
				AesCipher cipher = new AesCipher();
				byte[] array = (byte[])ReadStreamContent(cipher, memoryStream, true);
				MemoryStream memoryStream2 = new MemoryStream(array.Length);
				SetStreamPosition(memoryStream2, 0L);
				WriteBytes(memoryStream2, array, 0, array.Length);
				// Rewinding after the write puts the stream's read position at the start for the
				// ActivationContext.
				SetStreamPosition(memoryStream2, 0L);
				ActivationContext context = new ActivationContext(memoryStream2);
				CloseStream(memoryStream2);
				LoadLicense(context);
			}
		}
	}
}
