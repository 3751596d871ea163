using System.Text.Encodings.Web;

using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Pelbefen.Web.Console.Extensions.HtmlExtensions
{
    /// <summary>
    /// Renders small icon buttons intended to be stacked at the right of an input.
    /// </summary>
    public static class InputActionButtonExtensions
    {
        /// <summary>Class applied to the action container; identifies eligible inputs.</summary>
        public const string ContainerClass = "input-with-actions";

        /// <summary>
        /// Class applied to the input element that hosts the action buttons.
        /// </summary>
        public const string ControlClass = "input-with-actions-control";

        /// <summary>Class applied to each action button.</summary>
        public const string ButtonClass = "input-action-button";

        /// <summary>Class applied to text context buttons.</summary>
        public const string TextButtonClass = "input-action-text-button";

        /// <summary>
        /// Shared Kendo button classes; each helper appends its colour class and its own marker
        /// class after these.
        /// </summary>
        private const string KendoButtonClasses = "k-button k-button-md k-button-rectangle k-rounded-md k-button-solid";

        /// <summary>
        /// Builds an icon <c>&lt;button&gt;</c>. When <paramref name="requiresValue"/>
        /// is not <see cref="InputActionRequiresValue.None"/> a small companion script is emitted that binds
        /// the shared <c>InputWithActions</c> helper to the button.
        /// </summary>
        public static IHtmlContent InputActionButton(
            this IHtmlHelper html,
            string? id,
            string icon,
            string ariaLabel,
            string? onClick,
            bool enabled = true,
            bool primary = false,
            string iconVariant = "far",
            InputActionRequiresValue requiresValue = InputActionRequiresValue.None)
        {
            var encoder = HtmlEncoder.Default;
            var colorClass = primary ? "k-button-solid-primary" : "k-button-solid-base";
            var idAttr = string.IsNullOrEmpty(id) ? string.Empty : $" id=\"{encoder.Encode(id)}\"";
            var onclickAttr = string.IsNullOrEmpty(onClick) ? string.Empty : $" onclick=\"{encoder.Encode(onClick)}\"";
            var disabledAttr = enabled ? string.Empty : " disabled";
            var requiresValueAttr = string.Empty;
            var bindScript = string.Empty;

            // Only buttons that depend on the input's value get a key and a binding script; plain
            // buttons render no script at all.
            if (requiresValue != InputActionRequiresValue.None)
            {
                // A fresh GUID per call keeps the binding selector unique even when the same id is
                // rendered twice or the id is empty.
                var guid = Guid.NewGuid().ToString("N");
                var requireMode = requiresValue == InputActionRequiresValue.Single ? "single" : "any";

                // The GUID is hex digits only, so it needs no encoding inside the attribute or the
                // script selector.
                requiresValueAttr = $" data-requires-value=\"{requireMode}\" data-input-action-key=\"{guid}\"";
                // The script runs on document ready, so the button must be in the DOM before the
                // handler fires; the InputWithActions helper must already be loaded on the page.
                bindScript = "<script>$(function () { InputWithActions.bind('[data-input-action-key=\"" + guid + "\"]'); });</script>";
            }

            // The id, onclick, aria-label, icon and variant are HTML-encoded; onclick is encoded
            // as an attribute value, so callers pass raw JavaScript.
            var html_string = $"<button type=\"button\"{idAttr} " +
                              $"class=\"{KendoButtonClasses} {colorClass} k-icon-button {ButtonClass}\" " +
                              $"aria-label=\"{encoder.Encode(ariaLabel)}\"{onclickAttr}{disabledAttr}{requiresValueAttr}>" +
                              $"<i class=\"{encoder.Encode(iconVariant)} {encoder.Encode(icon)}\" aria-hidden=\"true\"></i>";

            // The bind script is emitted after the closing tag, so it sits beside the button
            // rather than inside it.
            return new HtmlString(html_string+ "</button>" + bindScript);
        }

        /// <summary>
        /// Builds a text button with an icon.
        /// </summary>
        public static IHtmlContent InputActionTextButton(
            this IHtmlHelper html,
            string? id,
            string icon,
            string text,
            string? onClick,
            bool enabled = true,
            bool primary = false,
            string iconVariant = "far")
        {
            var encoder = HtmlEncoder.Default;
            var colorClass = primary ? "k-button-solid-primary" : "k-button-solid-base";
            var idAttr = string.IsNullOrEmpty(id) ? string.Empty : $" id=\"{encoder.Encode(id)}\"";
            var onclickAttr = string.IsNullOrEmpty(onClick) ? string.Empty : $" onclick=\"{encoder.Encode(onClick)}\"";
            var disabledAttr = enabled ? string.Empty : " disabled";

            // Unlike the icon button, this has no aria-label, because the visible text span serves
            // as its label.
            var html_string = $"<button type=\"button\"{idAttr} " +
                              $"class=\"{KendoButtonClasses} {colorClass} {TextButtonClass}\"{onclickAttr}{disabledAttr}>" +
                              $"<i class=\"{encoder.Encode(iconVariant)} {encoder.Encode(icon)}\" aria-hidden=\"true\"></i>" +
                              $"<span class=\"k-button-text\">{encoder.Encode(text)}</span>";

            return new HtmlString(html_string + "</button>");
        }

        /// <summary>
        /// Sanitises the given <c>HtmlFieldPrefix</c> into a JS-identifier-safe suffix.
        /// Non-identifier characters are replaced with <c>_</c>; an empty prefix maps
        /// to <c>"default"</c>.
        /// </summary>
        public static string JsIdentifierSuffix(this IHtmlHelper html, string? htmlFieldPrefix)
        {
            // Null and empty prefixes both map to "default", so all unprefixed fields share one
            // suffix.
            if (string.IsNullOrEmpty(htmlFieldPrefix))
            {
                return "default";
            }

            var chars = htmlFieldPrefix!.ToCharArray();
            for (var index = 0; index < chars.Length; index++)
            {
                // Only ASCII letters, digits and underscore survive; for example "Items[0].Name"
                // becomes "Items_0__Name". A leading digit is kept as is.
                if (!char.IsAsciiLetterOrDigit(chars[index]) && chars[index] != '_')
                {
                    chars[index] = '_';
                }
            }

            return new string(chars);
        }
    }
}
