using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace HardwareInfo
{
	internal sealed partial class AesCipher
	{
		internal sealed partial class ConfigException
		{
			private AesCipher.ConfigReader reader;

			private string detail;

			/// <summary>
			/// A line the reader cannot read: LineNumber and ColumnNumber tell where.
			/// </summary>
			public ConfigException(AesCipher.ConfigReader reader, string message) : base(message)
			{
				this.reader = reader;
				this.detail = message;
			}
		}

		internal partial class ConfigReader
		{
			/// <summary>
			/// Reads one line: a section "[name]", a key "name = value" (the value may stand in double
			/// quotes), or a blank or comment-only line as Empty; a comment follows a comment marker.
			/// Returns false at the end of input. A line it cannot read throws ConfigException.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool ReadNext()
			{
				this.Reset();
				string text = this.reader.ReadLine();
				if (text == null)
				{
					this.endOfInput = true;
					this.state = AesCipher.ParseState.EndOfInput;
					return false;
				}
				int index = this.SkipSpaces(text, 0);
				if (index < text.Length && text[index] == '[')
				{
					int end = text.IndexOf(']', index + 1);
					if (end < 0)
					{
						throw this.Error(text.Length, "Section without a closing bracket");
					}
					this.nameBuilder.Append(text.Substring(index + 1, end - index - 1).Trim());
					this.tokenKind = AesCipher.EntryKind.Section;
					index = end + 1;
				}
				else if (index < text.Length && Array.IndexOf(this.commentMarkers, text[index]) < 0)
				{
					index = this.ReadKey(text, index);
				}
				index = this.SkipSpaces(text, index);
				if (index < text.Length)
				{
					if (Array.IndexOf(this.commentMarkers, text[index]) < 0)
					{
						throw this.Error(index, "Unexpected text");
					}
					this.hasComment = true;
					this.commentBuilder.Append(text.Substring(index + 1).Trim());
				}
				this.line++;
				this.column = 1;
				return true;
			}

			/// <summary>
			/// A key needs its assignment char unless hasSeparator is turned off; then a line without
			/// one is a key with an empty value.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private int ReadKey(string text, int index)
			{
				int separator = text.IndexOfAny(this.assignmentChars, index);
				int end = separator;
				if (separator < 0)
				{
					if (this.hasSeparator)
					{
						throw this.Error(text.Length, "Key without an assignment");
					}
					end = text.IndexOfAny(this.commentMarkers, index);
					end = end < 0 ? text.Length : end;
				}
				this.nameBuilder.Append(text.Substring(index, end - index).Trim());
				if (this.nameBuilder.Length == 0)
				{
					throw this.Error(index, "Key without a name");
				}
				this.tokenKind = AesCipher.EntryKind.Key;
				this.hasKey = true;
				if (separator < 0)
				{
					return end;
				}
				index = this.SkipSpaces(text, separator + 1);
				if (index < text.Length && text[index] == '"')
				{
					end = text.IndexOf('"', index + 1);
					if (end < 0)
					{
						throw this.Error(text.Length, "Quoted value without a closing quote");
					}
					this.valueBuilder.Append(text.Substring(index + 1, end - index - 1));
					this.isQuoted = true;
					return end + 1;
				}
				end = text.IndexOfAny(this.commentMarkers, index);
				end = end < 0 ? text.Length : end;
				this.valueBuilder.Append(text.Substring(index, end - index).Trim());
				return end;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private int SkipSpaces(string text, int index)
			{
				while (index < text.Length && char.IsWhiteSpace(text[index]))
				{
					index++;
				}
				return index;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private AesCipher.ConfigException Error(int index, string message)
			{
				this.column = index + 1;
				return new AesCipher.ConfigException(this, message);
			}

			/// <summary>
			/// Clears the token read last.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Reset()
			{
				this.nameBuilder.Length = 0;
				this.valueBuilder.Length = 0;
				this.commentBuilder.Length = 0;
				this.hasComment = false;
				this.isQuoted = false;
				this.hasKey = false;
				this.tokenKind = AesCipher.EntryKind.Empty;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			protected virtual void Dispose(bool disposing)
			{
				if (disposing && this.state != AesCipher.ParseState.Closed)
				{
					this.CloseReader();
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseTextReader(object e)
			{
				((TextReader)e).Close();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void DisposeReader(object e, bool o)
			{
				((AesCipher.ConfigReader)e).Dispose(o);
			}
		}
	}
}
