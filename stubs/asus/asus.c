/*
 * Stand-in for asus.dll, the Asus ACPI driver DLL that CPUClock's Temperatur class calls; the
 * device is not here. Built with gcc into libasus.so beside CPUClock.exe by CPUClock.csproj.
 * Each function returns the reading held by the environment variable of its own name, and 0
 * where that is unset, so the caller chooses the input.
 */
#include <stdlib.h>

static int reading(const char *name)
{
    const char *v = getenv(name);
    return v ? atoi(v) : 0;
}

int GetCPUTemperature(void) { return reading("GetCPUTemperature"); }
int GetMBTemperature(void) { return reading("GetMBTemperature"); }
int GetFanCPURPM(void) { return reading("GetFanCPURPM"); }
int GetFanChasis2RPM(void) { return reading("GetFanChasis2RPM"); }
int GetFanChasisRPM(void) { return reading("GetFanChasisRPM"); }
int GetFanPowerRPM(void) { return reading("GetFanPowerRPM"); }
