using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;

[assembly: AssemblyTitle("HIDDevice")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Northwind Devices")]
[assembly: AssemblyProduct("HIDLib")]
[assembly: AssemblyCopyright("Copyright © Northwind Devices 2011")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyVersion("1.2.0.0")]
[assembly: AssemblyFileVersion("1.2.0.0")]
[assembly: Guid("e1dbaf72-83f1-41fb-87f6-8bd55134750a")]
[assembly: ComVisible(false)]
[assembly: CLSCompliant(true)]
namespace HardwareInfo
{
	using StringTable = StringTable.StringTable;

	internal sealed partial class AesCipher
	{
		internal sealed partial class ConfigException : SystemException
		{
			public int ColumnNumber()
			{
				int result;
				if (this.reader != null)
				{
					result = AesCipher.ConfigException.GetColumn(this.reader);
				}
				else
				{
					result = 0;
				}
				return result;
			}

			public int LineNumber()
			{
				int result;
				if (this.reader != null)
				{
					result = AesCipher.ConfigException.GetLine(this.reader);
				}
				else
				{
					result = 0;
				}
				return result;
			}

			public override string Message
			{
				get
				{
					string result;
					if (this.reader == null)
					{
						result = base.Message;
					}
					else
					{
						object obj = AesCipher.ConfigException.GetInvariantCulture();
						string z = StringTable.GetString(4696);
						object[] e = new object[3];
						e[0] = base.Message;
						e[1] = this.LineNumber();
						e[2] = this.ColumnNumber();
						result = (string)AesCipher.ConfigException.FormatMessage(obj, z, e);
					}
					return result;
				}
			}

			public ConfigException() : base()
			{
				this.detail = StringTable.GetString(4762);
			}

			public ConfigException(string message) : base(message)
			{
				this.detail = message;
			}

			protected ConfigException(SerializationInfo info, StreamingContext context) : base(info, context)
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				base.GetObjectData(info, context);
				if (this.reader != null)
				{
					AesCipher.ConfigException.AddSerializedValue(info, StringTable.GetString(4808), AesCipher.ConfigException.GetLine(this.reader));
					AesCipher.ConfigException.AddSerializedValue(info, StringTable.GetString(4832), AesCipher.ConfigException.GetColumn(this.reader));
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetColumn(object e)
			{
				return ((AesCipher.ConfigReader)e).GetColumn();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetLine(object e)
			{
				return ((AesCipher.ConfigReader)e).GetLine();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetMessage(object e)
			{
				return ((Exception)e).Message;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetInvariantCulture()
			{
				return CultureInfo.InvariantCulture;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object FormatMessage(object e, object o, object z)
			{
				return string.Format((IFormatProvider)e, (string)o, (object[])z);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CallBaseGetObjectData(object e, object o, StreamingContext z)
			{
				((Exception)e).GetObjectData((SerializationInfo)o, z);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void AddSerializedValue(object e, object o, int z)
			{
				((SerializationInfo)e).AddValue((string)o, z);
			}
		}

		internal partial class VersionAttribute : Attribute
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public VersionAttribute(ulong e)
			{
			}
		}

		[AesCipher.VersionAttribute(9223372036854775908UL)]
		internal class ConfigEntry
		{
			private AesCipher.EntryKind kind;

			private string name;

			private string value;

			private string comment;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public ConfigEntry(string name, string value, AesCipher.EntryKind kind, string comment)
			{
				this.name = name;
				this.value = value;
				this.kind = kind;
				this.comment = comment;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public AesCipher.EntryKind GetKind()
			{
				return this.kind;
			}

			[SpecialName]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetKind(AesCipher.EntryKind kind)
			{
				this.kind = kind;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public string GetValue()
			{
				return this.value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public void SetValue(string value)
			{
				this.value = value;
			}

			public string Name
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return this.name;
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public string GetComment()
			{
				return this.comment;
			}

			[SpecialName]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetComment(string comment)
			{
				this.comment = comment;
			}
		}

		internal partial class ConfigReader : IDisposable
		{
			private int line = 1;

			private int column = 1;

			private AesCipher.EntryKind tokenKind = AesCipher.EntryKind.Empty;

			private TextReader reader;

			private bool endOfInput;

			private StringBuilder nameBuilder = new StringBuilder();

			private StringBuilder valueBuilder = new StringBuilder();

			private StringBuilder commentBuilder = new StringBuilder();

			private AesCipher.ParseState state = AesCipher.ParseState.Initial;

			private bool hasComment;

			private bool isQuoted;

			private bool hasKey;

			private bool hasSeparator = true;

			private char[] commentMarkers = new char[] { ';' };

			private char[] assignmentChars = new char[] { '=' };

			public string Name
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return this.nameBuilder.ToString();
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public string GetValueText()
			{
				return this.valueBuilder.ToString();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public AesCipher.EntryKind GetTokenKind()
			{
				return this.tokenKind;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public string GetComment()
			{
				string result;
				if (!this.hasComment)
				{
					result = null;
				}
				else
				{
					result = this.commentBuilder.ToString();
				}
				return result;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public int GetLine()
			{
				return this.line;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public int GetColumn()
			{
				return this.column;
			}

			[SpecialName]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool IsEndOfInput()
			{
				return this.endOfInput;
			}

			[SpecialName]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetEndOfInput(bool endOfInput)
			{
				this.endOfInput = endOfInput;
			}

			[SpecialName]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public AesCipher.ParseState GetState()
			{
				return this.state;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public bool GetHasKey()
			{
				return this.hasKey;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public void SetHasKey(bool hasKey)
			{
				this.hasKey = hasKey;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public bool GetHasSeparator()
			{
				return this.hasSeparator;
			}

			[SpecialName]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetHasSeparator(bool hasSeparator)
			{
				this.hasSeparator = hasSeparator;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public ConfigReader(string path)
			{
				this.reader = new StreamReader(path);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public ConfigReader(TextReader textReader)
			{
				this.reader = textReader;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool TryReadKey()
			{
				bool result = false;
				if (this.state != AesCipher.ParseState.EndOfInput && this.state != AesCipher.ParseState.Closed)
				{
					this.state = AesCipher.ParseState.Reading;
					result = this.ReadNext();
				}
				return result;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool TryReadEntry()
			{
				bool result = false;
				while (true)
				{
					result = this.TryReadKey();
					if (this.tokenKind == AesCipher.EntryKind.Section || !result)
					{
						break;
					}
				}
				return result;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool TryReadToken()
			{
				bool result = false;
				while (true)
				{
					result = this.TryReadKey();
					if (this.tokenKind == AesCipher.EntryKind.Section)
					{
						result = false;
						break;
					}
					if (this.tokenKind == AesCipher.EntryKind.Key || !result)
					{
						break;
					}
				}
				return result;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void CloseReader()
			{
				Reset();
				this.state = AesCipher.ParseState.Closed;
				if (this.reader != null)
				{
					AesCipher.ConfigReader.CloseTextReader(this.reader);
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Dispose()
			{
				AesCipher.ConfigReader.DisposeReader(this, true);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public char[] CreateEmptyBuffer()
			{
				return new char[0];
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetSeparators(char[] buffer)
			{
			}
		}
	}
}
