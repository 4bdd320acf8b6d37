/*
 * Static helpers for disk free space and for whole-file reads and writes, with no state kept
 * between calls. FreeSpace cuts a path down to its drive letter for getDiskSize, which queries
 * WMI's Win32_LogicalDisk, while FreeSpace2 asks kernel32 directly. The save, append and load
 * methods catch every exception and return a bool, and each Load sets its output to null on
 * failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Management; // Reference System.Management.dll in project

namespace MyTools
{
    public class FileHelper
    {

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool GetDiskFreeSpaceEx(
        string directoryName,
        out long freeBytesAvailable,
        out long totalNumberOfBytes,
        out long totalNumberOfFreeBytes);

        /// <summary>
        /// drive is one letter without a colon. The ref outputs are set only when its root, such as
        /// "D:\", exists; otherwise they keep the caller's values. For example, Size 500 and
        /// FreeSpace 120 give o_size 500, o_used 380 and o_avail 120.
        /// </summary>
        public static void getDiskSize(string drive, ref UInt64 o_size, ref UInt64 o_used, ref UInt64 o_avail)
        {
            if (Directory.Exists(drive + ":\\"))  // z.b. "D"
            {
                ManagementObject dsk = new ManagementObject(
                      @"Win32_LogicalDisk.DeviceID=""" + drive + @":""");
                UInt64 free = (UInt64)dsk.Properties["FreeSpace"].Value;
                UInt64 size = (UInt64)dsk.Properties["Size"].Value;

                o_size = size;
                o_used = size - free;
                o_avail = free;

            }
        }


        public static UInt64 FreeSpace(string laufwerk)
        {
            // A path without a colon in second place is replaced by the startup folder, so
            // "C:\Data" keeps drive C while "data" measures the program's own drive; a string of
            // fewer than two characters throws here.
            if (laufwerk[1] != ':') laufwerk = System.Windows.Forms.Application.StartupPath;

            string d = laufwerk.Substring(0, 1);

            // Zero start values make a missing drive return 0, because getDiskSize then leaves
            // them untouched.
            UInt64 size = 0, used = 0, free = 0;
            getDiskSize(d, ref size, ref used, ref free);

            return free;
        }


        public static UInt64 FreeSpace2(string laufwerk)
        {
            long free = 0;
            long tot, tothdr;

            // laufwerk may be any directory on the volume. The count returned is only what the
            // caller may use, which disk quotas can make smaller than the volume's total free
            // bytes.
            GetDiskFreeSpaceEx(laufwerk, out free,
                out tot, out tothdr);

            return (UInt64)free;
        }


        /// <summary>
        /// Returns 0 both for a missing file and when reading the length throws, so 0 cannot be
        /// told apart from an empty file.
        /// </summary>
        public static UInt64 GetFileSize(string name)
        {
            if (Vorhanden(name))
            {
                try
                {
                    FileInfo fi = new FileInfo(name);
                    return (UInt64)fi.Length;
                }
                catch { }
            }
            return 0;
        }


        public static bool Vorhanden(string name)
        {
            return File.Exists(name);
        }


        /// <summary>
        /// Creates the file if it is absent and adds buffer plus a line break at its end, written
        /// in Encoding.Default.
        /// </summary>
        public static bool Append(String filename, String buffer)
        {
            try
            {
                using (FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Append,
              System.IO.FileAccess.Write))
                {
                    StreamWriter m_streamWriter = new StreamWriter(fs, System.Text.Encoding.Default);

                    m_streamWriter.WriteLine(buffer);
                    // Closing the writer flushes its buffered text into fs; disposing fs alone
                    // would lose that text.
                    m_streamWriter.Close();
                }
            }
            catch
            {
                return false;
            }

            return true;
        }


        public static bool Save(string filename, string buffer)
        {
            try
            {
                if (System.IO.File.Exists(filename) == true)
                    System.IO.File.Delete(filename);

                // File.CreateText writes UTF-8 without a byte order mark, unlike the
                // Encoding.Default used by Append.
                using (StreamWriter FileDat = System.IO.File.CreateText(filename))
                {
                    FileDat.Write(buffer);
                    FileDat.Close();
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        public static bool Save(string filename, Byte[] buffer)
        {
            try
            {
                if (System.IO.File.Exists(filename) == true) System.IO.File.Delete(filename);

                System.IO.File.WriteAllBytes(filename, buffer);
            }
            catch
            {
                return false;
            }

            return true;
        }


        public static bool Load(string filename, out byte[] buffer)
        {
            try
            {
                buffer = System.IO.File.ReadAllBytes(filename);
            }
            catch
            {
                buffer = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// This StreamReader constructor still honours a byte order mark, and a mark in the file
        /// overrides enc.
        /// </summary>
        public static bool Load(string filename, out string buffer, Encoding enc)
        {
            FileStream fstr = null;
            try
            {
                fstr = new System.IO.FileStream(filename, System.IO.FileMode.Open,
                System.IO.FileAccess.Read);
                StreamReader m_streamReader = new StreamReader(fstr, enc);

                buffer = m_streamReader.ReadToEnd();
                m_streamReader.Close();
            }
            catch
            {
                if (fstr != null) fstr.Close();
                buffer = null;
                return false;
            }

            return true;
        }


        public static bool Load(string filename, out string buffer)
        {
            StreamReader m_streamReader = null;
            try
            {
                m_streamReader = new StreamReader(filename);

                buffer = m_streamReader.ReadToEnd();
                m_streamReader.Close();
            }
            catch
            {
                if (m_streamReader != null) m_streamReader.Close();
                buffer = null;
                return false;
            }

            return true;
        }


        /// <summary>
        /// Lines are split at \n, \r or \r\n and the breaks are dropped; an empty file gives an
        /// empty array.
        /// </summary>
        public static bool LoadZeilenWeise(string filename, out string[] buffer)
        {
            FileStream fstr = null;
            try
            {
                fstr = new System.IO.FileStream(filename, System.IO.FileMode.Open,
                System.IO.FileAccess.Read);

                List<string> a = new List<string>();

                StreamReader m_streamReader = new StreamReader(fstr, System.Text.Encoding.Default);

                for (; ; )
                {
                    string s = m_streamReader.ReadLine();
                    // ReadLine returns null only at end of stream, so blank lines are kept as "".
                    if (s == null) break;
                    a.Add(s); 
                }

                m_streamReader.Close();
                buffer = a.ToArray();
            }
            catch (Exception ex)
            {
                string error = ex.Message;
                if (fstr != null) fstr.Close();
                buffer = null;
                return false;
            }

            return true;
        }



    }
}
