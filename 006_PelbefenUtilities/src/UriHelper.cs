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

    /// <summary>
    /// True when the text is an absolute http or https address (e.g. a configured server URL a link is built on).
    /// </summary>
    public static bool IsValidUrl(this string? value)
        => TryCreate(value) is { } uri && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);

    /// <summary>
    /// True when the text is an absolute http or https address; <paramref name="uri"/> is that address, or null.
    /// </summary>
    public static bool ValidHttpUrl(this string? value, out Uri? uri)
    {
        uri = TryCreate(value);
        if (uri is not null && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            return true;

        uri = null;
        return false;
    }
}
