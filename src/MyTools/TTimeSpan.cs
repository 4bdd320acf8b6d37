/*
 * Static helpers that turn TimeSpan and DateTime values into whole-unit differences and
 * hour-minute text. They also split a DateTime into midnight plus time of day and join the two
 * back. The date-based SecDiff overloads join each date and time with DT. They then compare raw
 * tick counts through the TimeSpan overload.
 */
using System;

namespace MyTools
{
    public class TTimeSpan
    {
        /// <summary>
        /// The Hours and Minutes of a span built from the current ticks give the time of day, so
        /// 14:37:52 yields 14:37:00.
        /// </summary>
        public static TimeSpan NowOhneDay()
        {
            TimeSpan z = TimeSpan.FromTicks(DateTime.Now.Ticks);
            return new TimeSpan(z.Hours, z.Minutes, 0);
        }
        public static int NowMinute()
        {
            TimeSpan z = TimeSpan.FromTicks(DateTime.Now.Ticks);
            return z.Minutes;
        }
        public static long SecDiff(TimeSpan t1, TimeSpan t2)
        {
            // Integer division truncates toward zero, so 1.9 s gives 1 and -1.9 s gives -1.
            return (t2.Ticks - t1.Ticks) / TimeSpan.TicksPerSecond;
        }
        /// <summary>
        /// Each unit truncates on its own, so 119 seconds gives 1 minute.
        /// </summary>
        public static long MinDiff(TimeSpan t1, TimeSpan t2)
        {
            return (t2.Ticks - t1.Ticks) / TimeSpan.TicksPerMinute;
        }
        public static long HourDiff(TimeSpan t1, TimeSpan t2)
        {
            return (t2.Ticks - t1.Ticks) / TimeSpan.TicksPerHour;
        }
        /// <summary>
        /// Adds zeit to the date's midnight, so a span of 25 hours lands at 01:00 on the following
        /// day.
        /// </summary>
        public static DateTime DT(TimeSpan zeit, DateTime date)
        {
            DateTime d1 = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
            DateTime d2 = d1.AddTicks(zeit.Ticks);
            return d2;
        }
        public static long SecDiff(
            TimeSpan startzeit, TimeSpan stopzeit,
            DateTime startdate, DateTime stopdate)
        {
            DateTime start = DT(startzeit, startdate);
            DateTime stop = DT(stopzeit, stopdate);
            return SecDiff(start, stop);
        }
        /// <summary>
        /// Both values become spans of their raw ticks, so the difference spans whole calendar
        /// days.
        /// </summary>
        public static long SecDiff(DateTime start, DateTime stop)
        {
            TimeSpan t1 = new TimeSpan(start.Ticks);
            TimeSpan t2 = new TimeSpan(stop.Ticks);
            return SecDiff(t1, t2);
        }
        public static DateTime DateTimeAddSEC(DateTime source, long sec)
        {
            long secTime = TimeSpan.TicksPerSecond * sec;
            DateTime result = source;
            result = result.AddTicks(secTime);
            return result;
        }

        /// <summary>
        /// Midnight of the source's day goes to date and the time of day goes to zeit. Passing both
        /// to DT yields the same instant again.
        /// </summary>
        public static void GetSpanAndTime(
            DateTime source, out TimeSpan zeit, out DateTime date)
        {
            date = new DateTime(source.Year, source.Month, source.Day, 0, 0, 0);
            long l1 = source.Ticks;
            long l2 = date.Ticks;
            zeit = new TimeSpan(l1 - l2);
        }

        /// <summary>
        /// Only seconds and minutes wrap at 60, and the hours keep counting, so 93909 seconds
        /// prints as "26:05:09".
        /// </summary>
        public static string HMS_ToString(TimeSpan t1, TimeSpan t2)
        {
            long sec = (SecDiff(t1, t2)) % 60;
            long min = (MinDiff(t1, t2)) % 60;
            long hour = (HourDiff(t1, t2));
            string ret = hour.ToString("D2") + ":" + min.ToString("D2") + ":" + sec.ToString("D2");
            return ret;
        }

        public static string HM_ToString(TimeSpan t1, TimeSpan t2)
        {
            long min = (MinDiff(t1, t2)) % 60;
            long hour = (HourDiff(t1, t2));
            string ret = hour.ToString("D2") + ":" + min.ToString("D2");
            return ret;
        }

        /// <summary>
        /// For example, 3725 seconds gives "01:02", and the leftover seconds are dropped.
        /// </summary>
        public static string HM_ToString(long sec)
        {
            long min = (sec / 60) % 60;
            long hour = (sec / 3600);
            string ret = hour.ToString("D2") + ":" + min.ToString("D2");
            return ret;
        }
        /// <summary>
        /// For example, 3725 seconds gives "01:02:05". D2 pads to at least two digits, but longer
        /// hours print in full.
        /// </summary>
        public static string HMS_ToString(long sec)
        {
            long secO = (sec) % 60;
            long min = (sec / 60) % 60;
            long hour = (sec / 3600);
            string ret = hour.ToString("D2") + ":" + min.ToString("D2") + ":" + secO.ToString("D2");
            return ret;
        }
    }
}
