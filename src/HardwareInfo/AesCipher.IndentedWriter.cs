/*
 * Writes indented, sectioned key-value text to a TextWriter, and keeps an insertion-ordered
 * dictionary. IndentedWriter tracks a WriterState. Blank lines and list values move it from Start
 * to Comment, opening a block or attribute moves it to Section, and key-value writes need Section,
 * so a block or attribute must be written before any pair. Every line passes through
 * WriteIndentedLine, which puts the space prefix built by SetIndentLevel in front and indentString
 * after it. OrderedDictionary keeps a Hashtable and an ArrayList of entries side by side, so
 * values can be reached by key or by position.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace HardwareInfo
{
    internal sealed partial class AesCipher
    {
        internal partial class IndentedWriter : IDisposable
        {
            /// <summary>
            /// Rebuilds lineBuffer from scratch as exactly level spaces; for example, level 3 gives
            /// a three-space prefix on every later line, and level 0 leaves it empty.
            /// </summary>
            public void SetIndentLevel(int level)
            {
                if(level < 0)
                {
                    throw new ArgumentException(StringTable.StringTable.ev2i4POxV(5186));
                }
                indentLevel = level;
                // Clearing first matters: without it a new level would add to the old prefix
                // instead of replacing it.
                RemoveFromBuilder(lineBuffer, 0, lineBuffer.Length);
                for(int i = 0; i < level; i++)
                {
                    AppendCharToBuilder(lineBuffer, ' ');
                }
            }

            public bool GetQuoteValues()
            {
                return quoteValues;
            }

            public void SetQuoteValues(bool value)
            {
                quoteValues = value;
            }

            /// <summary>
            /// Only Close2 sets the Closed state; Dispose closes the output but leaves the state
            /// unchanged.
            /// </summary>
            public WriterState GetState()
            {
                return state;
            }

            public char GetListSeparator()
            {
                return listSeparator;
            }

            public void SetListSeparator(char value)
            {
                listSeparator = value;
            }

            public char GetKeyValueSeparator()
            {
                return keyValueSeparator;
            }

            public void SetKeyValueSeparator(char value)
            {
                keyValueSeparator = value;
            }

            public Stream GetBaseStream()
            {
                return baseStream;
            }

            /// <summary>
            /// The separators start as ';' between list items and '=' between key and value, and
            /// both can be changed later through their setters.
            /// </summary>
            public IndentedWriter(TextWriter writer)
            {
                Bootstrapper.Bootstrapper.juO0RKNzkeCbt();
                listSeparator = ';';
                keyValueSeparator = '=';
                indentString = StringTable.StringTable.ev2i4POxV(5244);
                lineBuffer = new StringBuilder();
                output = writer;
                // baseStream is only set when the writer is a StreamWriter; for any other
                // TextWriter it stays null, and Dispose then skips closing a stream.
                StreamWriter streamWriter = writer as StreamWriter;
                if(streamWriter != null)
                {
                    baseStream = (Stream)GetStreamOf(streamWriter);
                }
            }

            /// <summary>
            /// Marks the writer Closed after closing output, so every later write throws through
            /// ThrowIfClosed or EnsureWriteState.
            /// </summary>
            public void Close2()
            {
                CloseWriter(output);
                state = WriterState.Closed;
            }

            public void Flush2()
            {
                FlushWriter(output);
            }

            public override string ToString()
            {
                return output.ToString();
            }

            /// <summary>
            /// Allowed from any state except Closed, and always moves to Section, which is what
            /// enables WriteKeyValue afterwards.
            /// </summary>
            public void WriteOpenBlock(string name)
            {
                ThrowIfClosed();
                state = WriterState.Section;
                WriteIndentedLine((string)ConcatStrings3(StringTable.StringTable.ev2i4POxV(5252), name, StringTable.StringTable.ev2i4POxV(5258)));
            }

            /// <summary>
            /// Like WriteOpenBlock, but adds the formatted comment after the bracketed name; a null
            /// comment adds nothing.
            /// </summary>
            public void WriteAttribute(string name, string comment)
            {
                ThrowIfClosed();
                state = WriterState.Section;
                WriteIndentedLine((string)ConcatStrings4(StringTable.StringTable.ev2i4POxV(5252), name, StringTable.StringTable.ev2i4POxV(5258), FormatAttributeValue(comment)));
            }

            /// <summary>
            /// The separator char is boxed in the object array, and string.Concat turns it into
            /// text, giving key, spacer string, separator, spacer string and the formatted value.
            /// </summary>
            public void WriteKeyValue(string key, string value)
            {
                EnsureWriteState();
                WriteIndentedLine((string)ConcatObjectArray(new object[] { key, StringTable.StringTable.ev2i4POxV(2424), keyValueSeparator, StringTable.StringTable.ev2i4POxV(2424), FormatValue(value) }));
            }

            public void WriteQualifiedKeyValue(string key, string value, string comment)
            {
                EnsureWriteState();
                WriteIndentedLine((string)ConcatObjectArray(new object[] { key, StringTable.StringTable.ev2i4POxV(2424), keyValueSeparator, StringTable.StringTable.ev2i4POxV(2424), FormatValue(value), FormatAttributeValue(comment) }));
            }

            /// <summary>
            /// Moves Start to Comment but never past it, so blank lines alone still do not allow
            /// key-value writes.
            /// </summary>
            public void WriteEmptyLine()
            {
                ThrowIfClosed();
                if(state == WriterState.Start)
                {
                    state = WriterState.Comment;
                }
                WriteIndentedLine("");
            }

            public void WriteListValue(string text)
            {
                ThrowIfClosed();
                if(state == WriterState.Start)
                {
                    state = WriterState.Comment;
                }
                // A null item writes a line that holds only the indent prefix and indentString,
                // with no separator.
                if(text != null)
                {
                    WriteIndentedLine((string)ConcatObjects3(listSeparator, StringTable.StringTable.ev2i4POxV(2424), text));
                }
                else
                {
                    WriteIndentedLine("");
                }
            }

            public void Dispose()
            {
                DisposeWriter(this, true);
            }

            /// <summary>
            /// The disposed flag makes repeated calls do nothing, so output and baseStream are
            /// closed at most once through this path.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if(disposed)
                {
                    return;
                }
                CloseWriter(output);
                if(baseStream != null)
                {
                    CloseStream(baseStream);
                }
                disposed = true;
                if(disposing)
                {
                    System.GC.SuppressFinalize(this);
                }
            }

            /// <summary>
            /// With quoting on, the value is wrapped in double quotes before the text removal, so a
            /// null value becomes an empty quoted pair; with quoting off, value must not be null,
            /// because Replace is called on it directly.
            /// </summary>
            string FormatValue(string value)
            {
                if(quoteValues)
                {
                    return ReplaceSpecialText((string)ConcatObjects3('"', value, '"'));
                }
                return ReplaceSpecialText(value);
            }

            /// <summary>
            /// Key-value writes need state Section; in Start or Comment they throw, which forces a
            /// WriteOpenBlock or WriteAttribute call first.
            /// </summary>
            void EnsureWriteState()
            {
                ThrowIfClosed();
                switch(state)
                {
                    case WriterState.Start:
                    case WriterState.Comment:
                        throw new InvalidOperationException(StringTable.StringTable.ev2i4POxV(5264));
                    case WriterState.Closed:
                        throw new InvalidOperationException(StringTable.StringTable.ev2i4POxV(5326));
                }
            }

            void ThrowIfClosed()
            {
                if(state == WriterState.Closed) { throw new InvalidOperationException(StringTable.StringTable.ev2i4POxV(5326)); }
            }

            /// <summary>
            /// Returns an empty string for null, so callers can always append the result; otherwise
            /// it is the spacer, list separator, spacer and comment.
            /// </summary>
            string FormatAttributeValue(string comment)
            {
                if(comment == null)
                {
                    return "";
                }
                return (string)ConcatObjectArray(new object[] { StringTable.StringTable.ev2i4POxV(2424), listSeparator, StringTable.StringTable.ev2i4POxV(2424), comment });
            }

            /// <summary>
            /// Each write is prefixed with the current lineBuffer, so a change to the indent level
            /// only affects lines written afterwards.
            /// </summary>
            void WriteBufferedText(string text)
            {
                WriteToOutput(output, ConcatStrings2(lineBuffer.ToString(), text));
            }

            /// <summary>
            /// indentString from the constructor is appended after each line, not before it; the
            /// leading indent comes from lineBuffer.
            /// </summary>
            void WriteIndentedLine(string line)
            {
                WriteBufferedText((string)ConcatStrings2(line, indentString));
            }

            /// <summary>
            /// Removes every occurrence of one table string from the text by replacing it with an
            /// empty string.
            /// </summary>
            string ReplaceSpecialText(string text)
            {
                return (string)ReplaceText(text, StringTable.StringTable.ev2i4POxV(5370), "");
            }

            static internal object RemoveFromBuilder(object builder, int start, int length)
            {
                return ((StringBuilder)builder).Remove(start, length);
            }

            static internal object AppendCharToBuilder(object builder, char value)
            {
                return ((StringBuilder)builder).Append(value);
            }

            static internal void FlushOutputFlusher()
            {
                Bootstrapper.Bootstrapper.juO0RKNzkeCbt();
            }

            /// <summary>
            /// Exposes the StreamWriter's underlying stream, so Dispose can close it as well as the
            /// writer.
            /// </summary>
            static internal object GetStreamOf(object writer)
            {
                return ((StreamWriter)writer).BaseStream;
            }

            static internal void CloseWriter(object writer)
            {
                ((TextWriter)writer).Close();
            }

            static internal void FlushWriter(object writer)
            {
                ((TextWriter)writer).Flush();
            }

            static internal object ConcatStrings3(object first, object second, object third)
            {
                return string.Concat((string)first, (string)second, (string)third);
            }

            static internal object ConcatStrings4(object first, object second, object third, object fourth)
            {
                return string.Concat((string)first, (string)second, (string)third, (string)fourth);
            }

            /// <summary>
            /// The argument must be an object array at runtime, since it is cast before
            /// string.Concat is called.
            /// </summary>
            static internal object ConcatObjectArray(object values)
            {
                return string.Concat((object[])values);
            }

            static internal object ConcatObjects3(object first, object second, object third)
            {
                return string.Concat(first, second, third);
            }

            /// <summary>
            /// Forwards to the protected Dispose overload, so the public Dispose always runs it
            /// with disposing set to true.
            /// </summary>
            static internal void DisposeWriter(object writer, bool disposing)
            {
                ((IndentedWriter)writer).Dispose(disposing);
            }

            static internal void CloseStream(object stream)
            {
                ((Stream)stream).Close();
            }

            static internal object ConcatStrings2(object first, object second)
            {
                return string.Concat((string)first, (string)second);
            }

            static internal void WriteToOutput(object writer, object text)
            {
                ((TextWriter)writer).Write((string)text);
            }

            static internal object ReplaceText(object text, object oldValue, object newValue)
            {
                return ((string)text).Replace((string)oldValue, (string)newValue);
            }
        }

        internal sealed partial class OrderedDictionary : IDictionary
        {
            /// <summary>
            /// Maps each key to its value for lookup by key; SetValueAt keeps it matched with
            /// entries.
            /// </summary>
            Hashtable entryTable;
            /// <summary>
            /// Holds DictionaryEntry items in insertion order; positions here are the indexes used
            /// by GetValueAt and SetValueAt.
            /// </summary>
            ArrayList entries;

            /// <summary>
            /// The count comes from the ordered list, not from the hashtable, and depends on the
            /// two staying the same size.
            /// </summary>
            public int Count
            {
                get
                {
                    return GetListCount(entries);
                }
            }

            public bool IsFixedSize
            {
                get { return false; }
            }

            public bool IsReadOnly
            {
                get { return false; }
            }

            public bool IsSynchronized
            {
                get { return false; }
            }

            /// <summary>
            /// No range check is made here, unlike SetValueAt.
            /// </summary>
            public object GetValueAt(int index)
            {
                return ((DictionaryEntry)GetListItem(entries, index)).Value;
            }

            /// <summary>
            /// Indexes outside 0 to Count - 1 throw before either collection is touched, so a
            /// failed call changes nothing.
            /// </summary>
            public void SetValueAt(int index, object value)
            {
                if(index < 0 || index >= Count)
                {
                    throw new ArgumentOutOfRangeException(StringTable.StringTable.ev2i4POxV(5376));
                }
                DictionaryEntry entry = (DictionaryEntry)GetListItem(entries, index);
                object key = entry.Key;
                // DictionaryEntry is a struct, so the slot is replaced with a new entry under the
                // same key instead of changing the copy read above.
                entries[index] = new DictionaryEntry(key, value);
                // Updating the hashtable too keeps lookup by key consistent with lookup by
                // position.
                entryTable[key] = value;
            }
        }
    }
}
