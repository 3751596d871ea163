// Stands in for the data-source and toolbar configuration builders of Telerik UI for ASP.NET Core
// (Kendo.Mvc.UI.Fluent): each call records its option for the HTML the widget writes.
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Kendo.Mvc.UI.Fluent;

public class DataSourceBuilder<T> : OptionsBuilder<DataSourceBuilder<T>>
{
    public DataSourceBuilder(IDictionary<string, object?> options) : base(options) { }
    /// <summary>
    /// Ajax and Custom here only record the type and return this same builder. In Kendo each
    /// returns a builder of its own kind, an Ajax or custom data-source builder, with its own set
    /// of methods.
    /// </summary>
    public DataSourceBuilder<T> Ajax() => this.Set("type", "aspnetmvc-ajax");
    public DataSourceBuilder<T> Custom() => this.Set("type", "custom");
    public DataSourceBuilder<T> Read(string actionName, string controllerName, object? routeValues = null) => this.Set("read", CrudOperationBuilder.UrlOf(actionName, controllerName, routeValues));
    public DataSourceBuilder<T> Read(Action<CrudOperationBuilder> configurator) => this.Configure("read", o => new CrudOperationBuilder(o), configurator);
    public DataSourceBuilder<T> Create(Action<CrudOperationBuilder> configurator) => this.Configure("create", o => new CrudOperationBuilder(o), configurator);
    public DataSourceBuilder<T> Update(Action<CrudOperationBuilder> configurator) => this.Configure("update", o => new CrudOperationBuilder(o), configurator);
    public DataSourceBuilder<T> Destroy(Action<CrudOperationBuilder> configurator) => this.Configure("destroy", o => new CrudOperationBuilder(o), configurator);
    public DataSourceBuilder<T> Create(string actionName, string controllerName, object? routeValues = null) => this.Set("create", CrudOperationBuilder.UrlOf(actionName, controllerName, routeValues));
    public DataSourceBuilder<T> Update(string actionName, string controllerName, object? routeValues = null) => this.Set("update", CrudOperationBuilder.UrlOf(actionName, controllerName, routeValues));
    public DataSourceBuilder<T> Destroy(string actionName, string controllerName, object? routeValues = null) => this.Set("destroy", CrudOperationBuilder.UrlOf(actionName, controllerName, routeValues));
    public DataSourceBuilder<T> PageSize(int value) => this.Set("pageSize", value);
    public DataSourceBuilder<T> ServerOperation(bool value = true) => this.Set("serverOperation", value);
    public DataSourceBuilder<T> ServerFiltering(bool value = true) => this.Set("serverFiltering", value);
    public DataSourceBuilder<T> ServerPaging(bool value = true) => this.Set("serverPaging", value);
    public DataSourceBuilder<T> ServerSorting(bool value = true) => this.Set("serverSorting", value);
    public DataSourceBuilder<T> ServerGrouping(bool value = true) => this.Set("serverGrouping", value);
    public DataSourceBuilder<T> ServerAggregates(bool value = true) => this.Set("serverAggregates", value);
    public DataSourceBuilder<T> Batch(bool value = true) => this.Set("batch", value);
    public DataSourceBuilder<T> AutoSync(bool value = true) => this.Set("autoSync", value);
    public DataSourceBuilder<T> Model(Action<DataSourceModelDescriptorFactory<T>> configurator) => this.Configure("model", o => new DataSourceModelDescriptorFactory<T>(o), configurator);
    public DataSourceBuilder<T> Group(Action<DataSourceGroupDescriptorFactory<T>> configurator) => this.Configure("group", o => new DataSourceGroupDescriptorFactory<T>(o), configurator);
    public DataSourceBuilder<T> Aggregates(Action<DataSourceAggregateDescriptorFactory<T>> configurator) => this.Configure("aggregates", o => new DataSourceAggregateDescriptorFactory<T>(o), configurator);
    public DataSourceBuilder<T> Filter(Action<DataSourceFilterDescriptorFactory<T>> configurator) => this.Configure("filter", o => new DataSourceFilterDescriptorFactory<T>(o), configurator);
    public DataSourceBuilder<T> Sort(Action<DataSourceSortDescriptorFactory<T>> configurator) => this.Configure("sort", o => new DataSourceSortDescriptorFactory<T>(o), configurator);
    public DataSourceBuilder<T> Events(Action<DataSourceEventBuilder> configurator) => this.Configure("events", o => new DataSourceEventBuilder(o), configurator);
    public DataSourceBuilder<T> Transport(Action<OptionsBag> configurator) => this.Configure("transport", o => new OptionsBag(o), configurator);
    public DataSourceBuilder<T> Schema(Action<OptionsBag> configurator) => this.Configure("schema", o => new OptionsBag(o), configurator);
    public DataSourceBuilder<T> Data(string handler) => this.Set("data", handler);
}

public class HierarchicalDataSourceBuilder : OptionsBuilder<HierarchicalDataSourceBuilder>
{
    public HierarchicalDataSourceBuilder(IDictionary<string, object?> options) : base(options) { }
    public HierarchicalDataSourceBuilder Read(string actionName, string controllerName, object? routeValues = null) => this.Set("read", CrudOperationBuilder.UrlOf(actionName, controllerName, routeValues));
    public HierarchicalDataSourceBuilder Read(Action<CrudOperationBuilder> configurator) => this.Configure("read", o => new CrudOperationBuilder(o), configurator);
    public HierarchicalDataSourceBuilder ServerFiltering(bool value = true) => this.Set("serverFiltering", value);
    public HierarchicalDataSourceBuilder Model(Action<OptionsBag> configurator) => this.Configure("model", o => new OptionsBag(o), configurator);
    public HierarchicalDataSourceBuilder Events(Action<DataSourceEventBuilder> configurator) => this.Configure("events", o => new DataSourceEventBuilder(o), configurator);
}

public class CrudOperationBuilder : OptionsBuilder<CrudOperationBuilder>
{
    public CrudOperationBuilder(IDictionary<string, object?> options) : base(options) { }
    public CrudOperationBuilder Action(string actionName, string controllerName, object? routeValues = null) => this.Set("url", UrlOf(actionName, controllerName, routeValues));
    public CrudOperationBuilder Action(string actionName, string controllerName, Microsoft.AspNetCore.Routing.RouteValueDictionary routeValues) => this.Set("url", UrlOf(actionName, controllerName, routeValues));
    public CrudOperationBuilder Data(string value) => this.Set("data", value);
    public CrudOperationBuilder Url(string value) => this.Set("url", value);
    public CrudOperationBuilder Type(string value) => this.Set("type", value);
    public CrudOperationBuilder DataType(string value) => this.Set("dataType", value);
    public CrudOperationBuilder Cache(bool value = true) => this.Set("cache", value);
    /// <summary>
    /// This stub ignores routeValues and stores only the route name under "route". Kendo instead
    /// resolves a URL from the named route and its values.
    /// </summary>
    public CrudOperationBuilder Route(string routeName, object? routeValues = null) => this.Set("route", routeName);

    /// <summary>The action's URL with its route values as query-string parameters (model binding reads them there); a name given twice (in any case) keeps its first value.</summary>
    public static string UrlOf(string actionName, string controllerName, object? routeValues)
    {
        // Kendo builds these URLs through the application's routing (route templates, areas,
        // defaults). This stub always writes /controller/action and puts every route value in the
        // query string. For example, routeValues new { id = 5 } gives /Orders/Read?id=5, where the
        // default conventional route in Kendo would give /Orders/Read/5.
        var query = (routeValues as IEnumerable<KeyValuePair<string, object?>> ?? new Microsoft.AspNetCore.Routing.RouteValueDictionary(routeValues))
            .DistinctBy(x => x.Key, StringComparer.OrdinalIgnoreCase)
            .Where(x => x.Value != null)
            .SelectMany(x => x.Value is System.Collections.IEnumerable values and not string ? values.Cast<object?>().Select(v => (x.Key, Value: v)) : new[] { (x.Key, x.Value) })
            .Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(Convert.ToString(x.Value, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty));
        var queryString = string.Join("&", query);
        return $"/{controllerName}/{actionName}" + (queryString.Length > 0 ? "?" + queryString : string.Empty);
    }
}

public class DataSourceModelDescriptorFactory<T> : OptionsBuilder<DataSourceModelDescriptorFactory<T>>
{
    public DataSourceModelDescriptorFactory(IDictionary<string, object?> options) : base(options) { }
    public DataSourceModelDescriptorFactory<T> Id<TValue>(System.Linq.Expressions.Expression<Func<T, TValue>> expression) => this.Set("id", ExpressionName.Of(expression));
    public DataSourceModelDescriptorFactory<T> Id(string fieldName) => this.Set("id", fieldName);
    public DataSourceModelFieldBuilder Field<TValue>(System.Linq.Expressions.Expression<Func<T, TValue>> expression) { var field = ChildOf(ChildOf(this.Options, "fields"), ExpressionName.Of(expression)); return new DataSourceModelFieldBuilder(field); }
    /// <summary>
    /// This stores the CLR type name, such as "Int32" or "DateTime". Kendo writes the data source's
    /// own field types instead: "number", "string", "date", "boolean" or "object".
    /// </summary>
    public DataSourceModelFieldBuilder Field(string fieldName, Type type) { var field = ChildOf(ChildOf(this.Options, "fields"), fieldName); field["type"] = type.Name; return new DataSourceModelFieldBuilder(field); }
    public DataSourceModelFieldBuilder Field(string fieldName) => new DataSourceModelFieldBuilder(ChildOf(ChildOf(this.Options, "fields"), fieldName));
    public DataSourceModelDescriptorFactory<T> Children(string fieldName) => this.Set("children", fieldName);
    public DataSourceModelDescriptorFactory<T> HasChildren(string fieldName) => this.Set("hasChildren", fieldName);
    public DataSourceModelDescriptorFactory<T> ParentId<TValue>(System.Linq.Expressions.Expression<Func<T, TValue>> expression) => this.Set("parentId", ExpressionName.Of(expression));
    public DataSourceModelDescriptorFactory<T> Expanded(bool value) => this.Set("expanded", value);
}

public class DataSourceModelFieldBuilder : OptionsBuilder<DataSourceModelFieldBuilder>
{
    public DataSourceModelFieldBuilder(IDictionary<string, object?> options) : base(options) { }
    public DataSourceModelFieldBuilder Editable(bool value = true) => this.Set("editable", value);
    public DataSourceModelFieldBuilder Nullable(bool value = true) => this.Set("nullable", value);
    public DataSourceModelFieldBuilder DefaultValue(object? value) => this.Set("defaultValue", value);
    public DataSourceModelFieldBuilder From(string value) => this.Set("from", value);
}

public class DataSourceGroupDescriptorFactory<T> : OptionsBuilder<DataSourceGroupDescriptorFactory<T>>
{
    public DataSourceGroupDescriptorFactory(IDictionary<string, object?> options) : base(options) { }
    public DataSourceGroupDescriptorFactory<T> Add<TValue>(System.Linq.Expressions.Expression<Func<T, TValue>> expression) => this.AddTo("items", ExpressionName.Of(expression));
    /// <summary>
    /// memberType is ignored here, and only the name is stored. Kendo keeps it on the group
    /// descriptor it creates.
    /// </summary>
    public DataSourceGroupDescriptorFactory<T> Add(string memberName, Type memberType) => this.AddTo("items", memberName);
    /// <summary>
    /// The direction is appended to the member name as one string, such as "Name Descending". Kendo
    /// records it as a separate direction on the group descriptor.
    /// </summary>
    public DataSourceGroupDescriptorFactory<T> Add(string memberName, Type memberType, ListSortDirection direction) => this.AddTo("items", memberName + " " + direction);
    public DataSourceGroupDescriptorFactory<T> AddDescending<TValue>(System.Linq.Expressions.Expression<Func<T, TValue>> expression) => this.AddTo("items", ExpressionName.Of(expression) + " desc");
}

public class DataSourceAggregateDescriptorFactory<T> : OptionsBuilder<DataSourceAggregateDescriptorFactory<T>>
{
    public DataSourceAggregateDescriptorFactory(IDictionary<string, object?> options) : base(options) { }
    public DataSourceAggregateDescriptorBuilder Add<TValue>(System.Linq.Expressions.Expression<Func<T, TValue>> expression) { var item = new Dictionary<string, object?> { ["field"] = ExpressionName.Of(expression) }; ListOf(this.Options, "items").Add(item); return new DataSourceAggregateDescriptorBuilder(item); }
    /// <summary>
    /// memberType is ignored here, as in the group factory. Kendo keeps it on the aggregate
    /// descriptor.
    /// </summary>
    public DataSourceAggregateDescriptorBuilder Add(string memberName, Type memberType) { var item = new Dictionary<string, object?> { ["field"] = memberName }; ListOf(this.Options, "items").Add(item); return new DataSourceAggregateDescriptorBuilder(item); }
}

public class DataSourceAggregateDescriptorBuilder : OptionsBuilder<DataSourceAggregateDescriptorBuilder>
{
    public DataSourceAggregateDescriptorBuilder(IDictionary<string, object?> options) : base(options) { }
    public DataSourceAggregateDescriptorBuilder Count() => this.Set("count", true);
    public DataSourceAggregateDescriptorBuilder Sum() => this.Set("sum", true);
    public DataSourceAggregateDescriptorBuilder Average() => this.Set("average", true);
    public DataSourceAggregateDescriptorBuilder Min() => this.Set("min", true);
    public DataSourceAggregateDescriptorBuilder Max() => this.Set("max", true);
}

public class DataSourceFilterDescriptorFactory<T> : OptionsBuilder<DataSourceFilterDescriptorFactory<T>>
{
    public DataSourceFilterDescriptorFactory(IDictionary<string, object?> options) : base(options) { }
    /// <summary>
    /// filterOperator.ToString() stores the enum name, such as "IsEqualTo". Kendo writes the data
    /// source's short operator codes, such as "eq", which the string builder below does use.
    /// </summary>
    public DataSourceFilterDescriptorFactory<T> Add<TValue>(System.Linq.Expressions.Expression<Func<T, TValue>> expression, FilterOperator filterOperator, object? value) => this.AddTo("items", new Dictionary<string, object?> { ["field"] = ExpressionName.Of(expression), ["operator"] = filterOperator.ToString(), ["value"] = value });
    public DataSourceFilterDescriptorFactory<T> Add(string member, FilterOperator filterOperator, object? value) => this.AddTo("items", new Dictionary<string, object?> { ["field"] = member, ["operator"] = filterOperator.ToString(), ["value"] = value });
    public DataSourceFilterStringBuilder Add(string member) { var item = new Dictionary<string, object?> { ["field"] = member }; ListOf(this.Options, "items").Add(item); return new DataSourceFilterStringBuilder(item); }
}

public class DataSourceFilterStringBuilder : OptionsBuilder<DataSourceFilterStringBuilder>
{
    public DataSourceFilterStringBuilder(IDictionary<string, object?> options) : base(options) { }
    public DataSourceFilterStringBuilder IsEqualTo(object? value) { this.Options["operator"] = "eq"; return this.Set("value", value); }
    public DataSourceFilterStringBuilder IsNotEqualTo(object? value) { this.Options["operator"] = "neq"; return this.Set("value", value); }
    public DataSourceFilterStringBuilder Contains(object? value) { this.Options["operator"] = "contains"; return this.Set("value", value); }
}

public class DataSourceSortDescriptorFactory<T> : OptionsBuilder<DataSourceSortDescriptorFactory<T>>
{
    public DataSourceSortDescriptorFactory(IDictionary<string, object?> options) : base(options) { }
    public DataSourceSortDescriptorFactory<T> Add<TValue>(System.Linq.Expressions.Expression<Func<T, TValue>> expression) => this.AddTo("items", ExpressionName.Of(expression));
    public DataSourceSortDescriptorFactory<T> Add(string member) => this.AddTo("items", member);
    public DataSourceSortDescriptorFactory<T> Ascending() => this.Direction("asc");
    public DataSourceSortDescriptorFactory<T> Descending() => this.Direction("desc");
    public DataSourceSortDescriptorFactory<T> Order(System.ComponentModel.ListSortDirection direction) => direction == System.ComponentModel.ListSortDirection.Descending ? this.Descending() : this.Ascending();

    /// <summary>Gives the last added sort member its direction ({ field, dir }, as the data source reads it).</summary>
    private DataSourceSortDescriptorFactory<T> Direction(string dir)
    {
        var items = ListOf(this.Options, "items");
        if (items.Count > 0)
        {
            var field = items[^1] is IDictionary<string, object?> last ? last["field"] : items[^1];
            items[^1] = new Dictionary<string, object?> { ["field"] = field, ["dir"] = dir };
        }
        return this;
    }
}

public class FilterableOperatorsBuilder : OptionsBuilder<FilterableOperatorsBuilder>
{
    public FilterableOperatorsBuilder(IDictionary<string, object?> options) : base(options) { }
    public FilterableOperatorsBuilder ForString(Action<FilterableOperatorBuilder> configurator) => this.Configure("string", o => new FilterableOperatorBuilder(o), configurator);
    public FilterableOperatorsBuilder ForNumber(Action<FilterableOperatorBuilder> configurator) => this.Configure("number", o => new FilterableOperatorBuilder(o), configurator);
    public FilterableOperatorsBuilder ForDate(Action<FilterableOperatorBuilder> configurator) => this.Configure("date", o => new FilterableOperatorBuilder(o), configurator);
    public FilterableOperatorsBuilder ForEnums(Action<FilterableOperatorBuilder> configurator) => this.Configure("enums", o => new FilterableOperatorBuilder(o), configurator);
}

public class FilterableOperatorBuilder : OptionsBuilder<FilterableOperatorBuilder>
{
    public FilterableOperatorBuilder(IDictionary<string, object?> options) : base(options) { }
    public FilterableOperatorBuilder Clear() { this.Options.Clear(); return this; }
    public FilterableOperatorBuilder IsEqualTo(string value) => this.Set("isEqualTo", value);
    public FilterableOperatorBuilder IsNotEqualTo(string value) => this.Set("isNotEqualTo", value);
    public FilterableOperatorBuilder StartsWith(string value) => this.Set("startsWith", value);
    public FilterableOperatorBuilder EndsWith(string value) => this.Set("endsWith", value);
    public FilterableOperatorBuilder Contains(string value) => this.Set("contains", value);
    public FilterableOperatorBuilder DoesNotContain(string value) => this.Set("doesNotContain", value);
    public FilterableOperatorBuilder IsNull(string value) => this.Set("isNull", value);
    public FilterableOperatorBuilder IsNotNull(string value) => this.Set("isNotNull", value);
    public FilterableOperatorBuilder IsEmpty(string value) => this.Set("isEmpty", value);
    public FilterableOperatorBuilder IsNotEmpty(string value) => this.Set("isNotEmpty", value);
    public FilterableOperatorBuilder IsGreaterThan(string value) => this.Set("isGreaterThan", value);
    public FilterableOperatorBuilder IsGreaterThanOrEqualTo(string value) => this.Set("isGreaterThanOrEqualTo", value);
    public FilterableOperatorBuilder IsLessThan(string value) => this.Set("isLessThan", value);
    public FilterableOperatorBuilder IsLessThanOrEqualTo(string value) => this.Set("isLessThanOrEqualTo", value);
    public FilterableOperatorBuilder IsNullOrEmpty(string value) => this.Set("isNullOrEmpty", value);
    public FilterableOperatorBuilder HasNoValue(string value) => this.Set("hasNoValue", value);
    public FilterableOperatorBuilder HasValue(string value) => this.Set("hasValue", value);
}

public class ToolBarBuilder : WidgetBuilderBase<Widget, ToolBarBuilder>
{
    public ToolBarBuilder(Widget component) : base(component) { }
    public ToolBarBuilder Items(Action<ToolBarItemFactory> configurator) => this.Configure("items", o => new ToolBarItemFactory(o) { ToolBar = new ToolBarReference(this.Component) }, configurator);
    public ToolBarBuilder Resizable(bool value = true) => this.Set("resizable", value);
    public ToolBarBuilder Overflow(Action<OptionsBag> configurator) => this.Configure("overflow", o => new OptionsBag(o), configurator);
    public ToolBarBuilder Events(Action<ToolBarEventBuilder> configurator) => this.Configure("events", o => new ToolBarEventBuilder(o), configurator);
    public ToolBarBuilder Size(ComponentSize value) => this.Set("size", value);
    public ToolBarBuilder Fill(FillMode value) => this.Set("fill", value);
}

public class ToolBarItemFactory : OptionsBuilder<ToolBarItemFactory>
{
    public ToolBarItemFactory(IDictionary<string, object?> options) : base(options) { }
    /// <summary>The toolbar the items belong to (its view context and items serve the item helpers).</summary>
    public ToolBarReference? ToolBar { get; init; }
    public ToolBarItemBuilder Add() { var item = new Dictionary<string, object?>(); ListOf(this.Options, "items").Add(item); return new ToolBarItemBuilder(item); }
}

public class ToolBarItemBuilder : OptionsBuilder<ToolBarItemBuilder>
{
    public ToolBarItemBuilder(IDictionary<string, object?> options) : base(options) { }
    public ToolBarItemBuilder Type(CommandType value) => this.Set("type", value);
    public ToolBarItemBuilder Text(string value) => this.Set("text", value);
    public ToolBarItemBuilder Id(string value) => this.Set("id", value);
    public ToolBarItemBuilder SpriteCssClass(string value) => this.Set("spriteCssClass", value);
    public ToolBarItemBuilder Icon(string value) => this.Set("icon", value);
    public ToolBarItemBuilder ImageUrl(string value) => this.Set("imageUrl", value);
    public ToolBarItemBuilder Primary(bool value = true) => this.Set("primary", value);
    public ToolBarItemBuilder Click(string value) => this.Set("click", value);
    public ToolBarItemBuilder Toggle(string value) => this.Set("toggle", value);
    public ToolBarItemBuilder Togglable(bool value = true) => this.Set("togglable", value);
    public ToolBarItemBuilder Selected(bool value = true) => this.Set("selected", value);
    public ToolBarItemBuilder Enable(bool value = true) => this.Set("enable", value);
    public ToolBarItemBuilder Hidden(bool value = true) => this.Set("hidden", value);
    public ToolBarItemBuilder Group(string value) => this.Set("group", value);
    public ToolBarItemBuilder ShowText(string value) => this.Set("showText", value);
    public ToolBarItemBuilder ShowIcon(string value) => this.Set("showIcon", value);
    public ToolBarItemBuilder Url(string value) => this.Set("url", value);
    public ToolBarItemBuilder Overflow(string value) => this.Set("overflow", value);
    public ToolBarItemBuilder Overflow(ShowInOverflowPopup value) => this.Set("overflow", value.ToString().ToLowerInvariant());
    public ToolBarItemBuilder ShowText(ShowIn value) => this.Set("showText", value.ToString().ToLowerInvariant());
    public ToolBarItemBuilder ShowIcon(ShowIn value) => this.Set("showIcon", value.ToString().ToLowerInvariant());
    public ToolBarItemBuilder ThemeColor(ThemeColor value) => this.Set("themeColor", value);
    public ToolBarItemBuilder FillMode(FillMode value) => this.Set("fillMode", value);
    public ToolBarItemBuilder HtmlAttributes(object value) => this.Set("htmlAttributes", value);
    public ToolBarItemBuilder Template(string value) => this.Set("template", value);
    public ToolBarItemBuilder Template(Func<object, object> value) => this.Set("template", value(null!)?.ToString());
    public ToolBarItemBuilder Template(Microsoft.AspNetCore.Html.IHtmlContent value) => this.Set("template", value);
    public ToolBarItemBuilder MenuButtons(Action<ToolBarItemFactory> configurator) => this.Configure("menuButtons", o => new ToolBarItemFactory(o), configurator);
    public ToolBarItemBuilder Buttons(Action<ToolBarItemFactory> configurator) => this.Configure("buttons", o => new ToolBarItemFactory(o), configurator);
}

/// <summary>The toolbar an item factory fills: its view context and the items added so far.</summary>
public sealed class ToolBarReference
{
    private readonly WidgetBase toolBar;

    public ToolBarReference(WidgetBase toolBar) => this.toolBar = toolBar;

    public Microsoft.AspNetCore.Mvc.Rendering.ViewContext? ViewContext => this.toolBar.ViewContext;

    public IList<ToolBarItem> Items => this.toolBar.Options.TryGetValue("items", out var items) && items is List<object?> list
        ? list.OfType<IDictionary<string, object?>>().Select(x => new ToolBarItem(x)).ToList()
        : new List<ToolBarItem>();
}

/// <summary>One toolbar item, read from its options.</summary>
public sealed class ToolBarItem
{
    private readonly IDictionary<string, object?> options;

    public ToolBarItem(IDictionary<string, object?> options) => this.options = options;

    public CommandType? Type => this.options.TryGetValue("type", out var v) ? v as CommandType? : null;

    public string? Text => this.options.TryGetValue("text", out var v) ? v as string : null;
}
