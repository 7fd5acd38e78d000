/* Stand-in for Windows Mobile's GPS Intermediate Driver (gpsapi.dll): a device handle is opened
 * and closed, and GPSGetPosition gives the position of the environment variable
 * GPS_POSITION=latitude,longitude (degrees) as a fix taken now (UTC); with no position set, the
 * fix has no valid fields. */
#include <stdio.h>
#include <stdlib.h>
#include <sys/time.h>
#include <time.h>

#define ERROR_SUCCESS 0
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87
#define GPS_VALID_UTC_TIME 0x00000001
#define GPS_VALID_LATITUDE 0x00000002
#define GPS_VALID_LONGITUDE 0x00000004

/* The head of GPS_POSITION, up to the fields a fix fills. */
typedef struct {
    unsigned int dwVersion, dwSize, dwValidFields, dwFlags;
    unsigned short wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
    double dblLatitude, dblLongitude;
} GPS_POSITION;

static int openDevices;
static int device;

void *GPSOpenDevice(void *hNewLocationData, void *hDeviceStateChange, const char *szDeviceName, int dwFlags)
{
    openDevices++;
    return &device;
}

int GPSCloseDevice(void *hGPSDevice)
{
    if (hGPSDevice != &device || openDevices == 0)
        return ERROR_INVALID_HANDLE;
    openDevices--;
    return ERROR_SUCCESS;
}

int GPSGetPosition(void *hGPSDevice, GPS_POSITION *position, int dwMaximumAge, int dwFlags)
{
    const char *setting = getenv("GPS_POSITION");
    double latitude, longitude;
    struct timeval now;
    struct tm utc;

    if (hGPSDevice != &device || openDevices == 0)
        return ERROR_INVALID_HANDLE;
    if (position == NULL || position->dwSize < sizeof(GPS_POSITION))
        return ERROR_INVALID_PARAMETER;
    position->dwValidFields = 0;
    if (setting == NULL || sscanf(setting, "%lf,%lf", &latitude, &longitude) != 2)
        return ERROR_SUCCESS;

    gettimeofday(&now, NULL);
    gmtime_r(&now.tv_sec, &utc);
    position->wYear = (unsigned short)(utc.tm_year + 1900);
    position->wMonth = (unsigned short)(utc.tm_mon + 1);
    position->wDayOfWeek = (unsigned short)utc.tm_wday;
    position->wDay = (unsigned short)utc.tm_mday;
    position->wHour = (unsigned short)utc.tm_hour;
    position->wMinute = (unsigned short)utc.tm_min;
    position->wSecond = (unsigned short)utc.tm_sec;
    position->wMilliseconds = (unsigned short)(now.tv_usec / 1000);
    position->dblLatitude = latitude;
    position->dblLongitude = longitude;
    position->dwValidFields = GPS_VALID_UTC_TIME | GPS_VALID_LATITUDE | GPS_VALID_LONGITUDE;
    return ERROR_SUCCESS;
}
