using System;

namespace PelmeDor.Mobile.Common.Gps
{
    public interface IGps
    {
        bool Open();
        bool Close();

        /// <summary>
        /// The position read now, or null when the receiver gives none.
        /// </summary>
        GpsData LastGpsData { get; }

        /// <summary>
        /// The last position that had a fix, or null before the first fix.
        /// </summary>
        GpsData LastKnownPosition { get; }
    }

    /// <summary>
    /// One fix: its UTC time and position in degrees.
    /// </summary>
    public class GpsData
    {
        public DateTime Timestamp { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
