namespace Pelbefen.Utilities.Extensions;

public static class QuarterExtensions
{
    /// <summary>
    /// The quarter of the year the date falls in, 1 to 4.
    /// </summary>
    public static int GetCurrentQuarterNumber(this DateTime date)
    {
        return (date.Month - 1) / 3 + 1;
    }
}
