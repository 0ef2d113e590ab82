using System;
using System.Globalization;

namespace MicroSeconds
{
    /// <summary>
    /// A punch time with its fraction of a second in microseconds. A time of day "HH:mm:ss", as a
    /// reader gives it, falls on today's date.
    /// </summary>
    public struct DateTimeWithMicroseconds
    {
        private readonly DateTime value;

        public DateTimeWithMicroseconds(string time, int microseconds)
        {
            value = DateTime.ParseExact(time, "HH:mm:ss", CultureInfo.InvariantCulture).AddTicks(microseconds * 10L);
        }

        public DateTimeWithMicroseconds(DateTime time)
        {
            value = time;
        }

        public static bool operator >(DateTimeWithMicroseconds a, DateTimeWithMicroseconds b)
        {
            return a.value > b.value;
        }

        public static bool operator <(DateTimeWithMicroseconds a, DateTimeWithMicroseconds b)
        {
            return a.value < b.value;
        }

        public static DateTimeWithMicroseconds operator +(DateTimeWithMicroseconds a, TimeSpan span)
        {
            return new DateTimeWithMicroseconds(a.value + span);
        }

        public static implicit operator DateTime(DateTimeWithMicroseconds a)
        {
            return a.value;
        }
    }
}
