/*
 * Extension methods on HttpRequest that detect AJAX calls from the X-Requested-With header, and
 * decide dark mode from a cookie combined with the active theme name.
 */
using System.Runtime.CompilerServices;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Pelbefen.Web.Console.Helpers;


public static class HttpRequestExtensions
{
    const string RequestedWithHeader = "X-Requested-With";
    const string XmlHttpRequest = "XMLHttpRequest";


    public static bool IsAjaxRequest(this HttpRequest request)
    {
        if (request == null)
            throw new ArgumentNullException(nameof(request));

        return request.Headers != null && request.Headers[RequestedWithHeader] == XmlHttpRequest;
    }

    public static bool IsDarkModeRequested(this HttpRequest request)
    {
        // Matches only when the DarkMode cookie holds exactly "True", which is what bool.ToString
        // gives. The value "true" or a missing cookie yields false.
        return request.Cookies["DarkMode"] == true.ToString();
    }

    public static bool IsDarkModeEnabled(this HttpRequest request, ViewContext viewContext)
    {
        // ViewBag.Theme takes precedence over the user's theme claim, and "PelbefenDefaultTheme"
        // is used when neither is set.
        string themeName = viewContext.ViewBag.Theme ?? (request.HttpContext.User.GetThemeName() ?? "PelbefenDefaultTheme");

        // Needs both the cookie and one of the two default themes. Any other theme name returns
        // false even when the cookie is set.
        return request.IsDarkModeRequested() && (themeName == "PelbefenDefaultTheme" || themeName == "PelbefenDefaultThemeDark");
    }
}
