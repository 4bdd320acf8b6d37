using System;
using System.Collections;
using System.Management;

namespace MyTools
{
    /// <summary>
    /// liest Informationen über den Computer aus
    /// </summary>
    public class SystemInfos
    {
        public SystemInfos()
        {
        }
        /// <param name="objecttype">
        /// ="Win32_Processor" ... Informationen der CPU
        /// </param>
        /// <param name="property">
        /// CurrentClockSpeed     ... aktuelle Geschwindigkeit
        /// MaxClockSpeed         ... maximale Geschwindigkeit
        /// Name                  ... Bezeichnung
        /// CurrentVoltage        ... gemessene Spannung
        /// ProcessorId           ... eindeutige ID
        /// 
        /// ="Win32_OperatingSystem" ... allgemeine Informationen
        /// FreePhysicalMemory        ..in Umsetzung FreePhysical Kilobytes
        /// SerialNumber              ..Seriennummer des BS
        /// </param>
        public static object GetInfo(string objecttype, string property)
        {
            // The cache key is objecttype and property joined. A hit reruns the stored query and
            // returns the first non-null value, as the first query does.
            if (ht.ContainsKey(objecttype + property))
            {
                ManagementObjectSearcher ms = (ManagementObjectSearcher)ht[objecttype + property];
                foreach (ManagementObject mo in ms.Get())
                {
                    PropertyData pd = mo.Properties[property];
                    if (pd.Value != null)
                        return pd.Value;
                }
            }
            try
            {
                ManagementObjectSearcher ms = new ManagementObjectSearcher("SELECT " + property + " FROM " + objecttype);
                foreach (ManagementObject mo in ms.Get()) 
                {
                    PropertyData pd = mo.Properties[property];
                    // Objects with a null value are skipped. The searcher is cached only after a
                    // non-null value is found, so empty results are queried again next time.
                    if (pd.Value != null)
                    {
                        ht.Add(objecttype + property, ms);
                        return pd.Value;
                    }
                }
            }
            catch
            {
            }
            // The fallback is a boxed int 0. The string getters turn it into an empty string by
            // catching the exception their cast then throws.
            return 0;
        }
        /// <summary>
        /// One entry per object, with null for objects lacking the property. Returns null when
        /// nothing came back or the query failed.
        /// </summary>
        public static string[] GetInfos(string objecttype, string property)
        {
            ArrayList ar = new ArrayList();
            try
            {
                ManagementObjectSearcher ms = new ManagementObjectSearcher("SELECT " + property + " FROM " + objecttype);
                foreach (ManagementObject mo in ms.Get())
                {
                    PropertyData pd = mo.Properties[property];
                    ar.Add(pd.Value);
                }
            }
            catch
            {
            }
            if (ar.Count == 0){ return null; }
            string[] sar = new String[ar.Count];
            // Every value must be a string or null for this copy. Other value types throw here,
            // outside the try.
            ar.CopyTo(sar);
            return sar;
        }
        /// <summary>
        /// Liefert die aktuelle CPU-Geschwindigkeit in MHz
        /// </summary>
        public static int GetCurrentCPUSpeed()
        {
            try
            {
                return Convert.ToInt32(GetInfo("Win32_Processor", "CurrentClockSpeed"));
            }
            catch{}
            return 0;
        }
        /// <summary>
        /// Liefert die maximale CPU-Geschwindigkeit in MHz
        /// </summary>
        public static int GetMaxCPUSpeed()
        {
            try
            {
                return Convert.ToInt32(GetInfo("Win32_Processor", "MaxClockSpeed"));
            }
            catch{}
            return 0;
        }
        /// <returns>Bezeichnung des Prozessors</returns>
        public static string GetCPUName()
        {
            try
            {
                string s = (string)GetInfo("Win32_Processor", "Name");
                if (s == null)
                {
                    return string.Empty;
                }
                return s;
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <returns>letzte gemessen Prozessorspannung</returns>
        public static double GetCurrentCPUVoltage()
        {
            try
            {
                return Convert.ToDouble(GetInfo("Win32_Processor", "CurrentVoltage"));
            }
            catch{}
            return 0;
        }
        /// <returns>Arbeitsspeicher in KByte, der noch nicht benutzt wird</returns>
        public static Int64 GetFreePhysicalMemory()
        {
            try
            {
                return Convert.ToInt64(GetInfo("Win32_OperatingSystem", "FreePhysicalMemory"));
            }
            catch{}
            return 0;
        }
        /// <returns>insgesamt zu Verfügung stehende Speicherkapazität in Bytes</returns>
        public static Int64 GetAvailablePhysicalMemory()
        {
            Int64 ret = 0;
            try
            {
                // Sums Capacity over all installed modules, in bytes; two 4 GB modules give
                // 8589934592.
                ManagementObjectSearcher ms = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMemory");
                foreach (ManagementObject mo in ms.Get())
                {
                    ret += Convert.ToInt64(mo["Capacity"]);
                }
            }
            catch
            {
            }
            return ret;
        }
        /// <summary>
        /// Liefert die erste MAC-Adresse eines installierten NetzwerkAdapters
        /// </summary>
        /// <returns>Mac-Adresse als string</returns>
        public static string GetMACAddress()
        {
            try
            {
                // May be an empty string when no adapter reports a MAC address.
                string s = (string)GetInfo("Win32_NetworkAdapterConfiguration", "MacAddress");
                if (s == null)
                {
                    return string.Empty;
                }
                return s;
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Liefert die MAC-Adressen aller installierten NetzwerkAdapters
        /// </summary>
        /// <returns>String-Array mit den Mac-Adressen</returns>
        public static string[] GetMACAddresses()
        {
            try
            {
                return GetInfos("Win32_NetworkAdapterConfiguration", "MacAddress");
            }
            catch
            {
                return null;
            }
        }
        /// <returns>die Id des Prozessors</returns>
        public static string GetCPUId()
        {
            try
            {
                string s = (string)GetInfo("Win32_Processor", "ProcessorId");
                if (s == null)
                {
                    return string.Empty;
                }
                return s; 
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Shared by all callers for the lifetime of the process; cached searchers are never
        /// removed.
        /// </summary>
        private static Hashtable ht = new Hashtable();
    }
}
