/*
 * xUnit tests of the MyTools helpers: the XML settings writer and reader, file helpers, memory and
 * system readings, CPU usage, timers, time spans, random numbers and the progress bar. xUnit
 * creates a new class instance for every test, so the field initializers in XmlTests and FileTests
 * give each test its own folder and file. Several checks compare two helpers against each other
 * instead of against fixed numbers, because the readings depend on the machine.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using MyTools;
using Xunit;

namespace CPUClock.Tests
{
    public class XmlTests
    {
        /// <summary>
        /// Ui.NewFolder also makes the new folder the current directory.
        /// </summary>
        string file = Path.Combine(Ui.NewFolder(), "test.xml");

        [Fact]
        public void WrittenValuesSubtreesAndArraysAreReadBack()
        {
            WriteXML w = new WriteXML(file);
            w.Comment("a comment");
            w.Write("INT", 42);
            w.Write("BOOL", true);
            w.Write("POINT", new Point(3, -4));
            w.Write("RECT", new Rectangle(1, 2, 3, 4));
            w.BeginElement("Node");
            w.Write("ITEM", new int[] { 5, 6, 7 });
            w.EndElement();
            w.Close();

            // The comment is written as an XML comment node.
            Assert.Contains("<!--a comment-->", File.ReadAllText(file));
            ReadXML r = new ReadXML(file);
            Assert.Equal(42, r.ReadInt("INT", 0));
            Assert.True(r.ReadBool("BOOL", false));
            Assert.Equal(new Point(3, -4), r.ReadPoint("POINT"));
            Assert.Equal(new Rectangle(1, 2, 3, 4), r.ReadRectangle("RECT"));
            // A slash path reads from the nested element without selecting it first.
            Assert.Equal(new[] { 5, 6, 7 }, r.ReadInts("Node/ITEM"));
            Assert.True(r.SelectNode("Node"));
            Assert.Equal(new[] { 5, 6, 7 }, r.ReadInts("ITEM"));
            Assert.False(r.SelectNode("Missing"));
            // After a failed selection, reads go against the root again.
            Assert.Equal(42, r.ReadInt("INT", 0));
        }

        [Fact]
        public void MissingOrEmptyElementsGiveTheFallback()
        {
            WriteXML w = new WriteXML(file);
            w.Write("EMPTY", "");
            w.Write("NAME", "x");
            w.Close();
            // Writing an empty string leaves no element at all.
            Assert.DoesNotContain("EMPTY", File.ReadAllText(file));

            // The file is written by hand so that an empty element exists too, and both empty and
            // missing names are checked.
            File.WriteAllText(file, "<Datas><EMPTY></EMPTY><NAME>x</NAME></Datas>");
            ReadXML r = new ReadXML(file);
            foreach (string name in new[] { "EMPTY", "MISSING" })
            {
                Assert.Equal(7, r.ReadInt(name, 7));
                Assert.Equal(7L, r.ReadLong(name, 7));
                Assert.True(r.ReadBool(name, true));
                Assert.Equal(1.5f, r.ReadFloat(name, 1.5f));
                Assert.Equal("d", r.ReadString(name, "d"));
                Assert.Null(r.ReadString(name));
                Assert.Equal(new Point(-1, -1), r.ReadPoint(name, new Point(-1, -1)));
                Assert.Equal(new Size(2, 3), r.ReadSize(name, new Size(2, 3)));
            }
            Assert.Null(r.ReadInts("MISSING"));
            Assert.Equal(new[] { 9 }, r.ReadInts("MISSING", new[] { 9 }));
            // NAME holds "x", which is not a number: this gives 0, not the fallback that empty and
            // missing elements give.
            Assert.Equal(0f, new ReadXML(file).ReadFloat("NAME", 1.5f));
            // A file that does not exist reads like one with every element missing.
            Assert.Equal(5, new ReadXML(Path.Combine(Path.GetDirectoryName(file), "none.xml")).ReadInt("NAME", 5));
        }

        [Fact]
        public void AddElementAppendsLastAndRemoveAllOfKeepsTheOthers()
        {
            // A appears twice at the root, and B is nested inside S.
            File.WriteAllText(file, "<Datas><A>1</A><S><B>2</B></S><A>3</A></Datas>");
            WriteXML.AddElement(file, "A", 4);
            // The added A comes after the two that were already there.
            Assert.Equal(new[] { 1, 3, 4 }, new ReadXML(file).ReadInts("A"));
            // "*" yields all four values in document order, B's 2 included, after AddElement has
            // rewritten the file.
            Assert.Equal(new[] { "1", "2", "3", "4" }, new ReadXML(file).ReadStrings("*"));

            WriteXML.RemoveAllOf(file, "A");
            ReadXML r = new ReadXML(file);
            Assert.Null(r.ReadInts("A"));
            // B survives RemoveAllOf and is read directly under the root.
            Assert.Equal(2, r.ReadInt("B", 0));

            string missing = Path.Combine(Path.GetDirectoryName(file), "none.xml");
            Assert.False(WriteXML.AddElement(missing, "A", 1));
            Assert.False(WriteXML.RemoveAllOf(missing, "A"));
            // Neither helper creates a file that is missing.
            Assert.False(File.Exists(missing));
        }

        [Fact]
        public void WritingALockedFileReportsFailure()
        {
            WriteXML w = new WriteXML(file);
            w.Write("A", 1);
            Assert.True(w.Close());
            // Another program holds the file open and lets others only read it. (Mono empties the
            // file all the same when the open for writing fails.)
            using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Assert.False(WriteXML.AddElement(file, "B", 2));
                // Close fails while the file is locked, but the writer can still be closed again
                // later.
                Assert.False(w.Close());
            }
            Assert.True(w.Close());
            Assert.True(WriteXML.AddElement(file, "B", 2));
            // The retried Close wrote A, and AddElement then added B.
            Assert.Equal(new[] { "1", "2" }, new ReadXML(file).ReadStrings("*"));
        }
    }

    public class FileTests
    {
        string dir = Ui.NewFolder();

        [Fact]
        public void SaveAppendAndLoadWorkTogether()
        {
            string f = Path.Combine(dir, "a.txt");
            Assert.True(FileHelper.Save(f, "one"));
            Assert.True(FileHelper.Append(f, "\ntwo"));
            Assert.True(FileHelper.Vorhanden(f));
            // The 8 bytes are "one\ntwo\n", one line end more than Save and Append were given.
            Assert.Equal(8UL, FileHelper.GetFileSize(f));
            string text;
            Assert.True(FileHelper.Load(f, out text));
            Assert.Equal("one\ntwo\n", text);
            string[] lines;
            Assert.True(FileHelper.LoadZeilenWeise(f, out lines));
            // The trailing line end does not produce an empty last line.
            Assert.Equal(new[] { "one", "two" }, lines);
            // The byte overload replaces the earlier text entirely.
            Assert.True(FileHelper.Save(f, new byte[] { 1, 2 }));
            byte[] bytes;
            Assert.True(FileHelper.Load(f, out bytes));
            Assert.Equal(new byte[] { 1, 2 }, bytes);
        }

        [Fact]
        public void MissingFileGivesFalseNullAndZero()
        {
            string f = Path.Combine(dir, "missing.txt");
            string text;
            byte[] bytes;
            string[] lines;
            Assert.False(FileHelper.Vorhanden(f));
            Assert.Equal(0UL, FileHelper.GetFileSize(f));
            Assert.False(FileHelper.Load(f, out text));
            Assert.Null(text);
            Assert.False(FileHelper.Load(f, out bytes));
            Assert.Null(bytes);
            Assert.False(FileHelper.LoadZeilenWeise(f, out lines));
            Assert.Null(lines);
        }

        [Fact]
        public void FreeSpaceOfAFolderAndOfAMissingOne()
        {
            Assert.InRange(FileHelper.FreeSpace2(dir), 1UL, ulong.MaxValue);
            // A folder that does not exist gives 0 rather than an error.
            Assert.Equal(0UL, FileHelper.FreeSpace2(Path.Combine(dir, "missing")));
        }
    }

    public class SystemTests
    {
        [Fact]
        public void MemoryStatusHasThisMachinesMemory()
        {
            MemoryInfo.MEMORY_STATUS ms = MemoryInfo.GetMemoryStatus();
            Assert.Equal((uint)Marshal.SizeOf(typeof(MemoryInfo.MEMORY_STATUS)), ms.dwLength);
            // Both helpers must report the same installed memory.
            Assert.Equal((ulong)SystemInfos.GetAvailablePhysicalMemory(), (ulong)ms.dwTotalPhys);
            Assert.InRange(MemoryInfo.GetAvailablePhysicalMemory(), 1UL, (ulong)ms.dwTotalPhys);
        }

        [Fact]
        public void FreeMemoryLiesBelowTheInstalledAndTheCpuIdHas16HexDigits()
        {
            long total = SystemInfos.GetAvailablePhysicalMemory();
            // The free memory is in KB, so the upper bound is the installed bytes divided by 1024.
            Assert.InRange(SystemInfos.GetFreePhysicalMemory(), 1, total / 1024);
            // No source reports a voltage here: the number getter gives 0.
            Assert.Equal(0, SystemInfos.GetCurrentCPUVoltage());
            Assert.Matches("^[0-9A-F]{16}$", SystemInfos.GetCPUId());
        }

        [Fact]
        public void MacAddressIsTheFirstReportedOneOnEveryCall()
        {
            string[] all = SystemInfos.GetMACAddresses();
            // The expected address is the first non-null entry, or "" when there is none. It is
            // compared twice to show that repeated calls agree.
            string first = all == null ? "" : all.FirstOrDefault(a => a != null) ?? "";
            Assert.Equal(first, SystemInfos.GetMACAddress());
            Assert.Equal(first, SystemInfos.GetMACAddress());
        }

        [Fact]
        public void CpuUsageRisesUnderLoadAndAvailableRamLiesWithinTheInstalled()
        {
            SystemUsage usage = new SystemUsage();
            // These first readings are thrown away; only the readings taken after the busy loop
            // are checked.
            usage.getCurrentCpuUsageTotal();
            usage.getCurrentCpuUsageInstance();
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < 500) { }
            Assert.InRange(usage.getCurrentCpuUsageTotal(), 0.01f, 100f);
            Assert.True(usage.getCurrentCpuUsageInstance() > 0);
            Assert.InRange(usage.getAvailableRAM(), 1f, SystemInfos.GetAvailablePhysicalMemory());
        }
    }

    public class TimeTests
    {
        [Fact]
        public void TTimeMeasuresAndTimesOut()
        {
            TTime t = new TTime();
            t.Start();
            Thread.Sleep(60);
            // The wide range allows for scheduler delay after the 60 ms sleep.
            Assert.InRange(t.GetMSEC(), 50UL, 5000UL);
            Assert.True(t.TimeOutMSEC(50));
            Assert.False(t.TimeOutSEC(60));
            t.Never();
            // After Never, not even a 0 ms timeout reports as elapsed.
            Assert.False(t.TimeOutMSEC(0));
            t.Start();
            // Moving the start back 90061 s gives 86400 + 3600 + 60 + 1 s, or 1 day 1 h 1 min 1 s.
            t.SubSEC(90061);
            Assert.Equal("1 01:01:01", t.Duration());
            Assert.Equal("1 01:01:01", TTime.Duration(90061000));
            // 86399999 ms is just under a day, so there is no day part, and the 999 ms are dropped
            // rather than rounded up.
            Assert.Equal("23:59:59", TTime.Duration(86399999));
        }

        [Fact]
        public void TimeSpanDifferencesAndFormatting()
        {
            TimeSpan t0 = TimeSpan.Zero;
            // Whole seconds are cut toward zero: 1.9 s gives 1 and -1.9 s gives -1.
            Assert.Equal(1, TTimeSpan.SecDiff(t0, TimeSpan.FromMilliseconds(1900)));
            Assert.Equal(-1, TTimeSpan.SecDiff(t0, TimeSpan.FromMilliseconds(-1900)));
            Assert.Equal(90, TTimeSpan.MinDiff(t0, TimeSpan.FromMinutes(90.5)));
            // Hours do not roll over into days: 90061 s shows as 25:01:01.
            Assert.Equal("25:01:01", TTimeSpan.HMS_ToString(t0, TimeSpan.FromSeconds(90061)));
            Assert.Equal("25:01:01", TTimeSpan.HMS_ToString(90061));
            Assert.Equal("25:01", TTimeSpan.HM_ToString(90061));
            DateTime day = new DateTime(2026, 3, 1, 17, 45, 0);
            // The 25 h span is counted from the start of the given date, so 17:45 is ignored and
            // the result is 01:00 the next day.
            Assert.Equal(new DateTime(2026, 3, 2, 1, 0, 0), TTimeSpan.DT(TimeSpan.FromHours(25), day));
            // From 23:00 on the first day to 00:00 two days later is 25 h, or 90000 s.
            Assert.Equal(86400 + 3600, TTimeSpan.SecDiff(TimeSpan.FromHours(23), TimeSpan.FromHours(0), day, day.AddDays(2)));
            TimeSpan zeit;
            DateTime date;
            TTimeSpan.GetSpanAndTime(day, out zeit, out date);
            // Splitting a date-time into its time of day and date, then joining them, gives back
            // the original.
            Assert.Equal(day, TTimeSpan.DT(zeit, date));
            Assert.Equal(day.AddSeconds(-30), TTimeSpan.DateTimeAddSEC(day, -30));
            Assert.Equal(0, TTimeSpan.NowOhneDay().Seconds);
        }
    }

    public class OtherTests
    {
        [Fact]
        public void RandomBoundsAreInclusiveForIntegers()
        {
            MyRandom rnd = new MyRandom();
            long[] draws = Enumerable.Range(0, 2000).Select(i => rnd.iRandom(1, 6)).ToArray();
            // With 2000 draws of 1 to 6, both ends of the range must appear.
            Assert.Equal(1, draws.Min());
            Assert.Equal(6, draws.Max());
            Assert.All(Enumerable.Range(0, 200), i => Assert.InRange(rnd.fRandom(2f, 3f), 2f, 2.9999999f));
        }

        [Fact]
        public void ProgressBarFillsItsShareAndClampsOnPaint()
        {
            using (UserProgressBar bar = new UserProgressBar())
            using (Bitmap bmp = new Bitmap(100, 10))
            {
                bar.Size = new Size(100, 10);
                bar.Maximum = 100;
                bar.Value = 50;
                bar.DrawToBitmap(bmp, new Rectangle(0, 0, 100, 10));
                // A value of 50 out of 100 fills the left half, so x = 25 is yellow and x = 75 is
                // still dark blue.
                Assert.Equal(Color.Yellow.ToArgb(), bmp.GetPixel(25, 5).ToArgb());
                Assert.Equal(Color.DarkBlue.ToArgb(), bmp.GetPixel(75, 5).ToArgb());
                bar.Value = 150;
                bar.DrawToBitmap(bmp, new Rectangle(0, 0, 100, 10));
                // A value above Maximum reads back as 100 after painting.
                Assert.Equal(100, bar.Value);
            }
        }
    }
}
