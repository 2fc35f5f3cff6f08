// Stand-in for WMI behind System.Management (Mono's throws NotImplementedException): the
// classes IxtaZo's SystemInfo reads, answered from this machine. Win32_PhysicalMemory is one
// module holding the memory that /proc/meminfo reports (MemTotal; type and speed unknown, 0);
// Win32_NetworkAdapterConfiguration is one instance an interface, with its name as Description,
// its MAC address, IPEnabled when it is not down and has a MAC and an address (so, as on
// Windows, not the loopback), and its IP addresses. Any other class throws. Compiled as source into IxtaZo, off Windows only.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementClass : IDisposable
    {
        private readonly string className;

        public ManagementClass(string path)
        {
            className = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            switch (className)
            {
                case "Win32_PhysicalMemory":
                    ulong kilobytes = ulong.Parse(Regex.Match(File.ReadAllText("/proc/meminfo"), @"MemTotal:\s*(\d+)\s*kB").Groups[1].Value);
                    return new ManagementObjectCollection(new[] { new ManagementObject(new Dictionary<string, object>
                    {
                        { "Capacity", kilobytes * 1024 }, { "MemoryType", (ushort)0 }, { "Speed", 0u }
                    }) });
                case "Win32_NetworkAdapterConfiguration":
                    return new ManagementObjectCollection(NetworkInterface.GetAllNetworkInterfaces().Select(n =>
                    {
                        string[] addresses = n.GetIPProperties().UnicastAddresses.Select(a => a.Address.ToString()).ToArray();
                        byte[] mac = n.GetPhysicalAddress().GetAddressBytes();
                        bool enabled = n.OperationalStatus != OperationalStatus.Down && addresses.Length > 0 && mac.Length > 0;
                        return new ManagementObject(new Dictionary<string, object>
                        {
                            { "Description", n.Name }, { "IPEnabled", enabled },
                            { "MACAddress", mac.Length == 0 ? null : string.Join(":", mac.Select(b => b.ToString("X2"))) },
                            { "IPAddress", enabled ? addresses : null }
                        });
                    }).ToArray());
                default:
                    throw new ManagementException("Not found");
            }
        }

        public void Dispose() { }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object this[string propertyName]
        {
            get { return properties[propertyName]; }
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly ManagementObject[] objects;

        internal ManagementObjectCollection(ManagementObject[] objects)
        {
            this.objects = objects;
        }

        public int Count { get { return objects.Length; } }

        public IEnumerator GetEnumerator() { return objects.GetEnumerator(); }

        public void Dispose() { }
    }

    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message) { }
    }
}
