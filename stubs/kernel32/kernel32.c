/*
 * Stand-in for the four kernel32.dll functions that MyTools calls (TTime, MemoryInfo,
 * FileHelper.FreeSpace2), for Linux. Built with gcc into libkernel32.so by MyTools.csproj;
 * MyTools.dll.config maps kernel32.dll to it under Mono. Signatures as the DllImports declare.
 */
#include <stddef.h>
#include <stdint.h>
#include <time.h>
#include <sys/sysinfo.h>
#include <sys/statvfs.h>

/* Counter in nanoseconds, so the frequency is 10^9 per second. */
int16_t QueryPerformanceCounter(int64_t *x)
{
    struct timespec ts;
    if (clock_gettime(CLOCK_MONOTONIC, &ts) != 0)
        return 0;
    *x = (int64_t)ts.tv_sec * 1000000000 + ts.tv_nsec;
    return 1;
}

int16_t QueryPerformanceFrequency(int64_t *x)
{
    *x = 1000000000;
    return 1;
}

/* As the Win32 MEMORYSTATUS: two DWORDs, then SIZE_T sizes. */
typedef struct
{
    uint32_t dwLength;
    uint32_t dwMemoryLoad;
    size_t dwTotalPhys;
    size_t dwAvailPhys;
    size_t dwTotalPageFile;
    size_t dwAvailPageFile;
    size_t dwTotalVirtual;
    size_t dwAvailVirtual;
} MEMORY_STATUS;

void GlobalMemoryStatus(MEMORY_STATUS *ms)
{
    struct sysinfo si;
    unsigned long long unit, total, avail;
    ms->dwLength = sizeof(MEMORY_STATUS);
    if (sysinfo(&si) != 0)
        return;
    unit = si.mem_unit;
    total = si.totalram * unit;
    avail = (si.freeram + si.bufferram) * unit;
    ms->dwMemoryLoad = total ? (uint32_t)(100 - avail * 100 / total) : 0;
    ms->dwTotalPhys = total;
    ms->dwAvailPhys = avail;
    ms->dwTotalPageFile = total + si.totalswap * unit;
    ms->dwAvailPageFile = avail + si.freeswap * unit;
    /* The address space is not measured; no caller reads these two. */
    ms->dwTotalVirtual = SIZE_MAX;
    ms->dwAvailVirtual = SIZE_MAX;
}

int32_t GetDiskFreeSpaceEx(const char *directoryName, int64_t *freeBytesAvailable,
                           int64_t *totalNumberOfBytes, int64_t *totalNumberOfFreeBytes)
{
    struct statvfs sv;
    if (directoryName == 0 || statvfs(directoryName, &sv) != 0)
        return 0;
    *freeBytesAvailable = (int64_t)sv.f_bavail * sv.f_frsize;
    *totalNumberOfBytes = (int64_t)sv.f_blocks * sv.f_frsize;
    *totalNumberOfFreeBytes = (int64_t)sv.f_bfree * sv.f_frsize;
    return 1;
}
