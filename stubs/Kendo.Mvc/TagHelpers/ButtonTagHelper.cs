// Stands in for Kendo.Mvc.TagHelpers.ButtonTagHelper (<kendo-button>) of Telerik UI for ASP.NET Core:
// renders a plain <button> with Kendo's button classes and the tag's content.
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace Kendo.Mvc.TagHelpers;

[HtmlTargetElement("kendo-button")]
public class ButtonTagHelper : TagHelper
{
    public string Name { get; set; }

    public ButtonFillMode FillMode { get; set; } = ButtonFillMode.Solid;

    public ComponentSize Size { get; set; } = ComponentSize.Medium;

    public ThemeColor ThemeColor { get; set; } = ThemeColor.Base;

    public string IconClass { get; set; }

    /// <summary>The client-side function called on click (on-click), given the click event.</summary>
    public string OnClick { get; set; }

    public override async Task ProcessAsync(TagHelperContext context, TagHelperOutput output)
    {
        TagHelperContent content = await output.GetChildContentAsync();
        string size = Size switch { ComponentSize.Small => "sm", ComponentSize.Large => "lg", _ => "md" };
        string fill = FillMode.ToString().ToLowerInvariant();
        string theme = ThemeColor.ToString().ToLowerInvariant();

        output.TagName = "button";
        output.TagMode = TagMode.StartTagAndEndTag;
        if (!string.IsNullOrEmpty(Name))
        {
            output.Attributes.SetAttribute("id", Name);
            output.Attributes.SetAttribute("name", Name);
        }
        if (!output.Attributes.ContainsName("type"))
            output.Attributes.SetAttribute("type", "button");
        string classes = $"k-button k-button-{size} k-rounded-md k-button-{fill} k-button-{fill}-{theme}";
        if (output.Attributes.TryGetAttribute("class", out TagHelperAttribute existing))
            classes = existing.Value + " " + classes;
        output.Attributes.SetAttribute("class", classes);
        output.Attributes.SetAttribute("data-role", "button");
        if (!string.IsNullOrEmpty(OnClick))
            output.Attributes.SetAttribute("onclick", OnClick + "(event)");

        output.Content.Clear();
        if (!string.IsNullOrEmpty(IconClass))
            output.Content.AppendHtml($"<span class=\"k-button-icon {System.Net.WebUtility.HtmlEncode(IconClass)}\"></span>");
        output.Content.AppendHtml("<span class=\"k-button-text\">");
        output.Content.AppendHtml(content);
        output.Content.AppendHtml("</span>");
    }
}
