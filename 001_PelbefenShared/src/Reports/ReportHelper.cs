/*
 * Extension methods that turn durations into report units. One family reads its input as minutes
 * and another as seconds. ConvertWorkTime either formats minutes through a text mask or converts
 * and rounds them. Rounding uses Math.Round's default round-half-to-even mode.
 */
namespace Pelbefen.Shared.Reports;

using System;

public static class ReportHelper
{
    public static double RoundConvertWorkTimeBasedOnUnitType(this double workTimeMinutes, EReportUnitType unitType, int digits = 2)
    {
        return Math.Round(workTimeMinutes.ConvertWorkTimeBasedOnUnitType(unitType), digits);
    }

    /// <summary>
    /// Any unit type not listed, CustomMask included, returns the minutes unchanged; 2880 minutes
    /// as Days gives 2.
    /// </summary>
    public static double ConvertWorkTimeBasedOnUnitType(this double workTimeMinutes, EReportUnitType unitType)
    {
        switch (unitType)
        {
            case EReportUnitType.Seconds: return workTimeMinutes * 60;
            case EReportUnitType.Minutes: return workTimeMinutes;
            case EReportUnitType.Hours: return workTimeMinutes / 60;
            case EReportUnitType.Days: return workTimeMinutes / 60 / 24;
            default:
                return workTimeMinutes;
        }
    }

    /// <summary>
    /// The value goes through ConvertSeconds, so it is read as seconds; Minutes forces zero digits,
    /// so 150 seconds gives 2.5, which rounds to even as 2.
    /// </summary>
    public static double RoundConvertSeconds(this double workTimeMinutes, EReportUnitType unitType, int digits = 2)
    {
        if (unitType == EReportUnitType.Minutes)
        {
            digits = 0;
        }

        return Math.Round(workTimeMinutes.ConvertSeconds(unitType), digits);
    }

    /// <summary>
    /// The int is widened to double and follows the same path.
    /// </summary>
    public static double RoundConvertSeconds(this int workTimeMinutes, EReportUnitType unitType, int digits = 2)
    {
        if (unitType == EReportUnitType.Minutes)
        {
            digits = 0;
        }

        return Math.Round(ConvertSeconds(workTimeMinutes, unitType), digits);
    }

    public static double ConvertSeconds(this double seconds, EReportUnitType unitType)
    {
        switch (unitType)
        {
            case EReportUnitType.Seconds: return seconds;
            case EReportUnitType.Minutes: return seconds / 60;
            case EReportUnitType.Hours: return seconds / 60 / 60;
            case EReportUnitType.Days: return seconds / 60 / 60 / 24;
            default:
                return seconds;
        }
    }

    public static object ConvertWorkTime(this double workTimeMinutes, EReportUnitType unitType, string mask, int digits = 2)
    {
        // Only CustomMask with a non-empty mask returns a string; an empty or null mask and every
        // other unit type return a boxed double.
        if (unitType == EReportUnitType.CustomMask)
        {
            if (string.IsNullOrEmpty(mask))
            {
                return workTimeMinutes;
            }

            // Minutes become whole seconds first: 1530.5 minutes gives 91830 seconds.
            var totalSeconds =  (long)Math.Round(workTimeMinutes * 60);
            var hasDays = mask.Contains("%d%") || mask.Contains("%dd%");
            var days = totalSeconds / 86400;
            // Hours wrap at 24 only when the mask shows days: 91830 seconds gives 1 day, 1 hour,
            // 30 minutes and 30 seconds, but 25 hours when there is no days token.
            var hours = hasDays ? (totalSeconds % 86400) / 3600 : totalSeconds / 3600;
            var minutes = (totalSeconds % 3600) / 60;
            var seconds = totalSeconds % 60;

            return mask
                .Replace("%dd%", $"{days:D2}")
                .Replace("%d%", $"{days}")
                .Replace("%HH%", $"{hours:D2}")
                .Replace("%H%", $"{hours}")
                .Replace("%mm%", $"{minutes:D2}")
                .Replace("%m%", $"{minutes}")
                .Replace("%ss%", $"{seconds:D2}")
                .Replace("%s%", $"{seconds}");
        }
        
        return workTimeMinutes.RoundConvertWorkTimeBasedOnUnitType(unitType, digits);
    }
}
