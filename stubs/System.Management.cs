// Stand-in for WMI (System.Management), which is a Windows service; compiled into MyTools
// instead of the framework's assembly. It holds only what SystemInfos and FileHelper call and
// answers from this machine's /proc and /sys, read afresh on every query.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class PropertyData
    {
        public object Value;

        public PropertyData(object value)
        {
            Value = value;
        }
    }

    public class ManagementObject
    {
        public Dictionary<string, PropertyData> Properties = new Dictionary<string, PropertyData>();

        internal ManagementObject()
        {
        }

        /// <summary>
        /// A path such as Win32_LogicalDisk.DeviceID="C:"; a disk is answered from the root file system.
        /// </summary>
        public ManagementObject(string path)
        {
            if (path.StartsWith("Win32_LogicalDisk."))
            {
                DriveInfo root = new DriveInfo("/");
                Properties["FreeSpace"] = new PropertyData((ulong)root.AvailableFreeSpace);
                Properties["Size"] = new PropertyData((ulong)root.TotalSize);
            }
        }

        public object this[string name]
        {
            get { return Properties[name].Value; }
        }
    }

    public class ManagementObjectSearcher
    {
        private string property;
        private string objecttype;

        /// <summary>
        /// Takes "SELECT property FROM class" or "SELECT * FROM class".
        /// </summary>
        public ManagementObjectSearcher(string query)
        {
            Match m = Regex.Match(query, @"^\s*SELECT\s+(\S+)\s+FROM\s+(\S+)\s*$", RegexOptions.IgnoreCase);
            if (!m.Success)
                throw new ArgumentException("Unsupported query: " + query);
            property = m.Groups[1].Value;
            objecttype = m.Groups[2].Value;
        }

        public List<ManagementObject> Get()
        {
            List<ManagementObject> list = new List<ManagementObject>();
            switch (objecttype)
            {
                case "Win32_Processor":
                    Dictionary<string, string> cpu = ReadPairs("/proc/cpuinfo");
                    object clock = cpu.ContainsKey("cpu MHz")
                        ? (uint)Math.Round(double.Parse(cpu["cpu MHz"], System.Globalization.CultureInfo.InvariantCulture))
                        : ReadKHz("scaling_cur_freq");
                    object max = ReadKHz("cpuinfo_max_freq");
                    list.Add(Make("Name", cpu.ContainsKey("model name") ? cpu["model name"] : null,
                        "CurrentClockSpeed", clock, "MaxClockSpeed", max != null ? max : clock,
                        "CurrentVoltage", null, "ProcessorId", ProcessorId(cpu)));
                    break;
                case "Win32_OperatingSystem":
                    list.Add(Make("FreePhysicalMemory", MemInfoKB("MemAvailable")));
                    break;
                case "Win32_PhysicalMemory":
                    list.Add(Make("Capacity", MemInfoKB("MemTotal") * 1024));
                    break;
                case "Win32_NetworkAdapterConfiguration":
                    // WMI lists adapters by index; here that is the interface index, so lo comes first.
                    string[] dirs = Directory.GetDirectories("/sys/class/net");
                    Array.Sort(Array.ConvertAll(dirs, d => int.Parse(File.ReadAllText(d + "/ifindex"))), dirs);
                    foreach (string dir in dirs)
                    {
                        string mac = null;
                        try { mac = File.ReadAllText(Path.Combine(dir, "address")).Trim().ToUpperInvariant(); }
                        catch { }
                        if (mac == null || mac == "" || mac.Replace("0", "").Replace(":", "") == "")
                            mac = null;
                        list.Add(Make("MacAddress", mac));
                    }
                    break;
                default:
                    throw new ArgumentException("Unsupported class: " + objecttype);
            }
            return list;
        }

        private ManagementObject Make(params object[] pairs)
        {
            ManagementObject mo = new ManagementObject();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                if (property == "*" || property == (string)pairs[i])
                    mo.Properties[(string)pairs[i]] = new PropertyData(pairs[i + 1]);
            }
            return mo;
        }

        /// <summary>
        /// The first "key: value" pair of each key in a file such as /proc/cpuinfo.
        /// </summary>
        private static Dictionary<string, string> ReadPairs(string file)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(file))
            {
                int i = line.IndexOf(':');
                if (i <= 0) continue;
                string key = line.Substring(0, i).Trim();
                if (!d.ContainsKey(key)) d[key] = line.Substring(i + 1).Trim();
            }
            return d;
        }

        // Leaf 1 EDX bits of CPUID by their /proc/cpuinfo flag names; bits 10 and 20 are reserved.
        private static readonly string[] EdxFlags = { "fpu", "vme", "de", "pse", "tsc", "msr", "pae", "mce",
            "cx8", "apic", null, "sep", "mtrr", "pge", "mca", "cmov", "pat", "pse36", "pn", "clflush", null,
            "dts", "acpi", "mmx", "fxsr", "sse", "sse2", "ss", "ht", "tm", "ia64", "pbe" };

        /// <summary>
        /// WMI's ProcessorId: CPUID leaf 1 EDX then EAX on x86, the MIDR on Arm, as 16 hex digits;
        /// null where /proc/cpuinfo has neither set of fields.
        /// </summary>
        private static string ProcessorId(Dictionary<string, string> cpu)
        {
            if (cpu.ContainsKey("cpu family") && cpu.ContainsKey("model") && cpu.ContainsKey("stepping"))
            {
                uint family = uint.Parse(cpu["cpu family"]), model = uint.Parse(cpu["model"]);
                uint eax = uint.Parse(cpu["stepping"]) | (model & 0xF) << 4 | Math.Min(family, 15) << 8
                    | (model >> 4) << 16 | (family > 15 ? family - 15 : 0) << 20;
                uint edx = 0;
                string[] flags = cpu.ContainsKey("flags") ? cpu["flags"].Split(' ') : new string[0];
                for (int bit = 0; bit < 32; bit++)
                    if (EdxFlags[bit] != null && Array.IndexOf(flags, EdxFlags[bit]) >= 0)
                        edx |= 1u << bit;
                return edx.ToString("X8") + eax.ToString("X8");
            }
            if (cpu.ContainsKey("CPU implementer") && cpu.ContainsKey("CPU variant") && cpu.ContainsKey("CPU part")
                && cpu.ContainsKey("CPU revision"))
            {
                ulong midr = Convert.ToUInt64(cpu["CPU implementer"], 16) << 24 | Convert.ToUInt64(cpu["CPU variant"], 16) << 20
                    | 0xFUL << 16 | Convert.ToUInt64(cpu["CPU part"], 16) << 4 | ulong.Parse(cpu["CPU revision"]);
                return midr.ToString("X16");
            }
            return null;
        }

        private static ulong MemInfoKB(string key)
        {
            return ulong.Parse(ReadPairs("/proc/meminfo")[key].Split(' ')[0]);
        }

        /// <summary>
        /// A cpufreq value of cpu0 in MHz, or null where the machine has no cpufreq.
        /// </summary>
        private static object ReadKHz(string name)
        {
            string file = "/sys/devices/system/cpu/cpu0/cpufreq/" + name;
            if (!File.Exists(file)) return null;
            return (uint)(ulong.Parse(File.ReadAllText(file).Trim()) / 1000);
        }
    }
}
