namespace Pelbefen.Utilities;

/// <summary>
/// Turns configured address strings into <see cref="Uri"/>s.
/// </summary>
public static class UriHelper
{
    /// <summary>
    /// The absolute URI that <paramref name="value"/> names, or null when it is empty or not an absolute URI.
    /// </summary>
    public static Uri? TryCreate(string? value)
        => !string.IsNullOrWhiteSpace(value) && Uri.TryCreate(value.Trim(), UriKind.Absolute, out var uri) ? uri : null;

    /// <summary>
    /// <paramref name="uri"/> with <paramref name="path"/> added as further segments, e.g.
    /// "https://host/api" + "auth" = "https://host/api/auth".
    /// </summary>
    public static Uri Append(this Uri uri, string path)
        => new Uri(uri.AbsoluteUri.TrimEnd('/') + "/" + path.TrimStart('/'));
}
