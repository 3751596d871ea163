namespace Pelbefen.Web.Console.Helpers;

/// <summary>
/// Conversions the console's maps and services share.
/// </summary>
public static class ConversionExtensions
{
    /// <summary>
    /// The Guid the text holds, or null for null, empty or non-Guid text.
    /// </summary>
    public static Guid? ToGuidOrNull(this string? text) => Guid.TryParse(text, out var id) ? id : null;

    /// <summary>
    /// The stream's remaining content as Base64 text.
    /// </summary>
    public static string ConvertToBase64(this Stream stream)
    {
        using var memory = new MemoryStream();
        stream.CopyTo(memory);
        return Convert.ToBase64String(memory.ToArray());
    }
}
