/*
 * Converts between DateTime values and Unix timestamps measured from midnight UTC on 1 January
 * 1970.
 */
using System;

namespace LanvaTia.App.Core.ManifestUtil
{
    public class DateTimeEx
    {
        public static long ToUTCUnixTimestamp()
        {
            return DateTimeEx.ToUTCUnixTimestamp(DateTime.UtcNow);
        }

        public static long ToUTCUnixTimestamp(DateTime dateTime)
        {
            // Subtract ignores DateTimeKind, so a local-time value is treated as if it were UTC.
            // The cast truncates toward zero: 00:00:01.9 on that date gives 1.
            return (long)dateTime.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        public static DateTime FromUTCUnixTimestamp(long unixTimestamp)
        {
            // The result has Kind Utc.
            return new DateTime(1970,1,1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTimestamp);
        }

        public static DateTime FromUTCUnixTimestampMillis(long unixTimestampMillis)
        {
            // Dividing by 1000.0 keeps the fraction, so 1500 becomes 1.5 seconds after the epoch.
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTimestampMillis / 1000.0d);
        }
    }
}
