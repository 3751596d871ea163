/*
 * Extension methods on HttpContext for two request checks: whether the caller connects from the
 * same machine, and which of seven LanguageCode values the request asks for, with English (EN_US)
 * as the fallback whenever nothing matches.
 */
using System.Net;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Localization;
using Pelbefen.Shared;

namespace Pelbefen.Web.API.Helpers
{
    public static class HttpContextExtensions
    {
        public static bool IsLocalRequest(this HttpContext context)
        {
            return context.Connection.RemoteIpAddress.Equals(context.Connection.LocalIpAddress) ||
                   IPAddress.IsLoopback(context.Connection.RemoteIpAddress);
        }
        public static LanguageCode GetRequestLanguage(this HttpContext context)
        {
            // Looks for a request header whose name is the default culture cookie name; when that
            // header is present, Accept-Language is never consulted, even if no code matches.
            if (context.Request.Headers.TryGetValue(CookieRequestCultureProvider.DefaultCookieName, out var cultureHeaderValues))
            {
                // Checks run in a fixed order and the first substring hit wins, so a value
                // containing both "pl" and "en" gives PL_PL; these checks are case-sensitive.
                if (cultureHeaderValues.Any(x => x.Contains("pl"))) return LanguageCode.PL_PL;
                if (cultureHeaderValues.Any(x => x.Contains("en"))) return LanguageCode.EN_US;
                if (cultureHeaderValues.Any(x => x.Contains("es"))) return LanguageCode.ES_ES;
                if (cultureHeaderValues.Any(x => x.Contains("de"))) return LanguageCode.DE_DE;
                if (cultureHeaderValues.Any(x => x.Contains("fr"))) return LanguageCode.FR_FR;
                if (cultureHeaderValues.Any(x => x.Contains("vi"))) return LanguageCode.VI_VN;
                if (cultureHeaderValues.Any(x => x.Contains("nl"))) return LanguageCode.NL_NL;
                return LanguageCode.EN_US;
            }
            else
            {
                // Only the first Accept-Language value is read, lowercased; with "de-DE,en;q=0.9"
                // the "en" check comes before "de", so EN_US is returned.
                var accept = context.Request.Headers?.AcceptLanguage.FirstOrDefault()?.ToLower();
                if (accept != null)
                {
                    if (accept.Contains("pl")) return LanguageCode.PL_PL;
                    if (accept.Contains("en")) return LanguageCode.EN_US;
                    if (accept.Contains("es")) return LanguageCode.ES_ES;
                    if (accept.Contains("de")) return LanguageCode.DE_DE;
                    if (accept.Contains("fr")) return LanguageCode.FR_FR;
                    if (accept.Contains("vi")) return LanguageCode.VI_VN;
                    if (accept.Contains("nl")) return LanguageCode.NL_NL;
                    return LanguageCode.EN_US;
                }
                else
                {
                    return LanguageCode.EN_US;
                }
            }
        }
    }
}
