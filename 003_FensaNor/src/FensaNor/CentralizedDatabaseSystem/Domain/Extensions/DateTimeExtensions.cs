namespace FensaNor.CentralizedDatabaseSystem.Domain.Extensions
{
    /// <summary>
    /// Provides extension methods for <see cref="DateTime"/> and <see cref="DateTimeOffset"/> conversions and formatting.
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Converts a nullable <see cref="DateTimeOffset"/> to a nullable <see cref="DateTime"/> in the local time zone.
        /// </summary>
        /// <param name="dateTimeOffset">The <see cref="DateTimeOffset"/> to convert. Can be <see langword="null"/>.</param>
        /// <returns>
        /// A <see cref="DateTime"/> in the local time zone if <paramref name="dateTimeOffset"/> has a value; otherwise, <see langword="null"/>.
        /// </returns>
        public static DateTime? ToLocalDateTime(this DateTimeOffset? dateTimeOffset)
        {
            if (dateTimeOffset.HasValue)
            {
                // LocalDateTime converts the instant to the machine's time zone, so the same
                // offset value gives different clock times on servers in different zones.
                return dateTimeOffset.Value.LocalDateTime;
            }
            return null;
        }

        /// <summary>
        /// Converts a non-nullable <see cref="DateTimeOffset"/> to a <see cref="DateTime"/> in the local time zone.
        /// </summary>
        /// <param name="dateTimeOffset">The <see cref="DateTimeOffset"/> to convert.</param>
        /// <returns>
        /// A <see cref="DateTime"/> in the local time zone for the given <paramref name="dateTimeOffset"/>.
        /// </returns>
        public static DateTime ToLocalDateTime(this DateTimeOffset dateTimeOffset)
        {
            // The result's Kind is Local. Converting it back with ToUniversalTime recovers the
            // original instant, except in the ambiguous hour when clocks go back.
            return dateTimeOffset.LocalDateTime;
        }

        /// <summary>
        /// Converts a nullable <see cref="DateTime"/> to a nullable <see cref="DateTimeOffset"/> in UTC.
        /// </summary>
        /// <param name="dateTime">The <see cref="DateTime"/> to convert. Can be <see langword="null"/>.</param>
        /// <returns>
        /// A <see cref="DateTimeOffset"/> in UTC if <paramref name="dateTime"/> has a value; otherwise, <see langword="null"/>.
        /// </returns>
        public static DateTimeOffset? ToUniversalTime(this DateTime? dateTime)
        {
            if (dateTime.HasValue)
            {
                // A DateTime with Kind Unspecified is treated as local time here. A value that
                // really holds UTC is shifted a second time by the local offset, for example 10:00
                // becomes 02:00 at UTC+8.
                return dateTime.Value.ToUniversalTime();
            }
            return null;
        }

        /// <summary>
        /// Converts a nullable <see cref="DateTime"/> to a short date string.
        /// </summary>
        /// <param name="dateTime">The <see cref="DateTime"/> to convert. Can be <see langword="null"/>.</param>
        /// <returns>
        /// A short date string if <paramref name="dateTime"/> has a value; otherwise, <see langword="null"/>.
        /// </returns>
        public static string? ToDateString(this DateTime? dateTime)
        {
            if (dateTime.HasValue)
            {
                // A null input gives null rather than an empty string, so callers that bind the
                // result must handle null.
                return ToDateString(dateTime.Value);
            }
            return null;
        }

        /// <summary>
        /// Converts a non-nullable <see cref="DateTime"/> to a short date string.
        /// </summary>
        /// <param name="dateTime">The <see cref="DateTime"/> to convert.</param>
        /// <returns>
        /// A string representing the date in short date format (e.g., "dd/MM/yyyy").
        /// </returns>
        public static string ToDateString(this DateTime dateTime)
        {
            // The "d" pattern follows the current culture, so the text differs by culture, for
            // example 31/12/2024 or 12/31/2024. Nothing parsed back should depend on it.
            return dateTime.ToString("d");
        }

        /// <summary>
        /// Converts a nullable <see cref="DateTime"/> to a string with the specified format.
        /// </summary>
        /// <param name="dateTime">The <see cref="DateTime"/> to convert. Can be <see langword="null"/>.</param>
        /// <param name="format">The format string to use. If null or whitespace, defaults to "yyyy-MM-dd HH:mm:ss".</param>
        /// <returns>
        /// A formatted string if <paramref name="dateTime"/> has a value; otherwise, <see langword="null"/>.
        /// </returns>
        public static string? ToDateTimeString(this DateTime? dateTime, string format)
        {
            if (dateTime.HasValue)
            {
                // The format check is left to the non-nullable overload so both overloads share
                // one default.
                return ToDateTimeString(dateTime.Value, format);
            }
            return null;
        }

        /// <summary>
        /// Converts a non-nullable <see cref="DateTime"/> to a string with the specified format.
        /// </summary>
        /// <param name="dateTime">The <see cref="DateTime"/> to convert.</param>
        /// <param name="format">The format string to use. If null or whitespace, defaults to "yyyy-MM-dd HH:mm:ss".</param>
        /// <returns>
        /// A formatted string representing the date and time.
        /// </returns>
        public static string ToDateTimeString(this DateTime dateTime, string format)
        {
            // Null, empty or whitespace-only formats all fall back to the fixed pattern. With it,
            // 5 March 2024 at 14:07:09 gives "2024-03-05 14:07:09" with a 24-hour clock. A custom
            // format is passed through unchecked, and an invalid one throws FormatException.
            return dateTime.ToString(string.IsNullOrWhiteSpace(format) ? "yyyy-MM-dd HH:mm:ss" : format);
        }

        /// <summary>
        /// Converts a nullable <see cref="DateTimeOffset"/> to a short date string.
        /// </summary>
        /// <param name="dateTime">The <see cref="DateTimeOffset"/> to convert. Can be <see langword="null"/>.</param>
        /// <returns>
        /// A short date string if <paramref name="dateTime"/> has a value; otherwise, <see langword="null"/>.
        /// </returns>
        public static string? ToDateString(this DateTimeOffset? dateTime)
        {
            if (dateTime.HasValue)
            {
                // The null check comes first because the non-nullable overload cannot take null.
                return ToDateString(dateTime.Value);
            }
            return null;
        }

        /// <summary>
        /// Converts a non-nullable <see cref="DateTimeOffset"/> to a short date string.
        /// </summary>
        /// <param name="dateTime">The <see cref="DateTimeOffset"/> to convert.</param>
        /// <returns>
        /// A string representing the date in short date format (e.g., "dd/MM/yyyy").
        /// </returns>
        public static string ToDateString(this DateTimeOffset dateTime)
        {
            // The offset's own clock time is formatted as is, not converted to local time, so the
            // date shown is the date at the stored offset.
            return dateTime.ToString("d");
        }
    }
}
