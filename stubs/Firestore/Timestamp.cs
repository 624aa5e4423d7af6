// Replacement for the Google.Cloud.Firestore package (not served here): part of a small working
// document store on this machine. This file: the Timestamp value (seconds and nanoseconds since
// the Unix epoch, UTC), stored with microsecond precision as the server does.
using System;
using System.Globalization;

namespace Google.Cloud.Firestore
{
    /// <summary>A point in time in UTC, in seconds and nanoseconds since 1970-01-01.</summary>
    public struct Timestamp : IEquatable<Timestamp>, IComparable<Timestamp>, IComparable
    {
        private const long TicksPerSecond = TimeSpan.TicksPerSecond;
        private const long UnixEpochTicks = 621355968000000000L;

        private readonly long _seconds;
        private readonly int _nanoseconds;

        private Timestamp(long seconds, int nanoseconds)
        {
            _seconds = seconds;
            _nanoseconds = nanoseconds;
        }

        /// <summary>Whole seconds since the Unix epoch.</summary>
        public long Seconds => _seconds;

        /// <summary>Nanoseconds within the second.</summary>
        public int Nanoseconds => _nanoseconds;

        /// <summary>The timestamp of a DateTime, whose kind must be Utc.</summary>
        public static Timestamp FromDateTime(DateTime dateTime)
        {
            if (dateTime.Kind != DateTimeKind.Utc)
                throw new ArgumentException("Conversion from DateTime to Timestamp requires the DateTime kind to be Utc", nameof(dateTime));
            long ticks = dateTime.Ticks - UnixEpochTicks;
            long seconds = FloorDiv(ticks, TicksPerSecond);
            int nanos = (int)(ticks - seconds * TicksPerSecond) * 100;
            return new Timestamp(seconds, nanos);
        }

        /// <summary>The timestamp of a DateTimeOffset.</summary>
        public static Timestamp FromDateTimeOffset(DateTimeOffset dateTimeOffset) => FromDateTime(dateTimeOffset.UtcDateTime);

        /// <summary>The current time, at microsecond precision.</summary>
        public static Timestamp GetCurrentTimestamp() => FromDateTime(DateTime.UtcNow).TruncateToMicroseconds();

        /// <summary>The UTC DateTime of this timestamp (to the tick).</summary>
        public DateTime ToDateTime() => new DateTime(UnixEpochTicks + _seconds * TicksPerSecond + _nanoseconds / 100, DateTimeKind.Utc);

        /// <summary>The DateTimeOffset (offset zero) of this timestamp.</summary>
        public DateTimeOffset ToDateTimeOffset() => new DateTimeOffset(ToDateTime(), TimeSpan.Zero);

        internal Timestamp TruncateToMicroseconds() => new Timestamp(_seconds, _nanoseconds / 1000 * 1000);

        private static long FloorDiv(long a, long b) => a >= 0 ? a / b : -((-a + b - 1) / b);

        public int CompareTo(Timestamp other) => _seconds != other._seconds ? _seconds.CompareTo(other._seconds) : _nanoseconds.CompareTo(other._nanoseconds);

        public int CompareTo(object obj)
        {
            if (obj == null) return 1;
            if (obj is Timestamp other) return CompareTo(other);
            throw new ArgumentException("Object must be a Timestamp", nameof(obj));
        }

        public bool Equals(Timestamp other) => _seconds == other._seconds && _nanoseconds == other._nanoseconds;

        public override bool Equals(object obj) => obj is Timestamp other && Equals(other);

        public override int GetHashCode() => _seconds.GetHashCode() * 31 + _nanoseconds;

        public static bool operator ==(Timestamp a, Timestamp b) => a.Equals(b);
        public static bool operator !=(Timestamp a, Timestamp b) => !a.Equals(b);
        public static bool operator <(Timestamp a, Timestamp b) => a.CompareTo(b) < 0;
        public static bool operator >(Timestamp a, Timestamp b) => a.CompareTo(b) > 0;
        public static bool operator <=(Timestamp a, Timestamp b) => a.CompareTo(b) <= 0;
        public static bool operator >=(Timestamp a, Timestamp b) => a.CompareTo(b) >= 0;

        /// <summary>The time in ISO 8601 form, e.g. "2024-01-31T18:30:00.123456Z".</summary>
        public override string ToString()
        {
            string text = ToDateTime().ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
            if (_nanoseconds != 0)
                text += "." + _nanoseconds.ToString("D9", CultureInfo.InvariantCulture).TrimEnd('0');
            return text + "Z";
        }
    }
}
