/*
 * Reads the machine's memory figures through kernel32's GlobalMemoryStatus, which fills the
 * MEMORY_STATUS struct declared here. GetMemoryStatus hands back the whole struct and
 * GetAvailablePhysicalMemory only its free physical bytes, and both return zeroed values instead
 * of throwing when invoking the call throws.
 */
using System.Runtime.InteropServices;  // for the DLL access!

namespace MyTools
{

    public class MemoryInfo
    {
        /// <summary>
        /// Sequential layout keeps the fields in the native MEMORYSTATUS order, which the
        /// marshaller relies on to copy each value into place.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct MEMORY_STATUS
        {
            public uint dwLength; 
            /// <summary>
            /// Percentage from 0 to 100 of physical memory in use.
            /// </summary>
            public uint dwMemoryLoad;
            /// <summary>
            /// Pointer-sized (SIZE_T) like the native fields, so only a 32-bit process caps each
            /// value at about 4 GB.
            /// </summary>
            public System.UIntPtr dwTotalPhys;
            public System.UIntPtr dwAvailPhys;
            public System.UIntPtr dwTotalPageFile;
            public System.UIntPtr dwAvailPageFile;
            public System.UIntPtr dwTotalVirtual;
            public System.UIntPtr dwAvailVirtual;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern void GlobalMemoryStatus(out MEMORY_STATUS ms);

        public static MEMORY_STATUS GetMemoryStatus()
        {
            MEMORY_STATUS memstatus = new MEMORY_STATUS();
            try
            {
                GlobalMemoryStatus(out memstatus);
                return memstatus;
            }
            catch (System.Exception ex)
            {
                string Error = ex.Message;
                return memstatus;
            }
        }

        public static ulong GetAvailablePhysicalMemory() // in Bytes!
        {
            MEMORY_STATUS memstatus = new MEMORY_STATUS();
            try
            {
                GlobalMemoryStatus(out memstatus);
                // The explicit UIntPtr conversion yields bytes, for example 2147483648 for 2 GB
                // free.
                return (ulong)memstatus.dwAvailPhys;
            }
            catch (System.Exception ex)
            {
                string Error = ex.Message;
            }
            return 0;
        }



    }

}
