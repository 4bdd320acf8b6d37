using System.Runtime.InteropServices;  // for the DLL access!

namespace MyTools
{

    /// <summary>
    /// Reads memory figures through the Win32 GlobalMemoryStatus call.
    /// </summary>
    public class MemoryInfo
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct MEMORY_STATUS
        {
            public uint dwLength; 
            public uint dwMemoryLoad;
            /// <summary>
            /// 32-bit fields cap each value at about 4 GB, so larger sizes do not show their real
            /// amount.
            /// </summary>
            public uint dwTotalPhys;
            public uint dwAvailPhys;
            public uint dwTotalPageFile;
            public uint dwAvailPageFile;
            public uint dwTotalVirtual;
            public uint dwAvailVirtual;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern void GlobalMemoryStatus(out MEMORY_STATUS ms);

        public static MEMORY_STATUS GetMemoryStatus()
        {
            // Returned as is, all zero, if the call throws.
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

        public static uint GetAvailablePhysicalMemory() // in Bytes!
        {
            MEMORY_STATUS memstatus = new MEMORY_STATUS();
            try
            {
                GlobalMemoryStatus(out memstatus);
                return memstatus.dwAvailPhys;
            }
            catch (System.Exception ex)
            {
                string Error = ex.Message;
            }
            return 0;
        }



    }

}
