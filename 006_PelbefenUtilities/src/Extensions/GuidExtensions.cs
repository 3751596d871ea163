namespace Pelbefen.Utilities.Extensions;

/// <summary>
/// Checks on texts that carry identifiers.
/// </summary>
public static class GuidExtensions
{
    public static bool IsGuid(this string? text) => Guid.TryParse(text, out _);
}
