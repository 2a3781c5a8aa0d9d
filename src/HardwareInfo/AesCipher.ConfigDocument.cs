using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;

namespace HardwareInfo
{
	internal sealed partial class AesCipher
	{
		internal enum EntryKind
		{
			Empty,
			Section,
			Key
		}

		internal enum ParseState
		{
			Initial,
			Reading,
			EndOfInput,
			Closed
		}

		internal enum WriterState
		{
			Start,
			Comment,
			Section,
			Closed
		}

		/// <summary>
		/// An INI document: its sections, read by ConfigReader and written by IndentedWriter.
		/// </summary>
		internal class ActivationContext
		{
			private AesCipher.ConfigSection sections = new AesCipher.ConfigSection();

			[MethodImpl(MethodImplOptions.NoInlining)]
			public ActivationContext()
			{
			}

			/// <summary>
			/// Reads the stream from its position and leaves it open.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public ActivationContext(Stream stream)
			{
				this.Load(new AesCipher.ConfigReader(new StreamReader(stream)));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public ActivationContext(string path)
			{
				this.Load(path);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Load(string path)
			{
				using (AesCipher.ConfigReader reader = new AesCipher.ConfigReader(path))
				{
					this.Load(reader);
				}
			}

			/// <summary>
			/// A repeated section adds its keys to the first one; a key before any section has none
			/// to go to and is skipped.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void Load(AesCipher.ConfigReader reader)
			{
				AesCipher.ConfigEntry2 section = null;
				while (reader.TryReadKey())
				{
					if (reader.GetTokenKind() == AesCipher.EntryKind.Section)
					{
						section = this.sections.GetEntry(reader.Name);
						if (section == null)
						{
							section = new AesCipher.ConfigEntry2(reader.Name);
							this.sections.AddEntry(section);
						}
					}
					else if (reader.GetTokenKind() == AesCipher.EntryKind.Key && section != null)
					{
						section.Initialize(reader.Name, reader.GetValueText(), reader.GetComment());
					}
				}
			}

			/// <summary>
			/// Flushes the writer but leaves it open.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Save(TextWriter writer)
			{
				AesCipher.IndentedWriter output = new AesCipher.IndentedWriter(writer);
				this.sections.Write(output);
				output.Flush2();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public AesCipher.ConfigSection GetResult()
			{
				return this.sections;
			}
		}

		/// <summary>
		/// The sections of a document by name, in the order they were added.
		/// </summary>
		internal class ConfigSection
		{
			private AesCipher.OrderedDictionary entries = new AesCipher.OrderedDictionary();

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Add(AesCipher.ConfigEntry2 entry)
			{
				this.AddEntry(entry);
			}

			/// <summary>
			/// A section of the same name is replaced in its place.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void AddEntry(AesCipher.ConfigEntry2 entry)
			{
				this.entries[entry.Name] = entry;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public AesCipher.ConfigEntry2 GetEntry(string name)
			{
				return (AesCipher.ConfigEntry2)this.entries[name];
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Write(AesCipher.IndentedWriter writer)
			{
				foreach (DictionaryEntry entry in this.entries)
				{
					((AesCipher.ConfigEntry2)entry.Value).Write(writer);
				}
			}
		}

		/// <summary>
		/// One section: its keys, in the order they were first set.
		/// </summary>
		internal class ConfigEntry2
		{
			private string name;

			private AesCipher.OrderedDictionary keys = new AesCipher.OrderedDictionary();

			[MethodImpl(MethodImplOptions.NoInlining)]
			public ConfigEntry2(string name)
			{
				this.name = name;
			}

			public string Name
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return this.name;
				}
			}

			/// <summary>
			/// Sets the key; a key already set keeps its place and takes the new value and comment.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Initialize(string key, string value, string comment)
			{
				this.keys[key] = new AesCipher.ConfigEntry(key, value, AesCipher.EntryKind.Key, comment);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public string GetValue(string key)
			{
				AesCipher.ConfigEntry entry = (AesCipher.ConfigEntry)this.keys[key];
				return entry == null ? null : entry.GetValue();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Write(AesCipher.IndentedWriter writer)
			{
				writer.WriteOpenBlock(this.name);
				foreach (DictionaryEntry item in this.keys)
				{
					AesCipher.ConfigEntry entry = (AesCipher.ConfigEntry)item.Value;
					if (string.IsNullOrEmpty(entry.GetComment()))
					{
						writer.WriteKeyValue(entry.Name, entry.GetValue());
					}
					else
					{
						writer.WriteQualifiedKeyValue(entry.Name, entry.GetValue(), entry.GetComment());
					}
				}
			}
		}
	}
}
