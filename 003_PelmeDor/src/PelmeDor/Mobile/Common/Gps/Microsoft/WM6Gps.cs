/*
 * Reads positions from the Windows Mobile GPS Intermediate Driver through gpsapi.dll. Open obtains
 * a device handle and keeps it in gpsHandle. Each read of LastGpsData copies a GPS_POSITION into
 * an unmanaged buffer and asks the driver to fill it. It returns a GpsData only when time,
 * latitude and longitude are all marked valid, and stores that value as lastKnownPosition, which
 * LastKnownPosition returns without calling the driver. Close releases the handle and resets it to
 * zero, after which reads give null.
 */
#region Using Directives

using System;
using System.Runtime.InteropServices;

#endregion

namespace PelmeDor.Mobile.Common.Gps.Microsoft
{
    /// <summary>
    /// IGps over the Windows Mobile GPS Intermediate Driver (gpsapi.dll). Open must come before
    /// the position is read; each read asks the driver for its current position.
    /// </summary>
    public class WM6Gps : IGps
    {
        #region Native

        private const int GPS_VERSION_1 = 1;
        private const int GPS_VALID_UTC_TIME = 0x00000001;
        private const int GPS_VALID_LATITUDE = 0x00000002;
        private const int GPS_VALID_LONGITUDE = 0x00000004;
        /// <summary>
        /// Passed to GPSGetPosition as the maximum age in milliseconds, so positions up to 10
        /// seconds old are accepted.
        /// </summary>
        private const int MAXIMUM_AGE_MILLISECONDS = 10000;

        /// <summary>
        /// Sequential layout makes the fields marshal in their declared order into the buffer the
        /// driver fills. Field order and types must match the native struct, or every later field
        /// is read from the wrong offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct GPS_POSITION
        {
            public int dwVersion;
            public int dwSize;
            public int dwValidFields;
            public int dwFlags;
            public short wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
            public double dblLatitude;
            public double dblLongitude;
            public float flSpeed;
            public float flHeading;
            public double dblMagneticVariation;
            public float flAltitudeWRTSeaLevel;
            public float flAltitudeWRTEllipsoid;
            public int FixQuality;
            public int FixType;
            public int SelectionType;
            public float flPositionDilutionOfPrecision;
            public float flHorizontalDilutionOfPrecision;
            public float flVerticalDilutionOfPrecision;
            public int dwSatelliteCount;
            public SatelliteArray rgdwSatellitesUsedPRNs;
            public int dwSatellitesInView;
            public SatelliteArray rgdwSatellitesInViewPRNs;
            public SatelliteArray rgdwSatellitesInViewElevation;
            public SatelliteArray rgdwSatellitesInViewAzimuth;
            public SatelliteArray rgdwSatellitesInViewSignalToNoiseRatio;
        }

        [DllImport("gpsapi.dll")]
        private static extern IntPtr GPSOpenDevice(IntPtr hNewLocationData, IntPtr hDeviceStateChange, string szDeviceName, int dwFlags);

        [DllImport("gpsapi.dll")]
        private static extern int GPSCloseDevice(IntPtr hGPSDevice);

        [DllImport("gpsapi.dll")]
        private static extern int GPSGetPosition(IntPtr hGPSDevice, IntPtr pGPSPosition, int dwMaximumAge, int dwFlags);

        #endregion

        private IntPtr gpsHandle = IntPtr.Zero;
        private GpsData lastKnownPosition;

        public bool Open()
        {
            // A repeated Open keeps the existing handle instead of opening a second one, and the
            // result tells whether a handle is held.
            if (gpsHandle == IntPtr.Zero)
            {
                gpsHandle = GPSOpenDevice(IntPtr.Zero, IntPtr.Zero, null, 0);
            }
            return gpsHandle != IntPtr.Zero;
        }

        public bool Close()
        {
            if (gpsHandle == IntPtr.Zero)
            {
                return false;
            }
            // True only when GPSCloseDevice returns 0; the handle is cleared either way, so a
            // later Open starts afresh.
            bool closed = GPSCloseDevice(gpsHandle) == 0;
            gpsHandle = IntPtr.Zero;
            return closed;
        }

        public GpsData LastGpsData
        {
            get
            {
                if (gpsHandle == IntPtr.Zero)
                {
                    return null;
                }

                int size = Marshal.SizeOf(typeof(GPS_POSITION));
                IntPtr buffer = Utils.LocalAlloc(size);
                try
                {
                    GPS_POSITION position = new GPS_POSITION();
                    position.dwVersion = GPS_VERSION_1;
                    position.dwSize = size;
                    // dwVersion and dwSize go into the buffer before the call; false because the
                    // fresh buffer holds no earlier structure to free.
                    Marshal.StructureToPtr(position, buffer, false);

                    // A nonzero return means no position, so null is returned and
                    // lastKnownPosition is left as it was.
                    if (GPSGetPosition(gpsHandle, buffer, MAXIMUM_AGE_MILLISECONDS, 0) != 0)
                    {
                        return null;
                    }
                    position = (GPS_POSITION)Marshal.PtrToStructure(buffer, typeof(GPS_POSITION));

                    int requiredFields = GPS_VALID_UTC_TIME | GPS_VALID_LATITUDE | GPS_VALID_LONGITUDE;
                    // The mask is 1|2|4 = 7. For example, dwValidFields 0x3 (time and latitude
                    // only) gives 3 & 7 = 3, not 7, so the reading is dropped.
                    if ((position.dwValidFields & requiredFields) != requiredFields)
                    {
                        return null;
                    }

                    GpsData data = new GpsData();
                    data.Timestamp = new DateTime(position.wYear, position.wMonth, position.wDay, position.wHour, position.wMinute, position.wSecond, position.wMilliseconds, DateTimeKind.Utc);
                    data.Latitude = position.dblLatitude;
                    data.Longitude = position.dblLongitude;
                    lastKnownPosition = data;
                    return data;
                }
                finally
                {
                    // Runs on every exit from the try block, including the early null returns, so
                    // the buffer is released on each read.
                    Utils.LocalFree(buffer);
                }
            }
        }

        public GpsData LastKnownPosition
        {
            get { return lastKnownPosition; }
        }
    }

    /// <summary>
    /// The driver's state as DeviceStateChanged reports it.
    /// </summary>
    public class GpsDeviceState
    {
    }
}
