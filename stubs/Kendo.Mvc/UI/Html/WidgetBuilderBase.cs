// Stands in for Kendo.Mvc.UI.Fluent.WidgetBuilderBase (Telerik UI for ASP.NET Core): the common
// fluent members of every widget builder; the builder renders its widget as plain HTML.
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Routing;

namespace Kendo.Mvc.UI.Fluent;

public abstract class WidgetBuilderBase<TComponent, TBuilder> : OptionsBuilder<TBuilder>, IHtmlContent
    where TComponent : WidgetBase
    where TBuilder : WidgetBuilderBase<TComponent, TBuilder>
{
    protected WidgetBuilderBase(TComponent component) : base(component.Options)
    {
        this.Component = component;
    }

    protected TComponent Component { get; }

    public TComponent ToComponent() => this.Component;

    public TBuilder Name(string componentName)
    {
        this.Component.Name = componentName;
        return (TBuilder)this;
    }

    public TBuilder HtmlAttributes(object attributes)
    {
        foreach (var attribute in HtmlHelperAttributes(attributes))
            this.Component.HtmlAttributes[attribute.Key] = attribute.Value;
        return (TBuilder)this;
    }

    public TBuilder HtmlAttributes(IDictionary<string, object> attributes)
    {
        foreach (var attribute in attributes)
            this.Component.HtmlAttributes[attribute.Key] = attribute.Value;
        return (TBuilder)this;
    }

    public TBuilder Deferred(bool deferred = true)
    {
        this.Component.IsDeferred = deferred;
        return (TBuilder)this;
    }

    public TBuilder ModelMetadata(object metadata) => (TBuilder)this;

    /// <summary>
    /// This stub returns the widget's HTML unchanged, whereas the library's ToClientTemplate also
    /// escapes the output so that it can sit inside a Kendo client template.
    /// </summary>
    public IHtmlContent ToClientTemplate() => new HtmlString(this.ToHtmlString());

    public string ToHtmlString() => this.Component.ToHtmlString();

    public void Render() => this.Component.HtmlHelper?.ViewContext.Writer.Write(this.ToHtmlString());

    public void WriteTo(TextWriter writer, HtmlEncoder encoder) => this.Component.WriteTo(writer, encoder);

    public override string ToString() => this.ToHtmlString();

    internal static IDictionary<string, object?> HtmlHelperAttributes(object? attributes)
    {
        if (attributes == null)
            return new Dictionary<string, object?>();
        if (attributes is IDictionary<string, object?> dictionary)
            return dictionary;
        if (attributes is IDictionary<string, object> plain)
            return plain.ToDictionary(x => x.Key, x => (object?)x.Value);
        return new RouteValueDictionary(attributes).ToDictionary(x => x.Key.Replace('_', '-'), x => x.Value);
    }
}
