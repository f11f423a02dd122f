// Stand-in for WMI (System.Management), which does not run under Mono: it serves this machine's own
// figures, read fresh from /proc/stat, /proc/meminfo, /proc/diskstats and /etc/os-release at each
// Get, GetInstances and searcher Get. Only a scope whose host is this machine connects, and nothing
// is sent over the network. The stand-in host has no accounts, so no credentials are checked, but as
// in WMI a connection to this machine refuses any user name.
// It holds only the members that PerfGrid.PerfRow calls.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace System.Management
{
    public class ConnectionOptions
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }

    public class ObjectGetOptions
    {
    }

    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message) { }
    }

    public class ManagementScope
    {
        private readonly string path;
        private readonly ConnectionOptions options;

        public ManagementScope(string path) : this(path, null) { }

        public ManagementScope(string path, ConnectionOptions options)
        {
            this.path = path;
            this.options = options;
        }

        /// <summary>Throws as WMI does when no server answers, unless the host in the path
        /// ("\\host\root\cimv2") is this machine by name, localhost or one of its addresses, and as WMI
        /// does when a user name is given for this machine.</summary>
        public void Connect()
        {
            string host = path.TrimStart('\\').Split('\\')[0];
            IPAddress address;
            bool local = string.Equals(host, Dns.GetHostName(), StringComparison.OrdinalIgnoreCase)
                || string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                || (IPAddress.TryParse(host, out address) && (IPAddress.IsLoopback(address)
                    || NetworkInterface.GetAllNetworkInterfaces().Any(n => n.GetIPProperties()
                        .UnicastAddresses.Any(u => u.Address.Equals(address)))));
            if (!local)
                throw new COMException("The RPC server is unavailable.", unchecked((int)0x800706BA));
            if (options != null && !string.IsNullOrEmpty(options.Username))
                throw new ManagementException("User credentials cannot be used for local connections");
        }
    }

    public class ManagementPath
    {
        public string RelativePath { get; set; }
    }

    public class PropertyData
    {
        public object Value { get; internal set; }
    }

    public class ManagementObject
    {
        internal readonly ManagementPath path;
        public Dictionary<string, PropertyData> Properties { get; private set; }

        public ManagementObject(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
        {
            this.path = path;
        }

        public object this[string name]
        {
            get { return Properties[name].Value; }
        }

        /// <summary>Reads the object named by the path, such as "Class.Name='0'", from this machine.</summary>
        public void Get()
        {
            string[] parts = path.RelativePath.Split(new[] { '.' }, 2);
            Properties = Read(parts[0], parts.Length > 1 ? parts[1].Split('\'')[1] : null);
        }

        internal static Dictionary<string, PropertyData> Read(string className, string name)
        {
            var values = new Dictionary<string, object>();
            switch (className.Trim())
            {
                case "Win32_PerfRawData_PerfOS_Processor":
                    // cpuN user nice system idle iowait irq softirq steal, in jiffies of 1/100 s.
                    ulong[] cpu = Fields(File.ReadLines("/proc/stat").First(l => l.StartsWith("cpu" + name + " ")))
                        .Skip(1).Take(8).Select(ulong.Parse).ToArray();
                    values["PercentProcessorTime"] = (cpu[3] + cpu[4]) * 100000;
                    values["TimeStamp_Sys100NS"] = cpu.Aggregate(0UL, (sum, j) => sum + j) * 100000;
                    break;
                case "Win32_PerfRawData_PerfOS_Memory":
                    values["AvailableMBytes"] = ulong.Parse(Fields(File.ReadLines("/proc/meminfo")
                        .First(l => l.StartsWith("MemAvailable:")))[1]) / 1024;
                    break;
                case "Win32_PerfRawData_PerfDisk_PhysicalDisk":
                    // Field 13 of a line is the time the disk spent doing I/O, in ms; a whole physical disk
                    // (not a partition, loop or RAM device) has a device under /sys/block.
                    values["PercentDiskTime"] = File.ReadLines("/proc/diskstats")
                        .Select(Fields)
                        .Where(f => Directory.Exists("/sys/block/" + f[2] + "/device"))
                        .Aggregate(0UL, (sum, f) => sum + ulong.Parse(f[12]) * 10000);
                    values["PercentDiskTime_Base"] = (ulong)DateTime.UtcNow.Ticks;
                    break;
                case "Win32_OperatingSystem":
                    values["Caption"] = File.ReadLines("/etc/os-release")
                        .First(l => l.StartsWith("PRETTY_NAME=")).Substring(12).Trim('"');
                    break;
                default:
                    throw new ManagementException("Invalid class");
            }
            return values.ToDictionary(v => v.Key, v => new PropertyData { Value = v.Value });
        }

        private static string[] Fields(string line)
        {
            return line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }

    public class ManagementClass : ManagementObject
    {
        public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
            : base(scope, path, options)
        {
        }

        public ManagementObjectCollection GetInstances()
        {
            return ManagementObjectCollection.Of(path.RelativePath);
        }
    }

    public class ManagementObjectCollection : List<ManagementObject>, IDisposable
    {
        public void Dispose()
        {
            Clear();
        }

        /// <summary>The one instance of a class that this machine has.</summary>
        internal static ManagementObjectCollection Of(string className)
        {
            var instance = new ManagementObject(null, new ManagementPath { RelativePath = className }, null);
            instance.Get();
            return new ManagementObjectCollection { instance };
        }
    }

    public class SelectQuery
    {
        public SelectQuery(string queryString)
        {
            QueryString = queryString;
        }

        internal string QueryString { get; private set; }
    }

    public class ManagementObjectSearcher
    {
        private readonly SelectQuery query;

        public ManagementObjectSearcher(ManagementScope scope, SelectQuery query)
        {
            this.query = query;
        }

        /// <summary>Serves "Select ... from Class" with the class's one instance.</summary>
        public ManagementObjectCollection Get()
        {
            string q = query.QueryString;
            return ManagementObjectCollection.Of(q.Substring(q.IndexOf(" from ", StringComparison.OrdinalIgnoreCase) + 6));
        }
    }
}
