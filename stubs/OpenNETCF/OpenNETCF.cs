// Stand-in for the OpenNETCF Smart Device Framework: the Windows CE calls the project makes
// (OS version, device identity, power, clock and time zone, RAS phonebook), answered from this
// machine. The device clock and time zone are held in memory as an offset from the machine's
// clock; the machine's own clock is never set. The RAS phonebook is the file RasBook.txt beside
// this assembly, which the Calib and Windows CE stand-ins write.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace OpenNETCF
{
    public static class Environment2
    {
        public static OperatingSystem OSVersion
        {
            get { return Environment.OSVersion; }
        }
    }
}

namespace OpenNETCF.Win32
{
    public class SystemTime
    {
        public DateTime Value;

        public SystemTime(DateTime dateTime)
        {
            Value = dateTime;
        }
    }
}

namespace OpenNETCF.WindowsCE
{
    public static class DeviceManagement
    {
        /// <summary>
        /// The machine's OS platform name, e.g. "Unix", which no device model answers to.
        /// </summary>
        public static string PlatformName
        {
            get { return Environment.OSVersion.Platform.ToString(); }
        }

        public static string GetDeviceID()
        {
            return Environment.MachineName;
        }

        public static Guid GetDeviceGuid()
        {
            using (MD5 md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName)));
            }
        }
    }

    public static class PowerManagement
    {
        /// <summary>
        /// The machine is not put to sleep; the call returns as a device does on waking.
        /// </summary>
        public static void Suspend()
        {
        }

        /// <summary>
        /// A reset restarts the device, ending every program on it: here it ends this process.
        /// </summary>
        public static void SoftReset()
        {
            Environment.Exit(0);
        }

        public static void HardReset()
        {
            Environment.Exit(0);
        }
    }

    public enum TimeZoneState
    {
        Unknown,
        Standard,
        Daylight
    }

    public class TimeZoneInformation
    {
        public string StandardName { get; set; }
        public string DisplayName { get; set; }
        public OpenNETCF.Win32.SystemTime StandardDate { get; set; }
        public OpenNETCF.Win32.SystemTime DaylightDate { get; set; }
        internal TimeZoneInfo Zone = TimeZoneInfo.Local;

        public TimeZoneInformation()
        {
            StandardName = Zone.StandardName;
            DisplayName = Zone.DisplayName;
        }

        internal TimeZoneInformation(TimeZoneInfo zone)
        {
            Zone = zone;
            StandardName = zone.StandardName;
            DisplayName = zone.DisplayName;
        }

        internal bool HasDaylight
        {
            get { return (DaylightDate != null && StandardDate != null) || Zone.SupportsDaylightSavingTime; }
        }

        /// <summary>
        /// Set dates are this zone's daylight period, moved into the year asked about; otherwise
        /// the zone's own rules decide.
        /// </summary>
        internal bool IsDaylight(DateTime utc)
        {
            if (DaylightDate == null || StandardDate == null)
            {
                return Zone.IsDaylightSavingTime(DateTime.SpecifyKind(utc, DateTimeKind.Utc));
            }
            DateTime start = DaylightDate.Value.AddYears(utc.Year - DaylightDate.Value.Year);
            DateTime end = StandardDate.Value.AddYears(utc.Year - StandardDate.Value.Year);
            return utc > start && utc < end;
        }

        internal DateTime ToLocal(DateTime utc)
        {
            return utc + Zone.BaseUtcOffset + (IsDaylight(utc) ? TimeSpan.FromHours(1) : TimeSpan.Zero);
        }
    }

    public class TimeZoneCollection : List<TimeZoneInformation>
    {
        public void Initialize()
        {
            Clear();
            foreach (TimeZoneInfo zone in TimeZoneInfo.GetSystemTimeZones())
            {
                Add(new TimeZoneInformation(zone));
            }
        }
    }

    public static class DateTimeHelper
    {
        private static TimeSpan clockOffset = TimeSpan.Zero;
        private static TimeZoneInformation timeZone = new TimeZoneInformation();

        /// <summary>
        /// The device clock in UTC.
        /// </summary>
        public static DateTime SystemTime
        {
            get { return DateTime.UtcNow + clockOffset; }
            set { clockOffset = value - DateTime.UtcNow; }
        }

        /// <summary>
        /// The device clock in the device's time zone.
        /// </summary>
        public static DateTime LocalTime
        {
            get { return timeZone.ToLocal(SystemTime); }
            set { SystemTime = value + (SystemTime - LocalTime); }
        }

        public static TimeZoneState GetTimeZoneInformation(ref TimeZoneInformation tzi)
        {
            tzi = timeZone;
            if (!timeZone.HasDaylight)
            {
                return TimeZoneState.Unknown;
            }
            return timeZone.IsDaylight(SystemTime) ? TimeZoneState.Daylight : TimeZoneState.Standard;
        }

        public static void SetTimeZoneInformation(TimeZoneInformation tzi)
        {
            timeZone = tzi;
        }
    }
}

namespace OpenNETCF.Net
{
    /// <summary>
    /// The device's RAS phonebook, one "name<TAB>telephone<TAB>APN" line an entry.
    /// </summary>
    public static class Ras
    {
        public static readonly RasEntryCollection Entries = new RasEntryCollection();
    }

    public class RasEntryCollection
    {
        private readonly string rasBook = Path.Combine(Path.GetDirectoryName(typeof(Ras).Assembly.Location), "RasBook.txt");

        /// <summary>The entry of this name, or null when the phonebook has none.</summary>
        public RasEntry this[string name]
        {
            get
            {
                bool found = File.Exists(rasBook) && File.ReadAllLines(rasBook).Any(line => line.Split('\t')[0] == name);
                return found ? new RasEntry() : null;
            }
        }
    }

    public class RasEntry
    {
        public bool Connected { get; private set; }

        public void Hangup()
        {
            Connected = false;
        }
    }
}
