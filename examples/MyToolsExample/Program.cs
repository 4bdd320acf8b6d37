/*
 * Runs each MyTools helper once and prints its result to the console, using files in a fresh
 * temporary folder that is removed at the end. XML settings are written, read back, then changed
 * in place by the static helpers. Text files, disk, memory, CPU and network readings, CPU usage,
 * timers, time spans and random numbers follow in turn.
 */
using System;
using System.Drawing;
using System.IO;
using MyTools;

namespace MyToolsExample
{
    /// <summary>
    /// Calls each job of the MyTools library once, on files in a temporary folder, and prints
    /// what comes back.
    /// </summary>
    class Program
    {
        static void Main()
        {
            // The "N" format gives 32 hex digits without hyphens, so every run gets a folder of
            // its own.
            string dir = Path.Combine(Path.GetTempPath(), "mytools-example-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);

            // XML settings files
            string xmlfile = Path.Combine(dir, "example.xml");
            // The XML values are read back only after Close. BeginElement and EndElement bracket a
            // nested Colors element, whose NAME array is reached below through SelectNode.
            WriteXML wx = new WriteXML(xmlfile);
            wx.Comment("written by the example");
            wx.Write("COUNT", 42);
            wx.Write("POSITION", new Point(10, 20));
            wx.BeginElement("Colors");
            wx.Write("NAME", new string[] { "red", "green" });
            wx.EndElement();
            wx.Close();
            ReadXML rx = new ReadXML(xmlfile);
            // Nothing named MISSING was written, so the fallback -1 is printed.
            Console.WriteLine("XML: COUNT=" + rx.ReadInt("COUNT", 0) + " POSITION=" + rx.ReadPoint("POSITION")
                + " MISSING=" + rx.ReadInt("MISSING", -1));
            // After this, reads are relative to the Colors element, so "NAME" finds the two colour
            // strings.
            rx.SelectNode("Colors");
            Console.WriteLine("XML: Colors/NAME=" + string.Join(",", rx.ReadStrings("NAME")));
            // Both static helpers rewrite the file flat, one level under the root.
            WriteXML.AddElement(xmlfile, "EXTRA", 7);
            WriteXML.RemoveAllOf(xmlfile, "COUNT");
            // Expected output: EXTRA=7 from AddElement, and COUNT=-1 because RemoveAllOf took out
            // every COUNT element.
            rx = new ReadXML(xmlfile);
            Console.WriteLine("XML: after AddElement and RemoveAllOf: EXTRA=" + rx.ReadInt("EXTRA", 0) + " COUNT=" + rx.ReadInt("COUNT", -1));

            // File helpers
            string textfile = Path.Combine(dir, "lines.txt");
            FileHelper.Save(textfile, "first line");
            // The leading "\n" starts a second line. Loaded back, the text ends with one more line
            // end, giving "first line|second line|" below.
            FileHelper.Append(textfile, "\nsecond line");
            string text;
            FileHelper.Load(textfile, out text);
            string[] lines;
            FileHelper.LoadZeilenWeise(textfile, out lines);
            // Replacing "\n" with "|" keeps the text on one console line.
            Console.WriteLine("Files: Vorhanden=" + FileHelper.Vorhanden(textfile) + " size=" + FileHelper.GetFileSize(textfile)
                + " lines=" + lines.Length + " text=" + text.Replace("\n", "|"));

            // Free disk space, memory status, system information
            Console.WriteLine("Disk: free bytes in " + dir + " = " + FileHelper.FreeSpace2(dir));
            MemoryInfo.MEMORY_STATUS ms = MemoryInfo.GetMemoryStatus();
            Console.WriteLine("Memory: load " + ms.dwMemoryLoad + " %, physical " + ms.dwAvailPhys + " of " + ms.dwTotalPhys + " bytes free");
            Console.WriteLine("System: CPU '" + SystemInfos.GetCPUName() + "' " + SystemInfos.GetCurrentCPUSpeed() + " of "
                + SystemInfos.GetMaxCPUSpeed() + " MHz, voltage " + SystemInfos.GetCurrentCPUVoltage() + ", id '" + SystemInfos.GetCPUId()
                + "', free " + SystemInfos.GetFreePhysicalMemory() + " KB of " + SystemInfos.GetAvailablePhysicalMemory() + " bytes");
            // GetMACAddresses may return null, so the join is guarded.
            string[] macs = SystemInfos.GetMACAddresses();
            Console.WriteLine("System: MAC " + SystemInfos.GetMACAddress() + ", all: " + (macs == null ? "" : string.Join(",", macs)));

            // System usage: a counter's first reading is 0, so each is read again after a busy moment.
            SystemUsage usage = new SystemUsage();
            usage.getCurrentCpuUsageTotal();
            usage.getCurrentCpuUsageInstance();
            System.Diagnostics.Stopwatch busy = System.Diagnostics.Stopwatch.StartNew();
            // Spinning instead of sleeping makes this process itself use CPU, so its instance
            // reading comes out above 0.
            while (busy.ElapsedMilliseconds < 500) { }
            Console.WriteLine("SystemUsage: CPU " + usage.getCurrentCpuUsageTotal() + " %, this process "
                + usage.getCurrentCpuUsageInstance() + " %, available RAM " + usage.getAvailableRAM() + " bytes");

            // Timing, time spans, random numbers
            TTime t = new TTime();
            t.Start();
            // Sleeping 120 ms means TimeOutMSEC(100) prints True. Duration(90061000) is 90061 s,
            // or 1 day 1 h 1 min 1 s, and shows as "1 01:01:01".
            System.Threading.Thread.Sleep(120);
            Console.WriteLine("TTime: " + t.GetMSEC() + " ms, timed out after 100 ms: " + t.TimeOutMSEC(100)
                + ", Duration(90061000)=" + TTime.Duration(90061000));
            // From 08:00:00 to 09:30:15, SecDiff is 5415 s, and HM(5400) stands for 1 h 30 min.
            TimeSpan from = new TimeSpan(8, 0, 0), to = new TimeSpan(9, 30, 15);
            Console.WriteLine("TTimeSpan: SecDiff=" + TTimeSpan.SecDiff(from, to) + " HMS=" + TTimeSpan.HMS_ToString(from, to)
                + " HM(5400)=" + TTimeSpan.HM_ToString(5400));
            MyRandom rnd = new MyRandom();
            // iRandom includes both ends, so 1 to 6 is a die roll; fRandom stays below its upper
            // bound.
            Console.WriteLine("MyRandom: dice " + rnd.iRandom(1, 6) + ", float in [0,1) " + rnd.fRandom(0f, 1f));

            // The recursive delete removes the folder together with every file written above.
            Directory.Delete(dir, true);
        }
    }
}
