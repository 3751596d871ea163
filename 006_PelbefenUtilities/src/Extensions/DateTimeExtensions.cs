using System;

namespace Pelbefen.Utilities.Extensions
{
    /// <summary>
    /// Calendar helpers for relative date filters. Values built from DateTime.Now keep the current
    /// time of day.
    /// </summary>
    public static class DateTimeExtensions
    {
        public static int CurrentDay() => DateTime.Now.Day;

        /// <summary>
        /// The number of days in the previous month, e.g. 31 when run in February.
        /// </summary>
        public static int PreviousMonth()
        {
            var previous = DateTime.Now.AddMonths(-1);
            return DateTime.DaysInMonth(previous.Year, previous.Month);
        }

        /// <summary>
        /// The last day of the previous month.
        /// </summary>
        public static DateTime PreviousMonthSetEndDateOfMonth() => DateTime.Now.AddDays(-DateTime.Now.Day);

        /// <summary>
        /// 0 on Monday up to 6 on Sunday.
        /// </summary>
        public static int DaysSinceMonday() => ((int)DateTime.Now.DayOfWeek + 6) % 7;

        /// <summary>
        /// The Sunday that ends the previous week.
        /// </summary>
        public static DateTime GetLastWeek() => DateTime.Now.AddDays(-DaysSinceMonday() - 1);

        /// <summary>
        /// The day number within the current quarter, 1 on its first day.
        /// </summary>
        public static int GetDaysInCurrentQuarter() => (DateTime.Today - CurrentQuarterStart()).Days + 1;

        /// <summary>
        /// The last day of the previous quarter.
        /// </summary>
        public static DateTime PreviousQuarterEndDate() => DateTime.Now.AddDays(-GetDaysInCurrentQuarter());

        /// <summary>
        /// The number of days in the previous quarter.
        /// </summary>
        public static int PreviousQuarterDays()
        {
            var currentStart = CurrentQuarterStart();
            return (currentStart - currentStart.AddMonths(-3)).Days;
        }

        public static int NumberOfDayInCurrentYear() => DateTime.Now.DayOfYear;

        /// <summary>
        /// 1 January of the previous year.
        /// </summary>
        public static DateTime LastYearStartDate() => new DateTime(DateTime.Now.Year - 1, 1, 1);

        public static int DaysInLastYear() => DateTime.IsLeapYear(DateTime.Now.Year - 1) ? 366 : 365;

        public static DateTime GetFirstDayDateOfCurrentMonth(DateTime date) => new DateTime(date.Year, date.Month, 1);

        public static DateTime GetLastDayDateOfCurrentMonth(DateTime date) =>
            new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));

        private static DateTime CurrentQuarterStart()
        {
            var today = DateTime.Today;
            return new DateTime(today.Year, (today.Month - 1) / 3 * 3 + 1, 1);
        }
    }
}
