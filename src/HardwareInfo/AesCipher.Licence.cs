using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;

namespace HardwareInfo
{
	internal sealed partial class AesCipher
	{
		// The interop structs in AesCipher.10.cs hold these; no call uses them.
		private enum QueryFlags
		{
		}

		private enum QueryId
		{
		}

		private struct LayoutInfo
		{
		}

		/// <summary>
		/// The licence record's settings. A new one holds a fresh verifier, no attributes, an empty
		/// data document, empty byte arrays and empty texts.
		/// </summary>
		internal sealed partial class DigestHelper
		{
			public SignatureVerifier Crypto = new SignatureVerifier();

			public Hashtable Attributes = new Hashtable();

			public ActivationContext DataStream = new ActivationContext();

			public byte[] Data = new byte[0];

			public byte[] Icon = new byte[0];

			public string Caption = "";

			public DateTime ExpiryDate;

			public Licensing.LicenseLimit Tier;

			public int MaxUsers;

			public int MaxHistoryItems;

			public int GracePeriodDays;

			public bool AllowDragDrop;

			public bool CanExport;

			public bool CheckForUpdates;

			public bool EnableAutoLogin;

			public bool ExpandTreeOnOpen;

			public bool FilterByDate;

			public bool IsBold;

			public bool IsEnterprise;

			public bool IsNetworkAllowed;

			public bool IsOffline;

			public bool IsRegistered;

			public string Phone = "";

			public string Title = "";

			public string Author = "";

			public string Footer = "";

			public string Comment = "";

			public string Body = "";

			/// <summary>
			/// ReadLicense's settings, then the six text fields from the same record, each empty
			/// when absent.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void LoadLicense(ActivationContext context)
			{
				ReadLicense(context);
				ConfigEntry2 entry = (ConfigEntry2)LookupPropertyValue(GetResult(context), StringTable.StringTable.GetString(13682));
				Phone = ReadText(entry, "Phone");
				Title = ReadText(entry, "Title");
				Author = ReadText(entry, "Author");
				Footer = ReadText(entry, "Footer");
				Comment = ReadText(entry, "Comment");
				Body = ReadText(entry, "Body");
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private static string ReadText(ConfigEntry2 entry, string key)
			{
				string value = (string)ResolveNodeValue(entry, key);
				return value == null ? "" : value;
			}

			/// <summary>
			/// The value as a path beside the file at path; a rooted value stays as it is.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public string ResolvePath(string path, string value)
			{
				if (IsRootedPath(value))
				{
					return value;
				}
				return Path.Combine((string)GetParentDirectory(path), value);
			}

			/// <summary>
			/// The CollectWmiData record with one more entry that holds the hardware ID; the flags
			/// choose the ID's third and fourth sources.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public ActivationContext BuildReport(bool first, bool second)
			{
				ActivationContext report = CollectWmiData();
				ConfigEntry2 entry = new ConfigEntry2("Report");
				InitializeBuilder(entry, "HardwareId", BuildHardwareId(true, true, first, second), "");
				BindNode(GetResult(report), entry);
				return report;
			}
		}

		/// <summary>
		/// A colour as "R,G,B" text and back.
		/// </summary>
		internal static class MachineProbe
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static string FormatColor(Color color)
			{
				return color.R + "," + color.G + "," + color.B;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public static Color ParseColor(string text)
			{
				string[] parts = text.Split(',');
				return DigestHelper.MakeColor(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]));
			}
		}
	}
}
