namespace Pelbefen.DataAccess.Core.Helpers;

public static class StringParseExtensions
{
    /// <summary>
    /// The GUID the text holds, or null when it is null, empty or not a GUID.
    /// </summary>
    public static Guid? Parse(this string? value)
    {
        return Guid.TryParse(value, out var result) ? result : null;
    }
}
