// Stands in for Kendo.Mvc.Extensions.StringExtensions (Telerik UI for ASP.NET Core).
namespace Kendo.Mvc.Extensions;

public static class StringExtensions
{
    /// <summary>
    /// True when the string is neither null nor empty.
    /// </summary>
    public static bool HasValue(this string value)
    {
        return !string.IsNullOrEmpty(value);
    }
}
