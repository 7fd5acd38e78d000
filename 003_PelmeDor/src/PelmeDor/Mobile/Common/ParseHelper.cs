using System;
using System.Globalization;

namespace PelmeDor.Mobile.Common
{
    /// <summary>
    /// Reads values as the database and the settings file hold them.
    /// </summary>
    public static class ParseHelper
    {
        public static int TryParseInt32(object value, int defaultValue)
        {
            int? parsed = TryParseInt32(Convert.ToString(value, CultureInfo.InvariantCulture));
            return parsed.HasValue ? parsed.Value : defaultValue;
        }

        public static int? TryParseInt32(string value)
        {
            int parsed;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
            {
                return parsed;
            }
            return null;
        }

        /// <summary>
        /// Reads the 'yyyy-MM-dd HH:mm:ss' text that SQLiteDatabaseHelper.FormatDateTime writes;
        /// anything else gives null.
        /// </summary>
        public static DateTime? ParseDateTime(string value)
        {
            DateTime parsed;
            if (DateTime.TryParseExact(value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
            {
                return parsed;
            }
            return null;
        }

        /// <summary>
        /// "1" and "true" are true; 0, empty and NULL columns read as false.
        /// </summary>
        public static bool ParseBool(string value)
        {
            return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
