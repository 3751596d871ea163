namespace Pelbefen.Utilities.Extensions;

/// <summary>
/// Month and quarter boundaries of a date (billing periods, quarterly reports).
/// </summary>
public static class CalendarPeriodExtensions
{
    /// <summary>
    /// The quarter of the year the date falls in, 1 to 4.
    /// </summary>
    public static int GetCurrentQuarterNumber(this DateTime date)
    {
        return (date.Month - 1) / 3 + 1;
    }

    /// <summary>
    /// The first day of the given quarter (1 to 4) of the date's year.
    /// </summary>
    public static DateTime GetFirstDayDateOfQuarter(this DateTime date, int quarter)
    {
        return new DateTime(date.Year, (quarter - 1) * 3 + 1, 1);
    }

    /// <summary>
    /// The last day of the given quarter (1 to 4) of the date's year.
    /// </summary>
    public static DateTime GetLastDayDateOfQuarter(this DateTime date, int quarter)
    {
        return date.GetFirstDayDateOfQuarter(quarter).AddMonths(3).AddDays(-1);
    }

    public static DateTime GetLastDayDateOfCurrentMonth(this DateTime date)
    {
        return new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
    }

    public static DateTime GetFirstDayDateOfCurrentMonth(this DateTime date)
    {
        return new DateTime(date.Year, date.Month, 1);
    }

    public static DateTime GetFirstDayDateOfPreviousMonth(this DateTime date)
    {
        return date.GetFirstDayDateOfCurrentMonth().AddMonths(-1);
    }

    public static DateTime GetLastDayDateOfPreviousMonth(this DateTime date)
    {
        return date.GetFirstDayDateOfCurrentMonth().AddDays(-1);
    }

    public static DateTime GetFirstDayDateOfCurrentQuarter(this DateTime date)
    {
        return date.GetFirstDayDateOfQuarter(date.GetCurrentQuarterNumber());
    }

    public static DateTime GetLastDayDateOfCurrentQuarter(this DateTime date)
    {
        return date.GetLastDayDateOfQuarter(date.GetCurrentQuarterNumber());
    }

    public static DateTime GetFirstDayDateOfPreviousQuarter(this DateTime date)
    {
        return date.GetFirstDayDateOfCurrentQuarter().AddMonths(-3);
    }

    public static DateTime GetLastDayDateOfPreviousQuarter(this DateTime date)
    {
        return date.GetFirstDayDateOfCurrentQuarter().AddDays(-1);
    }
}
