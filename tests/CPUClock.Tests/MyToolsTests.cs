using System;
using System.Diagnostics;
using System.Linq;
using MyTools;
using Xunit;

namespace CPUClock.Tests
{
    public class SystemTests
    {
        [Fact]
        public void MacAddressIsTheFirstReportedOneOnEveryCall()
        {
            string[] all = SystemInfos.GetMACAddresses();
            string first = all == null ? "" : all.FirstOrDefault(a => a != null) ?? "";
            Assert.Equal(first, SystemInfos.GetMACAddress());
            Assert.Equal(first, SystemInfos.GetMACAddress());
        }

        [Fact]
        public void TotalCpuUsageRisesUnderLoad()
        {
            SystemUsage usage = new SystemUsage();
            usage.getCurrentCpuUsageTotal();
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < 500) { }
            Assert.InRange(usage.getCurrentCpuUsageTotal(), 0.01f, 100f);
        }
    }
}
