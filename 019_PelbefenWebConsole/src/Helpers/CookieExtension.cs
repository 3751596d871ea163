/*
 * Writes display preferences as response cookies that last one year and are marked HttpOnly and
 * Secure, so scripts cannot read them and browsers send them only over HTTPS. Both language
 * overloads store the culture in ASP.NET Core's request-culture cookie format under the default
 * cookie name, where the cookie culture provider reads it on later requests. The dark-mode flag is
 * stored as the text "True" or "False".
 */
using Pelbefen.Shared;
namespace Pelbefen.Web.Console.Helpers;

public static class CookieExtension
{
	public static void AppendPreferedLanguage(this Microsoft.AspNetCore.Http.IResponseCookies cookies, Pelbefen.Shared.LanguageCode code)
	{
		// MakeCookieValue sets the same culture for formatting and UI text, for example "de-DE"
		// becomes c=de-DE|uic=de-DE.
		cookies.Append(
		Microsoft.AspNetCore.Localization.CookieRequestCultureProvider.DefaultCookieName,
			Microsoft.AspNetCore.Localization.CookieRequestCultureProvider.MakeCookieValue(new Microsoft.AspNetCore.Localization.RequestCulture(code.GetCultureString())),
		new Microsoft.AspNetCore.Http.CookieOptions() { Expires = System.DateTimeOffset.UtcNow.AddYears(1), HttpOnly = true, Secure = true });
	}
	public static void AppendPreferedLanguage(this Microsoft.AspNetCore.Http.IResponseCookies cookies, string culture)
	{
		cookies.Append(
		Microsoft.AspNetCore.Localization.CookieRequestCultureProvider.DefaultCookieName,
			Microsoft.AspNetCore.Localization.CookieRequestCultureProvider.MakeCookieValue(new Microsoft.AspNetCore.Localization.RequestCulture(culture)),
		new Microsoft.AspNetCore.Http.CookieOptions() { Expires = System.DateTimeOffset.UtcNow.AddYears(1), HttpOnly = true, Secure = true });
	}

	public static void AppendDarkMode(this Microsoft.AspNetCore.Http.IResponseCookies cookies, bool enabled)
	{
		cookies.Append(
			"DarkMode",
			enabled.ToString(),
			new Microsoft.AspNetCore.Http.CookieOptions()
			{
				Expires = System.DateTimeOffset.UtcNow.AddYears(1),
				HttpOnly = true,
				Secure = true
			});
	}
}
