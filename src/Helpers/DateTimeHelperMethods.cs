/*
 * Parses a date string and converts it to local time; unspecified times count as UTC.
 */
using System;

namespace DorleFen.BirokratSyncAgent.Helpers
{
    public static class DateTimeHelperMethods
    {
        public static DateTime FromUtcDateTime(this string value)
        {
            return Convert.ToDateTime(value).ToLocalTime();
        }
    }
}
