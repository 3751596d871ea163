/*
 * Builds Kendo tooltips for Razor views. TooltipOption holds width, delay, position, animation,
 * filter, deferral and padding settings and has chainable setters. Each helper starts from a
 * default option when none is given. InfoIconTooltip renders its own icon plus a tooltip.
 * TargetedTooltip attaches to an existing element by id. TargetedLoadContentFromTooltip fetches
 * its content from an action.
 */
using Kendo.Mvc.UI;

using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Pelbefen.Web.Console.Extensions.HtmlExtensions
{
    public static class TooltipExtensions
    {
        public class TooltipOption
        {
            public enum ShowAfterType
            {
                Immediate = 1,
                Delayed = 2
            }

            /// <summary>
            /// 350 px by default. null, set through AutoWidth, skips the Width call so Kendo sizes
            /// the tooltip.
            /// </summary>
            public int? Width { get; set; } = 350;
            public ShowAfterType ShowAfter { get; set; } = ShowAfterType.Immediate;
            public TooltipPosition TooltipPosition { get; set; } = TooltipPosition.Top;
            public bool Animation { get; set; } = true;
            public bool Deferred { get; set; } = false;
            public string? Filter { get; set; } = null;
            public int ContentPadding { get; set; } = 6; // Default padding

            /// <summary>
            /// Immediate maps to 200 ms and Delayed to 800 ms. Any other value, such as a cast 0,
            /// falls back to 200.
            /// </summary>
            public int ShowAfterMilliseconds
            {
                get
                {
                    return ShowAfter switch
                    {
                        ShowAfterType.Immediate => 200,
                        ShowAfterType.Delayed => 800,
                        _ => 200
                    };
                }

            }

            public static TooltipOption Create()
            {
                return new TooltipOption();
            }

            public TooltipOption AutoWidth()
            {
                Width = null;
                return this;
            }

            public TooltipOption Immediate()
            {
                ShowAfter = ShowAfterType.Immediate;
                return this;
            }

            public TooltipOption Delayed()
            {
                ShowAfter = ShowAfterType.Delayed;
                return this;
            }
        }


        /// <summary>
        /// content is inserted as raw HTML without encoding. The wrapper caps the box at 400×300 px
        /// and scrolls any overflow.
        /// </summary>
        private static string WrapWithPadding(string content, int padding)
        {
            return $"""
                <div style="padding:{padding}px; max-width:400px; max-height:300px; overflow:auto; box-sizing:border-box; font-size:13px;">
                    {content}
                </div>
                """;
        }

        public static IHtmlContent InfoIconTooltip<TModel>(this IHtmlHelper<TModel> html, string content, TooltipOption? option = null)
        {

            option ??= new TooltipOption();

            // A fresh GUID gives each icon its own id, so several info icons on one page don't
            // share a tooltip target.
            var uniqueId = $"tooltip_{Guid.NewGuid():N}";
            var builder = new HtmlContentBuilder();

            var iconHtml = $"<i id=\"{uniqueId}\" class=\"fas fa-info-square\" style=\"font-size: 16px; cursor: pointer;\"></i>";
            builder.AppendHtml(iconHtml);

            var tooltip = html.Kendo().Tooltip()
                .For($"#{uniqueId}")
                .Content(WrapWithPadding(content, option.ContentPadding))
                .Animation(option.Animation)
                .ShowAfter(option.ShowAfterMilliseconds)
                .Position(option.TooltipPosition);

            if (option.Width.HasValue)
            {
                tooltip.Width(option.Width.Value);
            }

            // The icon is appended first and the tooltip script after it, so the target element is
            // already in the page when the tooltip binds to it.
            builder.AppendHtml(tooltip);
            return builder;
        }


        public static IHtmlContent TargetedTooltip<TModel>(this IHtmlHelper<TModel> html, string targetId, string content, TooltipOption? option = null)
        {
            // With no option given, the default is Delayed (800 ms). A caller's option keeps its
            // own ShowAfter, which is Immediate unless changed.
            option ??= new TooltipOption
            {
                ShowAfter = TooltipOption.ShowAfterType.Delayed
            };

            // Adds "#" only when missing, so "userName" and "#userName" both give "#userName".
            var selector = targetId.StartsWith("#") ? targetId : $"#{targetId}";

            var tooltip = html.Kendo().Tooltip()
                .For(selector)
                .Filter(option.Filter)
                .Content(WrapWithPadding(content, option.ContentPadding))
                .Animation(option.Animation)
                .ShowAfter(option.ShowAfterMilliseconds)
                .Position(option.TooltipPosition);

            if (option.Width.HasValue)
            {
                tooltip.Width(option.Width.Value);
            }

            // Only this helper applies Deferred, and only when it is set.
            if (option.Deferred)
            {
                tooltip.Deferred(true);
            }

            return tooltip;
        }

        public static IHtmlContent TargetedLoadContentFromTooltip<TModel>(
            this IHtmlHelper<TModel> html,
            string targetId,
            string actionName,
            string controllerName,
            object? routeValues,
            TooltipOption? option = null)
        {
            option ??= new TooltipOption
            {
                ShowAfter = TooltipOption.ShowAfterType.Delayed
            };

            var selector = targetId.StartsWith("#") ? targetId : $"#{targetId}";

            // The content comes from actionName/controllerName with routeValues. The option's
            // ContentPadding, Filter and Deferred are not used here.
            var tooltip = html.Kendo().Tooltip()
                .For(selector)
                .LoadContentFrom(actionName, controllerName, routeValues)
                .Animation(option.Animation)
                .ShowAfter(option.ShowAfterMilliseconds)
                .Position(option.TooltipPosition);

            if (option.Width.HasValue)
            {
                tooltip.Width(option.Width.Value);
            }

            return tooltip;
        }

    }
}
