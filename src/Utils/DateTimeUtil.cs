/*
 * Converts between ticks, milliseconds and seconds. The difference methods subtract the first
 * argument from the second, so a later first argument gives a negative result, and integer
 * division by ticks per millisecond drops any sub-millisecond remainder.
 */
using System;

namespace DorveRix.ZaldaTor.Utils
{
    public class DateTimeUtil
    {
        public static long TicksToMilliseconds(long ticks)
        {
            return ticks / TimeSpan.TicksPerMillisecond;  // One millisecond equals 10000 ticks.
        }

        public static long MillisecondsBetween(DateTime time1, DateTime time2)
        {
            return TicksToMilliseconds(time2.Ticks - time1.Ticks);
        }

        public static long MillisecondsBetweenTicks(long ticks1, long ticks2)
        {
            return TicksToMilliseconds(ticks2 - ticks1);
        }

        public static string MillisecondsToStringWithOneDecimalPlace(long millis)
        {
            // Uses the current culture's decimal separator; 1234 ms gives 1.2 with a dot-separated
            // culture.
            return string.Format("{0:0.0}", millis / 1000.0);
        }

        public static long SecondsStringToMilliseconds(string seconds)
        {
            // Parsing also follows the current culture; "1.5" under a dot-separated culture gives
            // 1500.
            return (long)(double.Parse(seconds) * 1000.0);
        }

        public static long SecondsToMilliseconds(long seconds)
        {
            return (long)(seconds * 1000);
        }
    }
}
