namespace Pelbefen.Utilities.Extensions;

public static class MinutesRoundingExtensions
{
    /// <summary>
    /// Rounds a number of minutes up to the next multiple of roundTo (billing in started units,
    /// e.g. 20 minutes with roundTo 15 gives 30). A roundTo of zero or less leaves the value as is.
    /// </summary>
    public static int RoundMinutes(this int minutes, int roundTo)
    {
        if (roundTo <= 0 || minutes <= 0)
            return minutes;

        return (minutes + roundTo - 1) / roundTo * roundTo;
    }

    /// <summary>
    /// The same rounding with the unit given as a time span (whole minutes are used).
    /// </summary>
    public static int RoundMinutes(this int minutes, TimeSpan roundTo)
    {
        return minutes.RoundMinutes((int)roundTo.TotalMinutes);
    }
}
