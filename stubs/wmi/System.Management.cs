// Stand-in for WMI, the Windows host service behind System.Management (Mono's own System.Management
// throws NotImplementedException). Only the members EBDSystemModuleInfoView calls: a query names its
// class after FROM and gets that class's objects, read from this machine: Win32_BIOS (SerialNumber,
// SMBIOSBIOSVersion from /sys/class/dmi/id), Win32_OperatingSystem (Caption: PRETTY_NAME of
// /etc/os-release), Win32_Processor (one per physical package of /proc/cpuinfo: Name, NumberOfCores).
// What the machine does not give is "". build.sh compiles it delay-signed with the framework's public
// key, so that Mono loads it from beside the exe in place of its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Management
{
    public class ManagementObjectSearcher : Component
    {
        private readonly string _class;

        public ManagementObjectSearcher(string queryString)
        {
            string[] words = queryString.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            int from = Array.FindIndex(words, w => w.Equals("FROM", StringComparison.OrdinalIgnoreCase));
            // Only the word after FROM is read, so the property list and any WHERE clause are
            // ignored here, and every object of the class comes back with all its properties; real
            // WMI applies the WHERE clause and returns only the selected properties. A query
            // ending in FROM throws IndexOutOfRangeException here, where WMI throws
            // ManagementException.
            _class = words[from + 1];
        }

        public ManagementObjectCollection Get()
        {
            return new ManagementObjectCollection(Host.Objects(_class));
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> _items;

        internal ManagementObjectCollection(List<ManagementObject> items)
        {
            _items = items;
        }

        public ManagementObjectEnumerator GetEnumerator()
        {
            return new ManagementObjectEnumerator(_items);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }

        public class ManagementObjectEnumerator : ListEnumerator, IDisposable
        {
            internal ManagementObjectEnumerator(IList items) : base(items)
            {
            }

            public ManagementBaseObject Current => (ManagementBaseObject)Item;

            public void Dispose()
            {
            }
        }
    }

    /// <summary>The stand-in's enumeration of a list, under the two enumerators the view uses.</summary>
    public abstract class ListEnumerator : IEnumerator
    {
        private readonly IList _items;
        private int _index = -1;

        internal ListEnumerator(IList items)
        {
            _items = items;
        }

        protected object Item => _items[_index];
        object IEnumerator.Current => Item;

        public bool MoveNext()
        {
            return ++_index < _items.Count;
        }

        public void Reset()
        {
            _index = -1;
        }
    }

    public class ManagementBaseObject : Component
    {
        internal readonly PropertyDataCollection properties = new PropertyDataCollection();

        public virtual PropertyDataCollection Properties => properties;

        /// <summary>
        /// A property the object does not have throws InvalidOperationException here, from First,
        /// where the real indexer throws ManagementException.
        /// </summary>
        public object this[string propertyName] => properties.Get(propertyName).Value;
    }

    public class ManagementObject : ManagementBaseObject
    {
    }

    public class PropertyDataCollection : IEnumerable
    {
        private readonly List<PropertyData> _items = new List<PropertyData>();

        internal void Add(string name, string value)
        {
            _items.Add(new PropertyData(name, value));
        }

        internal PropertyData Get(string name)
        {
            return _items.First(i => i.Name == name);
        }

        public PropertyDataEnumerator GetEnumerator()
        {
            return new PropertyDataEnumerator(_items);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public class PropertyDataEnumerator : ListEnumerator
        {
            internal PropertyDataEnumerator(IList items) : base(items)
            {
            }

            public PropertyData Current => (PropertyData)Item;
        }
    }

    public class PropertyData
    {
        internal PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public object Value { get; }
    }

    /// <summary>The three WMI classes, answered from this machine.</summary>
    internal static class Host
    {
        internal static List<ManagementObject> Objects(string wmiClass)
        {
            var result = new List<ManagementObject>();
            // A class not named below gives an empty collection here, where WMI throws
            // ManagementException for an invalid class.
            switch (wmiClass.ToLowerInvariant())
            {
                case "win32_bios":
                    result.Add(Object("SerialNumber", Read("/sys/class/dmi/id/product_serial"),
                        "SMBIOSBIOSVersion", Read("/sys/class/dmi/id/bios_version")));
                    break;
                case "win32_operatingsystem":
                    string os = File.Exists("/etc/os-release") ? File.ReadAllLines("/etc/os-release")
                        .Where(l => l.StartsWith("PRETTY_NAME=")).Select(l => l.Substring(12).Trim('"', '\'')).FirstOrDefault() : null;
                    result.Add(Object("Caption", os ?? ""));
                    break;
                case "win32_processor":
                    // /proc/cpuinfo: one block per logical processor, grouped by its physical id.
                    foreach (var package in Read("/proc/cpuinfo").Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(Fields).GroupBy(f => f.TryGetValue("physical id", out string id) ? id : ""))
                    {
                        Dictionary<string, string> first = package.First();
                        // NumberOfCores is a string here, where WMI gives a UInt32.
                        result.Add(Object("Name", first.TryGetValue("model name", out string name) ? name : "",
                            "NumberOfCores", first.TryGetValue("cpu cores", out string cores) ? cores : ""));
                    }
                    break;
            }
            return result;
        }

        private static Dictionary<string, string> Fields(string block)
        {
            var fields = new Dictionary<string, string>();
            foreach (string line in block.Split('\n'))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                {
                    fields[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
            }
            return fields;
        }

        private static ManagementObject Object(params string[] nameValues)
        {
            var o = new ManagementObject();
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                o.properties.Add(nameValues[i], nameValues[i + 1]);
            }
            return o;
        }

        private static string Read(string path)
        {
            try
            {
                return File.ReadAllText(path).Trim();
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
