using System;
using System.Collections.Generic;

namespace PelmeDor.Mobile.Common
{
    /// <summary>
    /// Lazily builds a fixed table of UK summer-time periods for 2010 to 2029. Any time outside
    /// those years gets no offset.
    /// </summary>
    public class TimeZoneHelper
    {
        private static List<TimeZoneOffset> timeZoneOffsets;

        /// <summary>
        /// Applies available offests to a supplied UTC time
        /// </summary>
        /// <param name="utcTime"></param>
        /// <returns></returns>
        public static DateTime ApplyUKDaylightSavingOffset(DateTime utcTime)
        {
            // Apply UK daylight savings offset
            TimeZoneOffset offset = GetUKDaylightSavingsOffset(utcTime);
            // Null means no period contains the time, so the time comes back unchanged, e.g. any
            // January time or any year after 2029.
            if (offset == null)
                return utcTime;
            else
                return utcTime.Add(offset.Offset);             
        }

        /// <summary>
        /// Return the UK Daylight saving offset for a UTC time
        /// </summary>
        /// <param name="utcTime"></param>
        /// <returns></returns>
        public static TimeZoneOffset GetUKDaylightSavingsOffset(DateTime utcTime)
        {
            // Initialise timezone if it's not already been
            if (timeZoneOffsets == null)
                InitialiseTimeZoneOffsets();

            // The early break assumes the list is in ascending StartDate order. An entry added out
            // of order after a later year would never be reached.
            foreach (TimeZoneOffset offset in timeZoneOffsets)
            {
                // Both bounds are exclusive, so a time exactly equal to StartDate or EndDate gets
                // no offset.
                if ((utcTime > offset.StartDate) &&
                    (utcTime < offset.EndDate))
                {
                    return offset;
                }
                // If the sate is less than the later start date then return null
                if (offset.StartDate > utcTime)
                    break;
            }
            return null;
        }

        /// <summary>
        /// Return the UK Daylight saving offset for any time in a year
        /// </summary>
        /// <param name="utcTime"></param>
        /// <returns></returns>
        public static TimeZoneOffset GetUKDaylightSavingsOffsetForYear(DateTime utcTime)
        {
            // Initialise timezone if it's not already been
            if (timeZoneOffsets == null)
                InitialiseTimeZoneOffsets();

            foreach (TimeZoneOffset offset in timeZoneOffsets)
            {
                // Matches on the year of StartDate only. The entry is returned even for a winter
                // time in that year, e.g. 10 Jan 2015 returns the 2015 period.
                if (utcTime.Year == offset.StartDate.Year)
                {
                    return offset;
                }
            }
            return null;
        }

        /// <summary>
        /// Keep entries in ascending year order for the break in GetUKDaylightSavingsOffset. Each
        /// offset is one hour, e.g. 1 Jun 2015 12:00 UTC becomes 13:00. The list is filled first
        /// and shared only when whole, so another thread never reads it half built.
        /// </summary>
        private static void InitialiseTimeZoneOffsets()
        {
            List<TimeZoneOffset> timeZoneOffsets = new List<TimeZoneOffset>();
            timeZoneOffsets.Add(new TimeZoneOffset(new DateTime(2010, 3, 28, 1, 0, 0), new DateTime(2010, 10, 31, 2, 0, 0), new TimeSpan(1, 0, 0)));
            timeZoneOffsets.Add(new TimeZoneOffset(new DateTime(2011, 3, 27, 1, 0, 0), new DateTime(2011, 10, 30, 2, 0, 0), new TimeSpan(1, 0, 0)));
            timeZoneOffsets.Add(new TimeZoneOffset(new DateTime(2012, 3, 25, 1, 0, 0), new DateTime(2012, 10, 28, 2, 0, 0), new TimeSpan(1, 0, 0)));
            timeZoneOffsets.Add(new TimeZoneOffset(new DateTime(2013, 3, 31, 1, 0, 0), new DateTime(2013, 10, 27, 2, 0, 0), new TimeSpan(1, 0, 0)));
            timeZoneOffsets.Add(new TimeZoneOffset(new DateTime(2014, 3, 30, 1, 0, 0), new DateTime(2014, 10, 26, 2, 0, 0), new TimeSpan(1, 0, 0)));
            timeZoneOffsets.Add(new TimeZoneOffset(new DateTime(2015, 3, 29, 1, 0, 0), new DateTime(2015, 10, 25, 2, 0, 0), new TimeSpan(1, 0, 0)));
            timeZoneOffsets.Add(new TimeZoneOffset(new DateTime(2016, 3, 27, 1, 0, 0), new DateTime(2016, 10, 30, 2, 0, 0), new TimeSpan(1, 0, 0)));
            timeZoneOffsets.Add(new TimeZoneOffset(new DateTime(2017, 3, 26, 1, 0, 0), new DateTime(2017, 10, 29, 2, 0, 0), new TimeSpan(1, 0, 0)));
            timeZoneOffsets.Add(new TimeZoneOffset(new DateTime(2018, 3, 25, 1, 0, 0), new DateTime(2018, 10, 28, 2, 0, 0), new TimeSpan(1, 0, 0)));
            timeZoneOffsets.Add(new TimeZoneOffset(new DateTime(2019, 3, 31, 1, 0, 0), new DateTime(2019, 10, 27, 2, 0, 0), new TimeSpan(1, 0, 0)));
            timeZoneOffsets.Add(new TimeZoneOffset(new DateTime(2020, 3, 29, 1, 0, 0), new DateTime(2020, 10, 25, 2, 0, 0), new TimeSpan(1, 0, 0)));
            timeZoneOffsets.Add(new TimeZoneOffset(new DateTime(2021, 3, 28, 1, 0, 0), new DateTime(2021, 10, 31, 2, 0, 0), new TimeSpan(1, 0, 0)));
            timeZoneOffsets.Add(new TimeZoneOffset(new DateTime(2022, 3, 27, 1, 0, 0), new DateTime(2022, 10, 30, 2, 0, 0), new TimeSpan(1, 0, 0)));
            timeZoneOffsets.Add(new TimeZoneOffset(new DateTime(2023, 3, 26, 1, 0, 0), new DateTime(2023, 10, 29, 2, 0, 0), new TimeSpan(1, 0, 0)));
            timeZoneOffsets.Add(new TimeZoneOffset(new DateTime(2024, 3, 31, 1, 0, 0), new DateTime(2024, 10, 27, 2, 0, 0), new TimeSpan(1, 0, 0)));
            timeZoneOffsets.Add(new TimeZoneOffset(new DateTime(2025, 3, 30, 1, 0, 0), new DateTime(2025, 10, 26, 2, 0, 0), new TimeSpan(1, 0, 0)));
            timeZoneOffsets.Add(new TimeZoneOffset(new DateTime(2026, 3, 29, 1, 0, 0), new DateTime(2026, 10, 25, 2, 0, 0), new TimeSpan(1, 0, 0)));
            timeZoneOffsets.Add(new TimeZoneOffset(new DateTime(2027, 3, 28, 1, 0, 0), new DateTime(2027, 10, 31, 2, 0, 0), new TimeSpan(1, 0, 0)));
            timeZoneOffsets.Add(new TimeZoneOffset(new DateTime(2028, 3, 26, 1, 0, 0), new DateTime(2028, 10, 29, 2, 0, 0), new TimeSpan(1, 0, 0)));
            timeZoneOffsets.Add(new TimeZoneOffset(new DateTime(2029, 3, 25, 1, 0, 0), new DateTime(2029, 10, 28, 2, 0, 0), new TimeSpan(1, 0, 0)));
            TimeZoneHelper.timeZoneOffsets = timeZoneOffsets;
        }
    }

    /// <summary>
    /// Plain holder with public fields. StartDate and EndDate act as exclusive bounds in
    /// GetUKDaylightSavingsOffset.
    /// </summary>
    public class TimeZoneOffset
    {
        public DateTime StartDate;
        public DateTime EndDate;
        public TimeSpan Offset;
        public TimeZoneOffset(DateTime startDate, DateTime endDate, TimeSpan offset)
        {
            StartDate = startDate;
            EndDate = endDate;
            Offset = offset;
        }
        
    }
}
