namespace Pelbefen.Utilities.Extensions;

public static class UnixTimestampExtensions
{
    /// <summary>
    /// UTC time of a Unix timestamp. Values above 100 000 000 000 are taken as milliseconds (as
    /// JavaScript and Android send them), smaller ones as seconds.
    /// </summary>
    public static DateTime UnixTimestampToDateTime(this double unixTimestamp)
    {
        return Math.Abs(unixTimestamp) > 100_000_000_000d
            ? DateTime.UnixEpoch.AddMilliseconds(unixTimestamp)
            : DateTime.UnixEpoch.AddSeconds(unixTimestamp);
    }
}
