/*
 * Reads CPU and mainboard temperatures through native functions exported by asus.dll and returns
 * them as float. The Celsius getters return the native integer unchanged. The Fahrenheit getters
 * pass the same integer through the private conversion helper before narrowing the result to
 * float.
 */
using System;
using System.Runtime.InteropServices;

namespace CPUClock
{
    public class Temperatur
    {
        // Asus ACPI Interface functions
        [DllImport("asus.dll")]
        public static extern int GetCPUTemperature();
        [DllImport("asus.dll")]
        public static extern int GetMBTemperature();
        [DllImport("asus.dll")]
        public static extern int GetFanCPURPM();
        [DllImport("asus.dll")]
        public static extern int GetFanChasis2RPM();
        [DllImport("asus.dll")]
        public static extern int GetFanChasisRPM();
        [DllImport("asus.dll")]
        public static extern int GetFanPowerRPM();        
        public static float GetCPUTempCelsius()
        {
            int temp = GetCPUTemperature();
            return temp;
        }
        public static float GetCPUTempFahrenheit()
        {
            int temp = GetCPUTemperature();
            return (float)Fahrenheit(temp);
        }
        public static float GetMainboardTempCelsius()
        {
            int temp = GetMBTemperature();
            return temp;
        }
        public static float GetMainboardTempFahrenheit()
        {
            int temp = GetMBTemperature();
            return (float)Fahrenheit(temp);
        }
        private static double Fahrenheit(int temperature)
        {
            // Applies F = C * 1.8 + 32, so a reading of 40 gives 40 * 1.8 + 32 = 104.
            double faren = (Convert.ToDouble(temperature) * 1.8) + 32;
            return faren;
        }
    }
}
