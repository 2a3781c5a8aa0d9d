using System;
using System.Collections;
using System.IO;
using System.Text;

namespace HardwareInfo
{
    internal sealed partial class AesCipher
    {
        internal partial class IndentedWriter
        {
            TextWriter output;
            Stream baseStream;
            StringBuilder lineBuffer;
            string indentString;
            int indentLevel;
            bool quoteValues;
            bool disposed;
            char listSeparator;
            char keyValueSeparator;
            WriterState state;
        }

        /// <summary>
        /// A dictionary that keeps its entries in the order they were added: the hash table finds a
        /// key, the list holds each DictionaryEntry in its place.
        /// </summary>
        internal sealed partial class OrderedDictionary
        {
            public OrderedDictionary()
            {
                // The table and the list must hold the same keys; every add and remove changes
                // both.
                entryTable = new Hashtable();
                entries = new ArrayList();
            }

            /// <summary>
            /// Gives null for a missing key. Setting a key already held keeps its position.
            /// </summary>
            public object this[object key]
            {
                get
                {
                    // A stored null value looks the same as a missing key here; use Contains to
                    // tell them apart.
                    return entryTable[key];
                }
                set
                {
                    if(entryTable.Contains(key))
                    {
                        // IndexOfKey is a linear scan, so replacing the value of a held key costs
                        // time in proportion to Count.
                        SetValueAt(IndexOfKey(key), value);
                    }
                    else
                    {
                        Add(key, value);
                    }
                }
            }

            public ICollection Keys
            {
                get
                {
                    // Keys and Values return new lists, so they do not follow later changes to the
                    // dictionary.
                    ArrayList keys = new ArrayList();
                    foreach(DictionaryEntry entry in entries)
                    {
                        keys.Add(entry.Key);
                    }
                    return keys;
                }
            }

            public ICollection Values
            {
                get
                {
                    ArrayList values = new ArrayList();
                    foreach(DictionaryEntry entry in entries)
                    {
                        values.Add(entry.Value);
                    }
                    return values;
                }
            }

            public object SyncRoot
            {
                get { return this; }
            }

            /// <summary>
            /// Throws ArgumentException for a key already held, as Hashtable does.
            /// </summary>
            public void Add(object key, object value)
            {
                // The table is added to first, so a duplicate key, or a null key, throws before
                // the list changes and the two stay in step.
                entryTable.Add(key, value);
                entries.Add(new DictionaryEntry(key, value));
            }

            public void Clear()
            {
                entryTable.Clear();
                entries.Clear();
            }

            public bool Contains(object key)
            {
                return entryTable.Contains(key);
            }

            public void Remove(object key)
            {
                if(entryTable.Contains(key))
                {
                    // The position comes from a linear scan of the list.
                    entries.RemoveAt(IndexOfKey(key));
                    entryTable.Remove(key);
                }
            }

            public void CopyTo(Array array, int index)
            {
                // Copies DictionaryEntry items in insertion order.
                entries.CopyTo(array, index);
            }

            public IDictionaryEnumerator GetEnumerator()
            {
                // Adding or removing an entry during enumeration makes the list enumerator throw
                // InvalidOperationException.
                return new Enumerator(entries.GetEnumerator());
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            int IndexOfKey(object key)
            {
                for(int i = 0; i < Count; i++)
                {
                    // Keys are compared with Equals, as the hash table compares them. The -1
                    // result is not reached by callers, which check Contains first.
                    if(((DictionaryEntry)GetListItem(entries, i)).Key.Equals(key))
                    {
                        return i;
                    }
                }
                return -1;
            }

            static internal int GetListCount(object list)
            {
                return ((ArrayList)list).Count;
            }

            static internal object GetListItem(object list, int index)
            {
                return ((ArrayList)list)[index];
            }

            /// <summary>
            /// Walks the list of entries, so keys come in insertion order.
            /// </summary>
            sealed class Enumerator : IDictionaryEnumerator
            {
                IEnumerator inner;

                public Enumerator(IEnumerator inner)
                {
                    this.inner = inner;
                }

                public DictionaryEntry Entry
                {
                    // Reading before the first MoveNext or after the last one throws from the
                    // inner enumerator.
                    get { return (DictionaryEntry)inner.Current; }
                }

                public object Key
                {
                    get { return Entry.Key; }
                }

                public object Value
                {
                    get { return Entry.Value; }
                }

                public object Current
                {
                    get { return inner.Current; }
                }

                public bool MoveNext()
                {
                    return inner.MoveNext();
                }

                public void Reset()
                {
                    inner.Reset();
                }
            }
        }
    }
}
