// Stands in for DNTCaptcha.Core.IDNTCaptchaValidatorService and its default implementation: checks
// the posted captcha input against the challenge in the hidden field and the cookie token; a
// challenge is used once (its cookie is removed when checked).
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Options;

namespace DNTCaptcha.Core;

public interface IDNTCaptchaValidatorService
{
    bool HasRequestValidCaptchaEntry();
}

internal sealed class DNTCaptchaValidatorService(
    IHttpContextAccessor httpContextAccessor,
    CaptchaProtector captchaProtector,
    IOptions<DNTCaptchaOptions> options) : IDNTCaptchaValidatorService
{
    public bool HasRequestValidCaptchaEntry()
    {
        HttpContext context = httpContextAccessor.HttpContext;
        if (context == null || !context.Request.HasFormContentType)
            return false;

        DNTCaptchaComponent names = options.Value.CaptchaComponent;
        IFormCollection form = context.Request.Form;
        string input = form[names.CaptchaInputName].ToString().Trim();
        string hidden = form[names.CaptchaHiddenInputName].ToString();
        string cookieName = CaptchaCookie.Name(names);
        string cookieToken = context.Request.Cookies[cookieName];
        context.Response.Cookies.Delete(cookieName);

        if (string.IsNullOrEmpty(input) || string.IsNullOrEmpty(cookieToken))
            return false;
        if (!captchaProtector.TryRead(hidden, out string code, out string token))
            return false;

        return FixedTimeEquals(token, cookieToken) && FixedTimeEquals(code, input);
    }

    private static bool FixedTimeEquals(string a, string b) =>
        CryptographicOperations.FixedTimeEquals(Encoding.UTF8.GetBytes(a), Encoding.UTF8.GetBytes(b));
}

internal static class CaptchaCookie
{
    public static string Name(DNTCaptchaComponent names) => "." + names.CaptchaHiddenTokenName;
}
