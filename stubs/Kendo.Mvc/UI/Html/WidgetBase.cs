// Stands in for the widget base of Telerik UI for ASP.NET Core (Kendo.Mvc.UI.WidgetBase):
// a widget is rendered as one plain HTML element carrying its name, role, HTML attributes and
// its configured options (JSON in data-options); the client-side renderer is not rebuilt.
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Routing;

namespace Kendo.Mvc.UI;

public abstract class WidgetBase : IHtmlContent
{
    protected WidgetBase(string role, string tagName = "div", IHtmlHelper? htmlHelper = null)
    {
        this.Role = role;
        this.TagName = tagName;
        this.HtmlHelper = htmlHelper;
    }

    public IHtmlHelper? HtmlHelper { get; }

    public ViewContext? ViewContext => this.HtmlHelper?.ViewContext;

    public string Role { get; }

    public string TagName { get; set; }

    public string Name { get; set; } = string.Empty;

    public string? Id => string.IsNullOrEmpty(this.Name) ? null : TagBuilder.CreateSanitizedId(this.Name, "_");

    public IDictionary<string, object?> HtmlAttributes { get; } = new RouteValueDictionary();

    public IDictionary<string, object?> Options { get; } = new Dictionary<string, object?>();

    /// <summary>Inner HTML written between the element's tags (content, items, templates).</summary>
    public IHtmlContent? Content { get; set; }

    /// <summary>Value written in the element's value attribute (inputs).</summary>
    public object? Value { get; set; }

    /// <summary>
    /// Nothing in this stub reads IsDeferred, so setting it changes no output. In Telerik UI for
    /// ASP.NET Core, a deferred widget instead moves its initialization script out of the widget's
    /// own markup, to be written later with the page's deferred scripts.
    /// </summary>
    public bool IsDeferred { get; set; }

    public virtual void WriteTo(TextWriter writer, HtmlEncoder encoder)
    {
        var tag = new TagBuilder(this.TagName);
        foreach (var attribute in this.HtmlAttributes)
        {
            if (attribute.Value != null)
                tag.MergeAttribute(attribute.Key == "className" ? "class" : attribute.Key.Replace('_', '-'), Convert.ToString(attribute.Value, System.Globalization.CultureInfo.InvariantCulture), true);
        }
        if (!string.IsNullOrEmpty(this.Name))
        {
            tag.MergeAttribute("id", this.Id, false);
            if (this.TagName is "input" or "select" or "textarea")
                tag.MergeAttribute("name", this.Name, false);
        }
        tag.MergeAttribute("data-role", this.Role.ToLowerInvariant(), true);
        if (this.Value != null && this.TagName == "input")
            tag.MergeAttribute("value", FormatValue(this.Value), true);
        // A checkbox's state is its "checked" attribute only.
        var options = this.TagName == "input" && this.Role.Equals("checkbox", StringComparison.OrdinalIgnoreCase)
            ? this.Options.Where(x => x.Key != "checked").ToDictionary(x => x.Key, x => x.Value) : this.Options;
        if (options.Count > 0)
            tag.MergeAttribute("data-options", OptionsSerializer.Serialize(options), true);

        if (this.TagName == "input")
        {
            bool checkBox = this.Role.Equals("checkbox", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(this.Name);
            if (checkBox && this.Options.TryGetValue("checked", out var isChecked) && isChecked is true)
                tag.MergeAttribute("checked", "checked", true);
            tag.TagRenderMode = TagRenderMode.SelfClosing;
            tag.WriteTo(writer, encoder);
            // As the suite's CheckBox does: an unticked box still posts false under its name.
            if (checkBox)
                writer.Write($"<input name=\"{encoder.Encode(this.Name!)}\" type=\"hidden\" value=\"false\" />");
            return;
        }
        if (this.TagName == "textarea" && this.Value != null)
            tag.InnerHtml.Append(FormatValue(this.Value));
        // A select (drop-down, multi-select) holds its current value(s) as selected options, so the form posts them.
        if (this.TagName == "select" && this.Value != null)
            foreach (var item in this.Value is System.Collections.IEnumerable items and not string ? items.Cast<object>() : new[] { this.Value })
                if (FormatValue(item) != string.Empty)
                    tag.InnerHtml.AppendHtml($"<option value=\"{encoder.Encode(FormatValue(item))}\" selected=\"selected\">{encoder.Encode(FormatValue(item))}</option>");
        if (this.Content != null)
            tag.InnerHtml.AppendHtml(this.Content);
        tag.WriteTo(writer, encoder);
    }

    public string ToHtmlString()
    {
        using var writer = new StringWriter();
        this.WriteTo(writer, HtmlEncoder.Default);
        return writer.ToString();
    }

    public override string ToString() => this.ToHtmlString();

    private static string FormatValue(object? value) => value switch
    {
        null => string.Empty,
        DateTime date => date.ToString("s", System.Globalization.CultureInfo.InvariantCulture),
        DateTimeOffset date => date.ToString("s", System.Globalization.CultureInfo.InvariantCulture),
        bool flag => flag ? "true" : "false",
        IFormattable formattable => formattable.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
        _ => value.ToString() ?? string.Empty,
    };
}

/// <summary>A widget whose role and element are given when it is created.</summary>
public class Widget : WidgetBase
{
    public Widget(string role, string tagName = "div", IHtmlHelper? htmlHelper = null) : base(role, tagName, htmlHelper) { }
}

internal static class OptionsSerializer
{
    public static string Serialize(IDictionary<string, object?> options)
    {
        var plain = ToPlain(options);
        return System.Text.Json.JsonSerializer.Serialize(plain);
    }

    private static object? ToPlain(object? value)
    {
        switch (value)
        {
            case null:
                return null;
            case string or bool or int or long or double or float or decimal or Guid:
                return value;
            case Enum e:
                return e.ToString();
            case DateTime or DateTimeOffset:
                return value;
            case IHtmlContent html:
                using (var writer = new StringWriter())
                {
                    html.WriteTo(writer, HtmlEncoder.Default);
                    return writer.ToString();
                }
            case Delegate:
                return null;
            case IDictionary<string, object?> dictionary:
                return dictionary.Where(x => x.Value is not Delegate).ToDictionary(x => x.Key, x => ToPlain(x.Value));
            case System.Collections.IEnumerable sequence:
                return sequence.Cast<object?>().Select(ToPlain).ToList();
            default:
                // Other objects (rows bound in place) are written as JSON; one that can't be keeps its name.
                try { return System.Text.Json.JsonSerializer.SerializeToElement(value, value.GetType(), ObjectJson); }
                catch (Exception) { return value.ToString(); }
        }
    }

    private static readonly System.Text.Json.JsonSerializerOptions ObjectJson = new() { ReferenceHandler = System.Text.Json.Serialization.ReferenceHandler.IgnoreCycles };
}
