// Stand-in for the framework's System.Management (WMI), which is a Windows service
// (Mono's System.Management throws NotImplementedException). Only the members the
// library calls exist. Instances are read, at each query, from the text file named by
// the WMI_DATA environment variable: "[ClassName]" starts an instance, "Name=Value"
// lines give its properties (True/False become bool). No variable or file: no instances.
// As in WMI, an instance has every property: one its lines leave out has the value null.

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementClass
    {
        private readonly string className;

        public ManagementClass(string path)
        {
            className = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            return WmiData.Load(className);
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly string className;

        public ManagementObjectSearcher(string query)
        {
            string[] words = (query ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Only the last word of the query is kept as the class name, so a WHERE clause or a
            // property list is not applied here. WMI filters by the whole WQL query.
            className = words.Length == 0 ? string.Empty : words[words.Length - 1].Trim();
        }

        public ManagementObjectCollection Get()
        {
            return WmiData.Load(className);
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> items;

        internal ManagementObjectCollection(List<ManagementObject> items)
        {
            this.items = items;
        }

        public ManagementObjectEnumerator GetEnumerator()
        {
            return new ManagementObjectEnumerator(items);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }

        public class ManagementObjectEnumerator : IEnumerator, IDisposable
        {
            private readonly List<ManagementObject> items;
            private int index = -1;

            internal ManagementObjectEnumerator(List<ManagementObject> items)
            {
                this.items = items;
            }

            public ManagementObject Current
            {
                get { return index >= 0 && index < items.Count ? items[index] : null; }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public bool MoveNext()
            {
                if (index < items.Count)
                    index++;
                return index < items.Count;
            }

            public void Reset()
            {
                index = -1;
            }

            public void Dispose()
            {
            }
        }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> values;

        internal ManagementObject(Dictionary<string, object> values)
        {
            this.values = values;
            Properties = new PropertyDataCollection(values);
        }

        public object this[string propertyName]
        {
            // In this stub a property name that no line gives reads as null. System.Management
            // throws a ManagementException for a name the class lacks.
            get { return values.TryGetValue(propertyName, out object value) ? value : null; }
        }

        public PropertyDataCollection Properties { get; }
    }

    public class PropertyDataCollection
    {
        private readonly Dictionary<string, object> values;

        internal PropertyDataCollection(Dictionary<string, object> values)
        {
            this.values = values;
        }

        public PropertyData this[string propertyName]
        {
            get { return new PropertyData(values.TryGetValue(propertyName, out object value) ? value : null); }
        }
    }

    public class PropertyData
    {
        internal PropertyData(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    internal static class WmiData
    {
        // Reads the WMI_DATA file afresh and keeps the instances of the given class, in file order.
        internal static ManagementObjectCollection Load(string className)
        {
            var found = new List<ManagementObject>();
            string path = Environment.GetEnvironmentVariable("WMI_DATA");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return new ManagementObjectCollection(found);

            Dictionary<string, object> current = null;
            foreach (string rawLine in File.ReadAllLines(path))
            {
                string line = rawLine.Trim();
                if (line.Length == 0)
                    continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2).Trim();
                    current = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    if (string.Equals(name, className, StringComparison.OrdinalIgnoreCase))
                        found.Add(new ManagementObject(current));
                    continue;
                }
                int eq = line.IndexOf('=');
                if (current == null || eq < 0)
                    continue;
                string key = line.Substring(0, eq).Trim();
                string text = line.Substring(eq + 1).Trim();
                // In this stub values stay text or bool, where WMI gives typed values such as
                // integers.
                if (string.Equals(text, "True", StringComparison.OrdinalIgnoreCase))
                    current[key] = true;
                else if (string.Equals(text, "False", StringComparison.OrdinalIgnoreCase))
                    current[key] = false;
                else
                    current[key] = text;
            }
            return new ManagementObjectCollection(found);
        }
    }
}
