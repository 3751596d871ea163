/*
 * Formats DateTime and nullable DateTime values as fixed year-month-day and 24-hour text, using
 * the invariant culture so that the output does not change with the thread's culture. The nullable
 * overloads delegate to the non-nullable ones and return the fallback, empty by default, when
 * there is no value.
 */
using System;
using System.Globalization;


namespace Pelbefen.Utilities.Extensions
{
    public static class DateTimeDisplayExtensions
    {
        /// <summary>
        /// The seconds pattern has no fraction part, so fractions of a second are dropped rather
        /// than rounded.
        /// </summary>
        public const string DateTimeWithSecondsFormat = "yyyy-MM-dd HH:mm:ss";
        public const string DateTimeStandardFormat = "yyyy-MM-dd HH:mm";
        public const string DateOnlyFormat = "yyyy-MM-dd";
        /// <summary>
        /// HH is the 24-hour clock, so 14:05 stays 14:05 rather than becoming 02:05.
        /// </summary>
        public const string TimeOnlyFormat = "HH:mm";

        public static string ToDisplayDateTime(this DateTime value)
            => value.ToString(DateTimeStandardFormat, CultureInfo.InvariantCulture);

        public static string ToDisplayDateTimeWithSeconds(this DateTime value)
            => value.ToString(DateTimeWithSecondsFormat, CultureInfo.InvariantCulture);

        public static string ToDisplayDate(this DateTime value)
            => value.ToString(DateOnlyFormat, CultureInfo.InvariantCulture);

        public static string ToDisplayTime(this DateTime value)
            => value.ToString(TimeOnlyFormat, CultureInfo.InvariantCulture);

        /// <summary>
        /// A null value with fallback "-" returns "-"; with the default fallback it returns an
        /// empty string.
        /// </summary>
        public static string ToDisplayDateTime(this DateTime? value, string fallback = "")
            => value.HasValue ? value.Value.ToDisplayDateTime() : fallback;

        public static string ToDisplayDateTimeWithSeconds(this DateTime? value, string fallback = "")
            => value.HasValue ? value.Value.ToDisplayDateTimeWithSeconds() : fallback;

        public static string ToDisplayDate(this DateTime? value, string fallback = "")
            => value.HasValue ? value.Value.ToDisplayDate() : fallback;

        public static string ToDisplayTime(this DateTime? value, string fallback = "")
            => value.HasValue ? value.Value.ToDisplayTime() : fallback;
    }
}
