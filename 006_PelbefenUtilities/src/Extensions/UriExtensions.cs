namespace Pelbefen.Utilities.Extensions;

public static class UriExtensions
{
    /// <summary>
    /// The scheme, host and (non-default) port of an absolute URL, e.g. "https://host:8443" for
    /// "https://host:8443/app/page?x=1". False for a relative or malformed URL.
    /// </summary>
    public static bool TryGetOrigin(this string url, out string origin)
    {
        origin = null;
        if (string.IsNullOrWhiteSpace(url) || !Uri.TryCreate(url, UriKind.Absolute, out var uri)
            || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
        {
            return false;
        }

        origin = uri.GetLeftPart(UriPartial.Authority);
        return true;
    }
}
