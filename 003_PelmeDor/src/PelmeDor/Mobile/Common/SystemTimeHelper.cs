using System;
using System.Linq;
using OpenNETCF.WindowsCE;
using Oxbow.Tools;
using PelmeDor.Mobile.Common.Database;

namespace PelmeDor.Mobile.Common
{
    /// <summary>
    /// Sets, persists and restores the device clock and time zone. All members are static and share
    /// ValidSystemTime.
    /// </summary>
    public class SystemTimeHelper
    {
        /// <summary>
        /// Has the system time ever been set with a valid value?
        /// </summary>
        public static bool ValidSystemTime { get; private set; }

        /// <summary>
        /// Attempts to get the time from the NTP time server on a thread pool thread.
        /// </summary>
        public static void UpdateSystemTimeFromNtpTimeServerAsync()
        {
            // Fire-and-forget: the result of the update is discarded and the caller is not
            // blocked.
            System.Threading.ThreadPool.QueueUserWorkItem(UpdateSystemTimeFromNtpTimeServerAsyncCallback);
        }

        private static void UpdateSystemTimeFromNtpTimeServerAsyncCallback(object parameter)
        {
            // The thread-pool state parameter is not used.
            UpdateSystemTimeFromNtpTimeServer();
        }

        /// <summary>
        /// Attempts to get the time from the NTP time server.
        /// WARNING: This is a synchronous call and could take a significant time to return.
        /// </summary>
        /// <returns>
        /// True if the time was retrieved and set.
        /// False if the system time was not updated.
        /// </returns>
        public static bool UpdateSystemTimeFromNtpTimeServer()
        {
            bool success = true;
            try
            {
                DateTime? ntpTime = NtpClient2.GetNTPTime();
                TimeZoneInformation tzInfo = new TimeZoneInformation();
                TimeZoneState timeZoneState = DateTimeHelper.GetTimeZoneInformation(ref tzInfo);

                if (ntpTime.HasValue)
                {
                    switch (timeZoneState)
                    {
                        // When the zone state is unknown, the NTP time is taken to UTC and the UK
                        // daylight-saving offset is applied before the clock is set.
                        case TimeZoneState.Unknown:
                            // Check for daylight savings.
                            DateTimeHelper.SystemTime = TimeZoneHelper.ApplyUKDaylightSavingOffset(ntpTime.Value.ToUniversalTime());
                            break;
                        case TimeZoneState.Standard:
                        case TimeZoneState.Daylight:
                        default:
                            // In the UK.
                            // GMT      === STANDARDTIME === WINTER TIME => no need to alter the time, already GMT, RTC on the original
                            // BST      === DAYLIGHTTIME === SUMMER TIME => need to alter the time, RTC on the original
                            DateTimeHelper.SystemTime = ntpTime.Value; // Doesn't matter what mode we're in. NTP date is UTC format.
                            break;
                    }
                }
                else
                {
                    success = false;
                }
            }
            catch (Exception)
            {
                // Any failure, including one from the NTP request, leaves the clock untouched and
                // reports false.
                success = false;
            }

            return success;
        }

        /// <summary>
        /// The date must be in UTC for this to work correctly.
        /// </summary>
        /// <param name="utcTimeOrKindUnspecified"></param>
        public static void SetSystemTime(DateTime utcTimeOrKindUnspecified)
        {
            TextLogger.Log("SetSystemTime() called.");

            // The check uses the time before the configured offset is added. Earlier years are
            // logged and ignored, and ValidSystemTime keeps its previous value.
            if (utcTimeOrKindUnspecified.Year < 2011)
            {
                TextLogger.Log("Invalid date '{0}'. Year is before 2011.", utcTimeOrKindUnspecified.Date);
                return;
            }

            DateTime utcTime = ApplyUTCTimeOffset(utcTimeOrKindUnspecified);
            TextLogger.Log("Setting system time to {0}.", utcTime);
            DateTimeHelper.SystemTime = utcTime;
            // This is set only after the clock has actually been written.
            ValidSystemTime = true;

            // The saved value lets LoadSystemTime restore a plausible clock later.
            SaveSystemTime();
        }

        /// <summary>
        /// The date must be in local time.
        /// </summary>
        public static void SetLocalTime(DateTime localTime)
        {
            TextLogger.Log("SetLocalTime() called.");

            if (localTime.Year < 2011)
            {
                TextLogger.Log("Invalid date '{0}'. Year is before 2011.", localTime.Date);
                return;
            }

            DateTimeHelper.LocalTime = localTime;
            ValidSystemTime = true;
        }

        public static DateTime ApplyUTCTimeOffset(DateTime utcTime)
        {
            // A missing or non-numeric setting means no offset. Negative values move the time
            // back. For example, 30 turns 12:00 into 12:30, and -90 turns 12:00 into 10:30.
            int? utcTimeOffsetMinutes = ParseHelper.TryParseInt32(FileSettings.Get("UtcTimeOffsetMinutes"));
            DateTime adjustedDateTime = utcTime;
            if (utcTimeOffsetMinutes.HasValue)
            {
                TextLogger.Log("Applying time offset of {0} minutes.", utcTimeOffsetMinutes.Value);
                adjustedDateTime = utcTime.AddMinutes(utcTimeOffsetMinutes.Value);
            }

            return adjustedDateTime;
        }

        /// <summary>
        /// Loads the system time from the application settings.
        /// </summary>
        public static void LoadSystemTime()
        {
            TextLogger.Log("LoadSystemTime() called.");

            string systemTimeString = DatabaseSettingsHelper.Get("SystemTime");
            DateTime? systemTime = ParseHelper.ParseDateTime(systemTimeString);

            // An unparseable or missing stored value leaves the clock unchanged. Loading never
            // sets ValidSystemTime.
            if (systemTime.HasValue)
            {
                TextLogger.Log("Setting system time to {0}.", systemTime.Value);
                DateTimeHelper.SystemTime = systemTime.Value;
            }
        }

        public static void SaveSystemTime()
        {
            TextLogger.Log("SaveSystemTime() called.");

            // The system (UTC) time is stored, in the database's date format, so that
            // LoadSystemTime reads it back with ParseDateTime as the system time.
            string systemTimeString = SQLiteDatabaseHelper.FormatDateTime(DateTimeHelper.SystemTime).ToString();
            DatabaseSettingsHelper.Set("SystemTime", systemTimeString);
        }

        public static void SetGMTDaylightSavingTime()
        {
            SetTimeZoneUsingStandardName("GMT Standard Time");
        }

        public static void SetGMTTimezoneWindowsMobile()
        {
            SetTimeZoneUsingDisplayName("GMT London,Dublin");
        }

        public static void SetTimeZoneUsingStandardName(string standardName)
        {
            TimeZoneInformation tzInfo = new TimeZoneInformation();
            DateTimeHelper.GetTimeZoneInformation(ref tzInfo);

            // This is a substring match, so any current zone whose standard name contains the text
            // counts as correct, and then nothing is changed.
            bool isCorrectTimeZone = TimeZone.CurrentTimeZone.StandardName.Contains(standardName);
            if (isCorrectTimeZone == false)
            {
                // Get the required time zone offsets for this year.
                TimeZoneCollection timeZoneCollection = new TimeZoneCollection();
                timeZoneCollection.Initialize();

                foreach (TimeZoneInformation tzICollection in timeZoneCollection)
                {
                    if (tzICollection.StandardName.Contains(standardName))
                    {
                        // StandardDate takes the end of this year's UK daylight saving and
                        // DaylightDate takes its start, so the zone switches on this year's dates
                        // rather than the collection's stored rules.
                        TimeZoneOffset offset = TimeZoneHelper.GetUKDaylightSavingsOffsetForYear(DateTime.Now.ToUniversalTime());
                        tzICollection.StandardDate = new OpenNETCF.Win32.SystemTime(offset.EndDate);
                        tzICollection.DaylightDate = new OpenNETCF.Win32.SystemTime(offset.StartDate);

                        DateTimeHelper.SetTimeZoneInformation(tzICollection);
                        // Only the first zone whose standard name contains the text is applied.
                        break;
                    }
                }
            }
        }

        public static void SetTimeZoneUsingDisplayName(string displayName)
        {
            // Get the required time zone offsets for this year.
            TimeZoneCollection timeZoneCollection = new TimeZoneCollection();
            timeZoneCollection.Initialize();

            foreach (TimeZoneInformation tzICollection in timeZoneCollection)
            {
                // This is a substring match on the display name. If no zone matches, the time zone
                // is left as it was.
                if (tzICollection.DisplayName.Contains(displayName))
                {
                    // StandardDate takes the end of this year's UK daylight saving and
                    // DaylightDate takes its start, so the zone switches on this year's dates
                    // rather than the collection's stored rules.
                    TimeZoneOffset offset = TimeZoneHelper.GetUKDaylightSavingsOffsetForYear(DateTime.Now.ToUniversalTime());
                    tzICollection.StandardDate = new OpenNETCF.Win32.SystemTime(offset.EndDate);
                    tzICollection.DaylightDate = new OpenNETCF.Win32.SystemTime(offset.StartDate);

                    DateTimeHelper.SetTimeZoneInformation(tzICollection);
                    // Only the first zone whose display name contains the text is applied.
                    break;
                }
            }
        }
    }
}
