/*
 * The test puts the readings into environment variables named after the getters, then expects the
 * Celsius values back unchanged and the Fahrenheit values as C × 9/5 + 32: 50 gives 122, and 35
 * gives 95.
 */
using System;
using Xunit;

namespace CPUClock.Tests
{
    public class TemperaturTests
    {
        [Fact]
        public void ReadingsComeFromTheDriverInCelsiusAndFahrenheit()
        {
            Environment.SetEnvironmentVariable("GetCPUTemperature", "50");
            Environment.SetEnvironmentVariable("GetMBTemperature", "35");
            Environment.SetEnvironmentVariable("GetFanCPURPM", "2400");
            Assert.Equal(50f, Temperatur.GetCPUTempCelsius());
            Assert.Equal(122f, Temperatur.GetCPUTempFahrenheit());
            Assert.Equal(35f, Temperatur.GetMainboardTempCelsius());
            Assert.Equal(95f, Temperatur.GetMainboardTempFahrenheit());
            Assert.Equal(2400, Temperatur.GetFanCPURPM());
        }
    }
}
