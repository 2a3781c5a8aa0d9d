using System;
using System.Collections;
using System.IO;
using System.Text;
using HardwareInfo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HIDDevice.Tests
{
	public class ConfigDocumentTests
	{
		/// <summary>
		/// This gives the same text as Wmi.M, since both reach GetString.
		/// </summary>
		static string M(int id)
		{
			return StringTable.StringTable.ev2i4POxV(id);
		}

		static AesCipher.ActivationContext Parse(string text)
		{
			return new AesCipher.ActivationContext(new MemoryStream(Encoding.UTF8.GetBytes(text)));
		}

		[Fact]
		public void LoadReadsSectionsKeysCommentsAndQuotes()
		{
			// This input covers several rules. Lines before the first section are skipped. ';'
			// starts a comment except inside quotes, and quoted spaces are kept. A repeated
			// section name adds to the earlier section. A key with nothing after '=' reads as "".
			AesCipher.ConfigSection sections = Parse(
				"; leading comment\nskipped = 0\n\n[First]\nname = plain value ; trailing note\nquoted = \" a ; b \"\n" +
				"[Second]\nempty =\n[First]\nlater=1\n").GetResult();

			AesCipher.ConfigEntry2 first = sections.GetEntry("First");
			Assert.Equal("plain value", first.GetValue("name"));
			Assert.Equal(" a ; b ", first.GetValue("quoted"));
			Assert.Equal("1", first.GetValue("later"));
			Assert.Equal("", sections.GetEntry("Second").GetValue("empty"));
			// A missing key or section gives null rather than throwing.
			Assert.Null(first.GetValue("missing"));
			Assert.Null(sections.GetEntry("Missing"));
		}

		/// <summary>
		/// Line numbers count from 1, and the error names the line holding the fault.
		/// </summary>
		[Theory]
		[InlineData("[a]\nk = v\n[broken\n", 3)]
		[InlineData("[a]\nno separator here\n", 2)]
		[InlineData("[a]\n = value\n", 2)]
		[InlineData("[a]\nk = \"open\n", 2)]
		[InlineData("[a]\nk = \"v\" tail\n", 2)]
		public void MalformedLineThrowsWithItsLine(string text, int line)
		{
			AesCipher.ConfigException error = Assert.Throws<AesCipher.ConfigException>(() => Parse(text));
			Assert.Equal(line, error.LineNumber());
		}

		[Fact]
		public void LoadFromPathReadsTheFile()
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, "[s]\nk=v\n");
			AesCipher.ActivationContext document = new AesCipher.ActivationContext(path);
			// The file is gone before GetResult, so the constructor must read the whole file up
			// front.
			File.Delete(path);
			Assert.Equal("v", document.GetResult().GetEntry("s").GetValue("k"));
		}

		[Fact]
		public void SaveWritesEachSectionAndKeyThroughIndentedWriter()
		{
			AesCipher.ActivationContext document = new AesCipher.ActivationContext();
			AesCipher.ConfigEntry2 section = new AesCipher.ConfigEntry2("S");
			section.Initialize("a", "1", "");
			section.Initialize("b", "2", "why");
			document.GetResult().AddEntry(section);
			StringWriter writer = new StringWriter();

			// Save leaves the writer open, so the write after it must still succeed.
			document.Save(writer);
			writer.Write("|still open");

			// The expected text is built from the same markers the writer gets from the table. A
			// section with an empty comment has no ';' part.
			string end = M(5244);
			string pad = M(2424);
			Assert.Equal(
				M(5252) + "S" + M(5258) + end +
				"a" + pad + "=" + pad + "1" + end +
				"b" + pad + "=" + pad + "2" + pad + ";" + pad + "why" + end + "|still open",
				writer.ToString());
		}

		[Fact]
		public void WriterRejectsKeysOutsideABlockAndAfterClose()
		{
			AesCipher.IndentedWriter writer = new AesCipher.IndentedWriter(new StringWriter());
			Assert.Throws<InvalidOperationException>(() => writer.WriteKeyValue("k", "v"));
			// An empty line switches the state to Comment, and keys still need an open block.
			writer.WriteEmptyLine();
			Assert.Equal(AesCipher.WriterState.Comment, writer.GetState());
			Assert.Throws<InvalidOperationException>(() => writer.WriteKeyValue("k", "v"));
			writer.WriteOpenBlock("s");
			writer.WriteKeyValue("k", "v");
			// Once Close2 has run, even a new block is refused.
			writer.Close2();
			Assert.Throws<InvalidOperationException>(() => writer.WriteOpenBlock("t"));
			Assert.Throws<ArgumentException>(() => new AesCipher.IndentedWriter(new StringWriter()).SetIndentLevel(-1));
		}

		[Fact]
		public void OrderedDictionaryKeepsInsertionOrderAndChecksIndexes()
		{
			AesCipher.OrderedDictionary dictionary = new AesCipher.OrderedDictionary();
			dictionary["z"] = 1;
			dictionary["a"] = 2;
			dictionary["m"] = 3;
			// Assigning to "z" again keeps its first place. After "a" is removed, index 1 is "m".
			dictionary["z"] = 4;
			dictionary.Remove("a");
			dictionary.SetValueAt(1, 5);

			Assert.Equal(new object[] { "z", "m" }, new ArrayList(dictionary.Keys).ToArray());
			Assert.Equal(5, dictionary["m"]);
			Assert.Equal(4, dictionary.GetValueAt(0));
			Assert.Throws<ArgumentOutOfRangeException>(() => dictionary.SetValueAt(2, 0));
			// Add refuses an existing key, whereas the indexer replaces its value.
			Assert.Throws<ArgumentException>(() => dictionary.Add("z", 0));
		}
	}
}
