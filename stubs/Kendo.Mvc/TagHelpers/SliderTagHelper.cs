// Stands in for Kendo.Mvc.TagHelpers.SliderTagHelper (<kendo-slider for="...">) of Telerik UI for ASP.NET Core:
// renders a plain number input named after the bound property, holding its value, so the form posts it.
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace Kendo.Mvc.TagHelpers;

[HtmlTargetElement("kendo-slider")]
public class SliderTagHelper : TagHelper
{
    public ModelExpression For { get; set; }

    public override void Process(TagHelperContext context, TagHelperOutput output)
    {
        output.TagName = "input";
        output.TagMode = TagMode.SelfClosing;
        output.Attributes.SetAttribute("type", "number");
        output.Attributes.SetAttribute("id", For.Name);
        output.Attributes.SetAttribute("name", For.Name);
        output.Attributes.SetAttribute("value", For.Model?.ToString() ?? "");
        output.Attributes.SetAttribute("data-role", "slider");
    }
}
