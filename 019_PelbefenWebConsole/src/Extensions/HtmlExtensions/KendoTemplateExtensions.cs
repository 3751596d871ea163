/*
 * Wraps a string passed through EncodeForKendoAttr in HtmlString, so Razor writes it without
 * encoding it again.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Pelbefen.Web.Console.Extensions.HtmlExtensions
{
    public static class KendoTemplateExtensions
    {
        public static IHtmlContent KendoText(this IHtmlHelper html, string value)
        {
            return new HtmlString(value.EncodeForKendoAttr());
        }
    }
}
