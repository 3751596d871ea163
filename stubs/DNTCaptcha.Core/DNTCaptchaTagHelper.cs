// Stands in for DNTCaptcha.Core.DNTCaptchaTagHelper (<dnt-captcha>): renders the challenge as plain
// HTML (the code in an SVG picture, the protected challenge in a hidden field, the input box) and
// sets the cookie holding the challenge's token.
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.Extensions.Options;

namespace DNTCaptcha.Core;

[HtmlTargetElement("dnt-captcha")]
public class DNTCaptchaTagHelper : TagHelper
{
    private readonly CaptchaProtector captchaProtector;
    private readonly DNTCaptchaOptions options;

    public DNTCaptchaTagHelper(CaptchaProtector captchaProtector, IOptions<DNTCaptchaOptions> options)
    {
        this.captchaProtector = captchaProtector;
        this.options = options.Value;
    }

    public string Placeholder { get; set; } = "";

    public string TextBoxClass { get; set; } = "form-control";

    [HtmlAttributeNotBound]
    [ViewContext]
    public ViewContext ViewContext { get; set; }

    public override void Process(TagHelperContext context, TagHelperOutput output)
    {
        var (code, token, protectedText) = captchaProtector.Create();
        DNTCaptchaComponent names = options.CaptchaComponent;
        ViewContext.HttpContext.Response.Cookies.Append(CaptchaCookie.Name(names), token, new CookieOptions
        {
            HttpOnly = true,
            Secure = ViewContext.HttpContext.Request.IsHttps,
            SameSite = options.CookieSameSiteMode,
            MaxAge = options.Lifetime,
        });

        string svg = $"<svg xmlns='http://www.w3.org/2000/svg' width='{24 * code.Length}' height='40'><text x='8' y='28' font-family='monospace' font-size='26' letter-spacing='4'>{code}</text></svg>";
        string image = "data:image/svg+xml;base64," + Convert.ToBase64String(Encoding.UTF8.GetBytes(svg));

        output.TagName = "div";
        output.TagMode = TagMode.StartTagAndEndTag;
        output.Attributes.SetAttribute("class", "dntCaptcha");
        // In this stub the token goes only into the cookie, and the picture is an inline SVG.
        // DNTCaptcha.Core's tag helper also writes the token to a hidden field named by
        // CaptchaHiddenTokenName and loads the image through a separate request.
        output.Content.SetHtmlContent(
            $"<img alt='captcha' src='{image}' />" +
            $"<input type='hidden' name='{names.CaptchaHiddenInputName}' value='{WebUtility.HtmlEncode(protectedText)}' />" +
            $"<input type='text' name='{names.CaptchaInputName}' class='{WebUtility.HtmlEncode(TextBoxClass)}' placeholder='{WebUtility.HtmlEncode(Placeholder)}' autocomplete='off' />");
    }
}
