/*
 * Stand-in for Kernel32.dll, not part of SNTPTime: the two functions that Form1 declares, for
 * running it under Mono on Linux. The computer's clock is a device and is never changed here:
 * SetLocalTime prints the time it is given on one line of standard output and keeps it;
 * GetLocalTime hands back the time last kept, or the machine's local time before any was.
 * Built into libKernel32.so and preloaded with LD_PRELOAD (Mono maps Kernel32.dll to __Internal).
 */
#include <stdio.h>
#include <sys/time.h>
#include <time.h>

/* Win32 SYSTEMTIME, in the order of Form1.SystemTime. */
typedef struct
{
    unsigned short wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

static SYSTEMTIME kept;
static int haveKept = 0;

void SetLocalTime(const SYSTEMTIME *st)
{
    kept = *st;
    haveKept = 1;
    printf("SetLocalTime: %04u-%02u-%02u %02u:%02u:%02u.%03u, day of week %u\n", st->wYear, st->wMonth,
           st->wDay, st->wHour, st->wMinute, st->wSecond, st->wMilliseconds, st->wDayOfWeek);
    fflush(stdout);
}

void GetLocalTime(SYSTEMTIME *st)
{
    struct timeval tv;
    struct tm tm;

    if (haveKept)
    {
        *st = kept;
        return;
    }
    gettimeofday(&tv, NULL);
    localtime_r(&tv.tv_sec, &tm);
    st->wYear = tm.tm_year + 1900;
    st->wMonth = tm.tm_mon + 1;
    st->wDayOfWeek = tm.tm_wday;
    st->wDay = tm.tm_mday;
    st->wHour = tm.tm_hour;
    st->wMinute = tm.tm_min;
    st->wSecond = tm.tm_sec;
    st->wMilliseconds = tv.tv_usec / 1000;
}
