/*
 * Measures elapsed wall time in milliseconds from a saved start stamp, formats durations as day
 * and clock text, and can suspend timeouts. Start stores the current millisecond reading, and
 * GetMSEC, GetSEC and TimeOutMSEC subtract it from a fresh reading. The Add and Sub methods shift
 * that stamp. All instances share a static clock-source choice, made once on the first read.
 */
using System;
using System.Runtime.InteropServices;

namespace MyTools
{
    public class TTime
    {
        /// <summary>
        /// Start stamp in milliseconds, on the same scale that MS returns.
        /// </summary>
        ulong time;
        /// <summary>
        /// While set by Never, TimeOutMSEC reports false; only Start clears it.
        /// </summary>
        bool pause;
        static bool highperformance = true;
        static double frequenz = 0;

        [DllImport("kernel32.dll")]
        static extern short QueryPerformanceCounter(ref long x);
        [DllImport("kernel32.dll")]
        static extern short QueryPerformanceFrequency(ref long x);
        public TTime()
        {
            time = 0;
        }
        public void Never()
        {
            pause = true;
        }
        public void Reset()
        {
            time = 0;
        }
        /// <summary>
        /// Converts the performance counter to milliseconds using a cached factor, e.g. a
        /// 10,000,000 Hz counter gives 0.0001, so a count of 50,000,000 reads 5000 ms.
        /// </summary>
        ulong MS()
        {
            if (highperformance)
            {
                if (frequenz == 0)
                {
                    long freq = 0;
                    if (QueryPerformanceFrequency(ref freq) != 0)
                        frequenz = 1000.0 / freq;
                    else
                    {
                        // The fallback is static, so every instance uses TickCount from now on.
                        highperformance = false;
                        return (ulong)Environment.TickCount;
                    }
                }
                long count = 0;
                QueryPerformanceCounter(ref count);
                return (ulong)(((double)count) * frequenz);
            }
            return (ulong)Environment.TickCount;
        }
        public void Start()
        {
            pause = false;
            time = MS();
        }
        public bool TimeOutMSEC(ulong t)
        {
            if (pause) return false;
            else if (MS() - time >= t) return true;
            return false;
        }
        public bool TimeOutSEC(ulong t)
        {
            return TimeOutMSEC(t * 1000);
        }
        public float GetSEC()
        {
            return (float)GetMSEC() / 1000f;
        }
        public ulong GetMSEC()
        {
            return MS() - time;
        }
        /// <summary>
        /// Moving the stamp later shrinks the elapsed time that GetMSEC reports.
        /// </summary>
        public void AddMSEC(ulong msec)
        {
            time += (msec);
        }
        public void AddSEC(ulong sec)
        {
            time += (sec * 1000);
        }
        public void SubSEC(ulong sec)
        {
            // Moving the stamp earlier grows the elapsed time.
            time -= (sec * 1000);
        }

        /// <summary>
        /// Splits whole elapsed seconds, so 90061 s becomes "1 01:01:01", and anything under a day
        /// has no day part, e.g. "01:01:01".
        /// </summary>
        public string Duration()
        {
            Int16 day, hour, min, sec;
            Int64 d = (Int64)GetSEC();
            sec = (Int16)(d % 60);
            min = (Int16)((d / 60) % 60);
            hour = (Int16)((d / 3600) % 24);
            day = (Int16)((d / 3600) / 24);
            if (day > 0)
                return day + " " + hour.ToString("D2") + ":" + min.ToString("D2") + ":" + sec.ToString("D2");
            return hour.ToString("D2") + ":" + min.ToString("D2") + ":" + sec.ToString("D2");
        }
        public static string Duration(Int64 ms)
        {
            Int16 day, hour, min, sec;
            // Integer division drops any partial second before splitting.
            Int64 d = ms / 1000;
            sec = (Int16)(d % 60);
            min = (Int16)((d / 60) % 60);
            hour = (Int16)((d / 3600) % 24);
            day = (Int16)((d / 3600) / 24);
            if (day > 0)
                return day + " " + hour.ToString("D2") + ":" + min.ToString("D2") + ":" + sec.ToString("D2");
            return hour.ToString("D2") + ":" + min.ToString("D2") + ":" + sec.ToString("D2");
        }
    }

}
