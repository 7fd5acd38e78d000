using System;

namespace Oxbow.Tools
{
    public static class HiResDateTime
    {
        /// <summary>
        /// The local time to the millisecond, for log timings.
        /// </summary>
        public static DateTime Now
        {
            get { return DateTime.Now; }
        }
    }
}
