/*
 * Returns the device's last known position only while it is recent compared with the live fix. It
 * returns null otherwise, or when either fix is missing.
 */
using System;

using PelmeDor.Mobile.Common.Device;

namespace PelmeDor.Mobile.Common.Gps
{
    public class GPSManager
    {
        public static GpsData GPSFixInNMinutes
        {
            get
            {
                GpsData validFix = null;

                GpsData liveGpsdata = DeviceInfo.CurrentDevice.GPS.LastGpsData;
                GpsData lastGpsData = DeviceInfo.CurrentDevice.GPS.LastKnownPosition;

                if ((lastGpsData != null) && (liveGpsdata != null))
                {
                    // The comparison is strict: with the default 5 minutes, a last known fix at
                    // minute 0 is returned for a live fix at minute 4 but not at minute 5.
                    if (liveGpsdata.Timestamp <
                        lastGpsData.Timestamp.AddMinutes(LastGPSFixValidMinutes))
                    {
                        validFix = lastGpsData;
                    }
                }

                return validFix;
            }
        }

        public static int LastGPSFixValidMinutes = 5;
    }
}
