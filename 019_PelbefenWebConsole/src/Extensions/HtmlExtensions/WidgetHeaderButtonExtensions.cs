/*
 * Builds Kendo buttons for widget headers. The caller's HTML attributes are merged with a fixed
 * type, aria-label and the default classes, and the icon becomes a sprite CSS class.
 */
using Kendo.Mvc.UI;

using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;

namespace Pelbefen.Web.Console.Extensions.HtmlExtensions
{
    public static class WidgetHeaderButtonExtensions
    {
        public const string ButtonClass = "ox-octagon widget-header-button";
        public const string SmallButtonClass = "widget-header-button--sm";

        /// <summary>
        /// Builds a Kendo Button for widget header placement. Any "class" passed in
        /// <paramref name="htmlAttributes"/> is appended after the default button classes.
        /// </summary>
        public static Kendo.Mvc.UI.Fluent.ButtonBuilder WidgetHeaderButton<TModel>(
            this IHtmlHelper<TModel> html,
            string name,
            string icon,
            string ariaLabel,
            object? htmlAttributes = null,
            string iconVariant = "fal")
        {
            var attributes = Microsoft.AspNetCore.Mvc.ViewFeatures.HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);
            // type and aria-label always replace any values the caller passed for them.
            attributes["type"] = "button";
            attributes["aria-label"] = ariaLabel;
            // A caller class is kept after the defaults. For example, class "foo" gives
            // "ox-octagon widget-header-button foo", and with no class the result is the defaults
            // alone.
            attributes["class"] = attributes.TryGetValue("class", out var existingClass) && existingClass is not null
                ? $"{ButtonClass} {existingClass}"
                : ButtonClass;

            // The icon sprite is the icon variant, then the icon, then icon-16, for example "fal
            // fa-cog icon-16".
            return html.Kendo().Button()
                .Name(name)
                .SpriteCssClass($"{iconVariant} {icon} icon-16")
                .FillMode(ButtonFillMode.Solid)
                .ThemeColor(ThemeColor.Base)
                .HtmlAttributes(attributes);
        }
    }
}
