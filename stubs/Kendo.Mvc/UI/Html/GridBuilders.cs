// Stands in for the Grid, ListView, TreeList, TreeView, DataSource and Window builders of Telerik
// UI for ASP.NET Core (Kendo.Mvc.UI.Fluent): options are recorded and the widget renders as plain HTML.
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Kendo.Mvc.UI.Fluent;

public class GridColumnFactory<T> : OptionsBuilder<GridColumnFactory<T>>
{
    public GridColumnFactory(IDictionary<string, object?> options) : base(options) { }
    /// <summary>
    /// Only the field name is recorded. The library also takes defaults such as the column title
    /// from the model's metadata.
    /// </summary>
    public GridBoundColumnBuilder<T> Bound<TValue>(System.Linq.Expressions.Expression<Func<T, TValue>> expression) => this.NewColumn(ExpressionName.Of(expression));
    public GridBoundColumnBuilder<T> Bound(string memberName) => this.NewColumn(memberName);
    /// <summary>
    /// The member type is ignored here, so the column looks the same as one from Bound(memberName).
    /// The library keeps the type as the column's member type.
    /// </summary>
    public GridBoundColumnBuilder<T> Bound(Type memberType, string memberName) => this.NewColumn(memberName);
    /// <summary>
    /// This overload drops the data and both field names and records only the field. The library
    /// stores the foreign-key values and their value and text fields, as the string overload below
    /// does here.
    /// </summary>
    public GridBoundColumnBuilder<T> ForeignKey<TValue>(System.Linq.Expressions.Expression<Func<T, TValue>> expression, System.Collections.IEnumerable data, string dataFieldValue, string dataFieldText) => this.NewColumn(ExpressionName.Of(expression));
    public GridBoundColumnBuilder<T> Template(string template) { var column = this.NewColumn(null); column.Options["template"] = template; return column; }
    /// <summary>
    /// The server template is ignored. This only adds a column with neither a field nor a template,
    /// unlike the library, which renders the template in each row.
    /// </summary>
    public GridBoundColumnBuilder<T> Template(Func<T, object> template) => this.NewColumn(null);
    public GridBoundColumnBuilder<T> Select() { var column = this.NewColumn(null); column.Options["selectable"] = true; return column; }
    public GridBoundColumnBuilder<T> ForeignKey(string memberName, System.Collections.IEnumerable data, string dataFieldValue, string dataFieldText) { var column = this.NewColumn(memberName); column.Options["values"] = data; column.Options["dataValueField"] = dataFieldValue; column.Options["dataTextField"] = dataFieldText; return column; }
    public GridBoundColumnBuilder<T> ForeignKey<TValue>(System.Linq.Expressions.Expression<Func<T, TValue>> expression, Action<DataSourceBuilder<object>> dataSource, string dataFieldValue, string dataFieldText) { var column = this.NewColumn(ExpressionName.Of(expression)); var ds = new Dictionary<string, object?>(); dataSource(new DataSourceBuilder<object>(ds)); column.Options["dataSource"] = ds; column.Options["dataValueField"] = dataFieldValue; column.Options["dataTextField"] = dataFieldText; return column; }
    public GridBoundColumnBuilder<T> Group(Action<GridBoundColumnBuilder<T>> configurator) { var column = this.NewColumn(null); configurator(column); return column; }
    public GridBoundColumnBuilder<T> Command(Action<GridActionCommandFactory<T>> configurator) { var column = this.NewColumn(null); configurator(new GridActionCommandFactory<T>(ListOf(column.Options, "command"))); return column; }
    /// <summary>
    /// The column settings are ignored, and a single empty column is added. The library adds one
    /// column for each entry in the settings list.
    /// </summary>
    public GridBoundColumnBuilder<T> LoadSettings(System.Collections.IEnumerable columns) => this.NewColumn(null);
    private GridBoundColumnBuilder<T> NewColumn(string? field) { var column = new Dictionary<string, object?>(); if (field != null) column["field"] = field; ListOf(this.Options, "items").Add(column); return new GridBoundColumnBuilder<T>(column); }
}

public class GridBoundColumnBuilder<T> : OptionsBuilder<GridBoundColumnBuilder<T>>
{
    public GridBoundColumnBuilder(IDictionary<string, object?> options) : base(options) { }
    public GridBoundColumnBuilder<T> Title(string value) => this.Set("title", value);
    /// <summary>The column's settings, read and written through its options.</summary>
    public GridColumnSettings Column => new(this.Options);
    public GridBoundColumnBuilder<T> Width(int value) => this.Set("width", value);
    public GridBoundColumnBuilder<T> Width(string value) => this.Set("width", value);
    public GridBoundColumnBuilder<T> Hidden(bool value = true) => this.Set("hidden", value);
    public GridBoundColumnBuilder<T> ClientTemplate(string value) => this.Set("clientTemplate", value);
    public GridBoundColumnBuilder<T> ClientTemplateId(string value) => this.Set("clientTemplateId", value);
    public GridBoundColumnBuilder<T> ClientGroupHeaderTemplate(string value) => this.Set("clientGroupHeaderTemplate", value);
    public GridBoundColumnBuilder<T> ClientGroupFooterTemplate(string value) => this.Set("clientGroupFooterTemplate", value);
    public GridBoundColumnBuilder<T> ClientFooterTemplate(string value) => this.Set("clientFooterTemplate", value);
    public GridBoundColumnBuilder<T> ClientHeaderTemplate(string value) => this.Set("clientHeaderTemplate", value);
    public GridBoundColumnBuilder<T> Format(string value) => this.Set("format", value);
    public GridBoundColumnBuilder<T> Sortable(bool value = true) => this.Set("sortable", value);
    public GridBoundColumnBuilder<T> Groupable(bool value = true) => this.Set("groupable", value);
    public GridBoundColumnBuilder<T> Encoded(bool value = true) => this.Set("encoded", value);
    public GridBoundColumnBuilder<T> Locked(bool value = true) => this.Set("locked", value);
    public GridBoundColumnBuilder<T> Lockable(bool value = true) => this.Set("lockable", value);
    public GridBoundColumnBuilder<T> IncludeInMenu(bool value = true) => this.Set("includeInMenu", value);
    public GridBoundColumnBuilder<T> Media(string value) => this.Set("media", value);
    public GridBoundColumnBuilder<T> MinResizableWidth(int value) => this.Set("minResizableWidth", value);
    public GridBoundColumnBuilder<T> EditorTemplateName(string value) => this.Set("editorTemplateName", value);
    public GridBoundColumnBuilder<T> HtmlAttributes(object value) => this.Set("htmlAttributes", value);
    /// <summary>The attributes for the column's cells, and also for its header when <paramref name="header"/> is set.</summary>
    public GridBoundColumnBuilder<T> HtmlAttributes(object value, bool header) { this.Set("htmlAttributes", value); return header ? this.Set("headerAttributes", value) : this; }
    public GridBoundColumnBuilder<T> Visible(bool value = true) => this.Set("visible", value);
    public GridBoundColumnBuilder<T> HeaderHtmlAttributes(object value) => this.Set("headerHtmlAttributes", value);
    public GridBoundColumnBuilder<T> FooterHtmlAttributes(object value) => this.Set("footerHtmlAttributes", value);
    public GridBoundColumnBuilder<T> Exportable(bool value = true) => this.Set("exportable", value);
    public GridBoundColumnBuilder<T> Editable(string value) => this.Set("editable", value);
    public GridBoundColumnBuilder<T> Filterable(bool value = true) => this.Set("filterable", value);
    public GridBoundColumnBuilder<T> Filterable(Action<GridBoundColumnFilterableBuilder> configurator) => this.Configure("filterable", o => new GridBoundColumnFilterableBuilder(o), configurator);
    /// <summary>
    /// The server template is ignored, and nothing is recorded. The library uses it to render the
    /// column's cells.
    /// </summary>
    public GridBoundColumnBuilder<T> Template(Func<T, object> template) => this;
    public GridBoundColumnBuilder<T> Template(string value) => this.Set("template", value);
    public GridBoundColumnBuilder<T> Columns(Action<GridColumnFactory<T>> configurator) => this.Configure("columns", o => new GridColumnFactory<T>(o), configurator);
    public GridBoundColumnBuilder<T> Selectable(bool value = true) => this.Set("selectable", value);
    public GridBoundColumnBuilder<T> Field(string value) => this.Set("field", value);
    public GridBoundColumnBuilder<T> Expandable(bool value = true) => this.Set("expandable", value);
}

public class GridBoundColumnFilterableBuilder : OptionsBuilder<GridBoundColumnFilterableBuilder>
{
    public GridBoundColumnFilterableBuilder(IDictionary<string, object?> options) : base(options) { }
    public GridBoundColumnFilterableBuilder Multi(bool value = true) => this.Set("multi", value);
    public GridBoundColumnFilterableBuilder Search(bool value = true) => this.Set("search", value);
    public GridBoundColumnFilterableBuilder CheckAll(bool value = true) => this.Set("checkAll", value);
    public GridBoundColumnFilterableBuilder Extra(bool value = true) => this.Set("extra", value);
    public GridBoundColumnFilterableBuilder UI(string value) => this.Set("uI", value);
    public GridBoundColumnFilterableBuilder Operators(Action<FilterableOperatorsBuilder> configurator) => this.Configure("operators", o => new FilterableOperatorsBuilder(o), configurator);
    public GridBoundColumnFilterableBuilder Cell(Action<OptionsBag> configurator) => this.Configure("cell", o => new OptionsBag(o), configurator);
    public GridBoundColumnFilterableBuilder ItemTemplate(string value) => this.Set("itemTemplate", value);
    public GridBoundColumnFilterableBuilder Enabled(bool value = true) => this.Set("enabled", value);
}

public class GridActionCommandFactory<T> : OptionsBuilder<GridActionCommandFactory<T>>
{
    public GridActionCommandFactory(IDictionary<string, object?> options) : base(options) { }
    public GridCustomActionCommandBuilder Custom(string name) { var item = new Dictionary<string, object?> { ["name"] = name }; this.Commands.Add(item); return new GridCustomActionCommandBuilder(item); }
    /// <summary>
    /// Edit, Destroy and Select here are plain custom commands with fixed names, so they offer only
    /// the custom builder's options. The library gives the edit command its own builder, for
    /// example for its update and cancel texts.
    /// </summary>
    public GridCustomActionCommandBuilder Edit() => this.Custom("edit");
    public GridCustomActionCommandBuilder Destroy() => this.Custom("destroy");
    public GridCustomActionCommandBuilder Select() => this.Custom("select");
    public GridActionCommandFactory(List<object?> commands) : base(new Dictionary<string, object?>()) { this.Commands = commands; }
    private List<object?> Commands { get; }
}

public class GridCustomActionCommandBuilder : OptionsBuilder<GridCustomActionCommandBuilder>
{
    public GridCustomActionCommandBuilder(IDictionary<string, object?> options) : base(options) { }
    public GridCustomActionCommandBuilder Text(string value) => this.Set("text", value);
    public GridCustomActionCommandBuilder Click(string value) => this.Set("click", value);
    public GridCustomActionCommandBuilder IconClass(string value) => this.Set("iconClass", value);
    public GridCustomActionCommandBuilder Icon(string value) => this.Set("icon", value);
    public GridCustomActionCommandBuilder HtmlAttributes(object value) => this.Set("htmlAttributes", value);
    public GridCustomActionCommandBuilder Visible(string value) => this.Set("visible", value);
    public GridCustomActionCommandBuilder Template(string value) => this.Set("template", value);
    /// <summary>
    /// The route values are ignored, and the address is built as plain text. For example,
    /// Action("Details", "Orders") gives "/Orders/Details", with no area, route template or query
    /// string. The library generates the URL through routing.
    /// </summary>
    public GridCustomActionCommandBuilder Action(string actionName, string controllerName, object? routeValues = null) => this.Set("url", $"/{controllerName}/{actionName}");
}

public class GridToolBarCommandFactory<T> : OptionsBuilder<GridToolBarCommandFactory<T>>
{
    public GridToolBarCommandFactory(IDictionary<string, object?> options) : base(options) { }
    /// <summary>
    /// Each command is appended to the items list as a bare name. The library returns a builder for
    /// the new command instead of the factory.
    /// </summary>
    public GridToolBarCommandFactory<T> Create() => this.AddTo("items", "create");
    public GridToolBarCommandFactory<T> Save() => this.AddTo("items", "save");
    public GridToolBarCommandFactory<T> Excel() => this.AddTo("items", "excel");
    public GridToolBarCommandFactory<T> Pdf() => this.AddTo("items", "pdf");
    public GridToolBarCommandFactory<T> Search() => this.AddTo("items", "search");
    public GridToolBarCommandFactory<T> Custom() => this.AddTo("items", "custom");
    /// <summary>
    /// The template text goes into the same items list as the command names, so it cannot be told
    /// apart from them. In the library, a toolbar template replaces the toolbar's content.
    /// </summary>
    public GridToolBarCommandFactory<T> ClientTemplate(string template) => this.AddTo("items", template);
    public GridToolBarCommandFactory<T> ClientTemplateId(string templateId) => this.AddTo("items", templateId);
    public GridToolBarCommandFactory<T> Template(string template) => this.AddTo("items", template);
    /// <summary>
    /// The Razor template is run once, with a null model, and the text it produces is added as an
    /// item. A null result adds a null item.
    /// </summary>
    public GridToolBarCommandFactory<T> Template(Func<object, object> template) => this.AddTo("items", template(null!)?.ToString());
    /// <summary>
    /// Text, HtmlAttributes, Name and IconClass record nothing here, and only return the factory.
    /// In the library, these set the text, attributes, name or icon of a toolbar command.
    /// </summary>
    public GridToolBarCommandFactory<T> Text(string text) => this;
    public GridToolBarCommandFactory<T> HtmlAttributes(object attributes) => this;
    public GridToolBarCommandFactory<T> Name(string name) => this;
    public GridToolBarCommandFactory<T> IconClass(string name) => this;
}

public class GridBuilder<T> : WidgetBuilderBase<Widget, GridBuilder<T>>
{
    public GridBuilder(Widget component) : base(component) { }
    public GridBuilder<T> Columns(Action<GridColumnFactory<T>> configurator) => this.Configure("columns", o => new GridColumnFactory<T>(o), configurator);
    public GridBuilder<T> DataSource(Action<DataSourceBuilder<T>> configurator) => this.Configure("dataSource", o => new DataSourceBuilder<T>(o), configurator);
    public GridBuilder<T> ToolBar(Action<GridToolBarCommandFactory<T>> configurator) => this.Configure("toolbar", o => new GridToolBarCommandFactory<T>(o), configurator);
    public GridBuilder<T> Events(Action<GridEventBuilder> configurator) => this.Configure("events", o => new GridEventBuilder(o), configurator);
    public GridBuilder<T> AutoBind(bool value = true) => this.Set("autoBind", value);
    public GridBuilder<T> Editable(bool value = true) => this.Set("editable", value);
    public GridBuilder<T> Editable(Action<OptionsBag> configurator) => this.Configure("editable", o => new OptionsBag(o), configurator);
    public GridBuilder<T> Editable(GridEditMode mode) => this.Set("editable", mode);
    public GridBuilder<T> NoRecords(string template) => this.Set("noRecords", template);
    public GridBuilder<T> NoRecords(bool value = true) => this.Set("noRecords", value);
    public GridBuilder<T> NoRecords(Action<OptionsBag> configurator) => this.Configure("noRecords", o => new OptionsBag(o), configurator);
    public GridBuilder<T> Sortable(bool value = true) => this.Set("sortable", value);
    public GridBuilder<T> Sortable(Action<GridSortSettingsBuilder> configurator) => this.Configure("sortable", o => new GridSortSettingsBuilder(o), configurator);
    public GridBuilder<T> Pageable(bool value = true) => this.Set("pageable", value);
    public GridBuilder<T> Pageable(Action<PagerBuilderSettings> configurator) => this.Configure("pageable", o => new PagerBuilderSettings(o), configurator);
    public GridBuilder<T> Filterable(bool value = true) => this.Set("filterable", value);
    public GridBuilder<T> Filterable(Action<GridFilterableSettingsBuilder> configurator) => this.Configure("filterable", o => new GridFilterableSettingsBuilder(o), configurator);
    public GridBuilder<T> ColumnMenu(bool value = true) => this.Set("columnMenu", value);
    public GridBuilder<T> ColumnMenu(Action<GridColumnMenuSettingsBuilder> configurator) => this.Configure("columnMenu", o => new GridColumnMenuSettingsBuilder(o), configurator);
    public GridBuilder<T> Reorderable(bool value = true) => this.Set("reorderable", value);
    public GridBuilder<T> Reorderable(Action<GridColumnsSettingBuilder> configurator) => this.Configure("reorderable", o => new GridColumnsSettingBuilder(o), configurator);
    public GridBuilder<T> Resizable(bool value = true) => this.Set("resizable", value);
    public GridBuilder<T> Resizable(Action<GridColumnsSettingBuilder> configurator) => this.Configure("resizable", o => new GridColumnsSettingBuilder(o), configurator);
    public GridBuilder<T> Groupable(bool value = true) => this.Set("groupable", value);
    public GridBuilder<T> Groupable(Action<OptionsBag> configurator) => this.Configure("groupable", o => new OptionsBag(o), configurator);
    public GridBuilder<T> Selectable(bool value = true) => this.Set("selectable", value);
    public GridBuilder<T> Selectable(Action<GridSelectionSettingsBuilder> configurator) => this.Configure("selectable", o => new GridSelectionSettingsBuilder(o), configurator);
    public GridBuilder<T> Scrollable(bool value = true) => this.Set("scrollable", value);
    public GridBuilder<T> Scrollable(Action<OptionsBag> configurator) => this.Configure("scrollable", o => new OptionsBag(o), configurator);
    public GridBuilder<T> Navigatable(bool value = true) => this.Set("navigatable", value);
    public GridBuilder<T> PersistSelection(bool value = true) => this.Set("persistSelection", value);
    public GridBuilder<T> Height(int value) => this.Set("height", value);
    public GridBuilder<T> Height(string value) => this.Set("height", value);
    public GridBuilder<T> ClientDetailTemplateId(string value) => this.Set("clientDetailTemplateId", value);
    public GridBuilder<T> ClientRowTemplate(string value) => this.Set("clientRowTemplate", value);
    public GridBuilder<T> ClientAltRowTemplate(string value) => this.Set("clientAltRowTemplate", value);
    public GridBuilder<T> Mobile(bool value = true) => this.Set("mobile", value);
    public GridBuilder<T> AllowCopy(bool value = true) => this.Set("allowCopy", value);
    public GridBuilder<T> Excel(Action<GridExcelBuilder> configurator) => this.Configure("excel", o => new GridExcelBuilder(o), configurator);
    public GridBuilder<T> Pdf(Action<GridPdfBuilder> configurator) => this.Configure("pdf", o => new GridPdfBuilder(o), configurator);
    public GridBuilder<T> BindTo(IEnumerable<T> data) => this.Set("data", data);
    public GridBuilder<T> Search(Action<OptionsBag> configurator) => this.Configure("search", o => new OptionsBag(o), configurator);
    public GridBuilder<T> Size(ComponentSize size) => this.Set("size", size);
}

public class GridSortSettingsBuilder : OptionsBuilder<GridSortSettingsBuilder>
{
    public GridSortSettingsBuilder(IDictionary<string, object?> options) : base(options) { }
    public GridSortSettingsBuilder SortMode(GridSortMode value) => this.Set("sortMode", value);
    public GridSortSettingsBuilder AllowUnsort(bool value = true) => this.Set("allowUnsort", value);
    public GridSortSettingsBuilder ShowIndexes(bool value = true) => this.Set("showIndexes", value);
    public GridSortSettingsBuilder Enabled(bool value = true) => this.Set("enabled", value);
}

public class GridFilterableSettingsBuilder : OptionsBuilder<GridFilterableSettingsBuilder>
{
    public GridFilterableSettingsBuilder(IDictionary<string, object?> options) : base(options) { }
    public GridFilterableSettingsBuilder Mode(GridFilterMode value) => this.Set("mode", value);
    public GridFilterableSettingsBuilder Extra(bool value = true) => this.Set("extra", value);
    public GridFilterableSettingsBuilder Enabled(bool value = true) => this.Set("enabled", value);
    public GridFilterableSettingsBuilder Operators(Action<FilterableOperatorsBuilder> configurator) => this.Configure("operators", o => new FilterableOperatorsBuilder(o), configurator);
    public GridFilterableSettingsBuilder Messages(Action<OptionsBag> configurator) => this.Configure("messages", o => new OptionsBag(o), configurator);
}

public class GridColumnMenuSettingsBuilder : OptionsBuilder<GridColumnMenuSettingsBuilder>
{
    public GridColumnMenuSettingsBuilder(IDictionary<string, object?> options) : base(options) { }
    public GridColumnMenuSettingsBuilder Columns(bool value = true) => this.Set("columns", value);
    public GridColumnMenuSettingsBuilder Columns(Action<GridColumnsSettingBuilder> configurator) => this.Configure("columns", o => new GridColumnsSettingBuilder(o), configurator);
    public GridColumnMenuSettingsBuilder Filterable(bool value = true) => this.Set("filterable", value);
    public GridColumnMenuSettingsBuilder Sortable(bool value = true) => this.Set("sortable", value);
    public GridColumnMenuSettingsBuilder ComponentType(string value) => this.Set("componentType", value);
    public GridColumnMenuSettingsBuilder Enabled(bool value = true) => this.Set("enabled", value);
}

public class GridColumnsSettingBuilder : OptionsBuilder<GridColumnsSettingBuilder>
{
    public GridColumnsSettingBuilder(IDictionary<string, object?> options) : base(options) { }
    public GridColumnsSettingBuilder Columns(bool value = true) => this.Set("columns", value);
    public GridColumnsSettingBuilder Rows(bool value = true) => this.Set("rows", value);
    public GridColumnsSettingBuilder Sort(string value) => this.Set("sort", value);
}

public class GridSelectionSettingsBuilder : OptionsBuilder<GridSelectionSettingsBuilder>
{
    public GridSelectionSettingsBuilder(IDictionary<string, object?> options) : base(options) { }
    public GridSelectionSettingsBuilder Mode(GridSelectionMode value) => this.Set("mode", value);
    public GridSelectionSettingsBuilder Type(GridSelectionType value) => this.Set("type", value);
    public GridSelectionSettingsBuilder Enabled(bool value = true) => this.Set("enabled", value);
    public GridSelectionSettingsBuilder DragToSelect(bool value = true) => this.Set("dragToSelect", value);
}

public class PagerBuilderSettings : OptionsBuilder<PagerBuilderSettings>
{
    public PagerBuilderSettings(IDictionary<string, object?> options) : base(options) { }
    public PagerBuilderSettings PageSizes(bool value = true) => this.Set("pageSizes", value);
    public PagerBuilderSettings PageSizes(System.Collections.IEnumerable value) => this.Set("pageSizes", value);
    public PagerBuilderSettings Refresh(bool value = true) => this.Set("refresh", value);
    public PagerBuilderSettings ButtonCount(int value) => this.Set("buttonCount", value);
    public PagerBuilderSettings Input(bool value = true) => this.Set("input", value);
    public PagerBuilderSettings Info(bool value = true) => this.Set("info", value);
    public PagerBuilderSettings Numeric(bool value = true) => this.Set("numeric", value);
    public PagerBuilderSettings PreviousNext(bool value = true) => this.Set("previousNext", value);
    public PagerBuilderSettings Responsive(bool value = true) => this.Set("responsive", value);
    public PagerBuilderSettings AlwaysVisible(bool value = true) => this.Set("alwaysVisible", value);
    public PagerBuilderSettings Enabled(bool value = true) => this.Set("enabled", value);
    public PagerBuilderSettings Position(string value) => this.Set("position", value);
    public PagerBuilderSettings Messages(Action<OptionsBag> configurator) => this.Configure("messages", o => new OptionsBag(o), configurator);
}

public class GridExcelBuilder : OptionsBuilder<GridExcelBuilder>
{
    public GridExcelBuilder(IDictionary<string, object?> options) : base(options) { }
    public GridExcelBuilder AllPages(bool value = true) => this.Set("allPages", value);
    public GridExcelBuilder Filterable(bool value = true) => this.Set("filterable", value);
    public GridExcelBuilder FileName(string value) => this.Set("fileName", value);
    public GridExcelBuilder ProxyURL(string value) => this.Set("proxyURL", value);
    public GridExcelBuilder ForceProxy(bool value = true) => this.Set("forceProxy", value);
}

public class GridPdfBuilder : OptionsBuilder<GridPdfBuilder>
{
    public GridPdfBuilder(IDictionary<string, object?> options) : base(options) { }
    public GridPdfBuilder AllPages(bool value = true) => this.Set("allPages", value);
    public GridPdfBuilder AvoidLinks(bool value = true) => this.Set("avoidLinks", value);
    public GridPdfBuilder PaperSize(string value) => this.Set("paperSize", value);
    public GridPdfBuilder Landscape(bool value = true) => this.Set("landscape", value);
    public GridPdfBuilder RepeatHeaders(bool value = true) => this.Set("repeatHeaders", value);
    public GridPdfBuilder Scale(double value) => this.Set("scale", value);
    public GridPdfBuilder TemplateId(string value) => this.Set("templateId", value);
    public GridPdfBuilder FileName(string value) => this.Set("fileName", value);
    public GridPdfBuilder ProxyURL(string value) => this.Set("proxyURL", value);
    public GridPdfBuilder Margin(string top, string right, string bottom, string left) => this.Set("margin", new[] { top, right, bottom, left });
}

public class ListViewBuilder<T> : WidgetBuilderBase<Widget, ListViewBuilder<T>>
{
    public ListViewBuilder(Widget component) : base(component) { }
    public ListViewBuilder<T> DataSource(Action<DataSourceBuilder<T>> configurator) => this.Configure("dataSource", o => new DataSourceBuilder<T>(o), configurator);
    public ListViewBuilder<T> Events(Action<ListViewEventBuilder> configurator) => this.Configure("events", o => new ListViewEventBuilder(o), configurator);
    public ListViewBuilder<T> AutoBind(bool value = true) => this.Set("autoBind", value);
    public ListViewBuilder<T> ClientTemplateId(string value) => this.Set("clientTemplateId", value);
    public ListViewBuilder<T> ClientAltTemplateId(string value) => this.Set("clientAltTemplateId", value);
    public ListViewBuilder<T> EditTemplateId(string value) => this.Set("editTemplateId", value);
    public ListViewBuilder<T> Pageable(bool value = true) => this.Set("pageable", value);
    public ListViewBuilder<T> Pageable(Action<PagerBuilderSettings> configurator) => this.Configure("pageable", o => new PagerBuilderSettings(o), configurator);
    public ListViewBuilder<T> Selectable(bool value = true) => this.Set("selectable", value);
    public ListViewBuilder<T> Selectable(ListViewSelectionMode mode) => this.Set("selectable", mode);
    public ListViewBuilder<T> Selectable(ListBoxSelectable mode) => this.Set("selectable", mode);
    public ListViewBuilder<T> Selectable(Action<OptionsBag> configurator) => this.Configure("selectable", o => new OptionsBag(o), configurator);
    public ListViewBuilder<T> TagName(string tagName) { this.Component.TagName = tagName; return this; }
    public ListViewBuilder<T> Navigatable(bool value = true) => this.Set("navigatable", value);
    public ListViewBuilder<T> Bordered(bool value = true) => this.Set("bordered", value);
    public ListViewBuilder<T> Borders(string value) => this.Set("borders", value);
    public ListViewBuilder<T> Layout(string value) => this.Set("layout", value);
    public ListViewBuilder<T> Scrollable(bool value = true) => this.Set("scrollable", value);
    public ListViewBuilder<T> Height(int value) => this.Set("height", value);
    public ListViewBuilder<T> BindTo(IEnumerable<T> data) => this.Set("data", data);
}

public class TreeListBuilder<T> : WidgetBuilderBase<Widget, TreeListBuilder<T>>
{
    public TreeListBuilder(Widget component) : base(component) { }
    public TreeListBuilder<T> Columns(Action<GridColumnFactory<T>> configurator) => this.Configure("columns", o => new GridColumnFactory<T>(o), configurator);
    public TreeListBuilder<T> DataSource(Action<DataSourceBuilder<T>> configurator) => this.Configure("dataSource", o => new DataSourceBuilder<T>(o), configurator);
    public TreeListBuilder<T> Events(Action<TreeListEventBuilder> configurator) => this.Configure("events", o => new TreeListEventBuilder(o), configurator);
    public TreeListBuilder<T> AutoBind(bool value = true) => this.Set("autoBind", value);
    public TreeListBuilder<T> Sortable(bool value = true) => this.Set("sortable", value);
    public TreeListBuilder<T> Filterable(bool value = true) => this.Set("filterable", value);
    public TreeListBuilder<T> Selectable(bool value = true) => this.Set("selectable", value);
    public TreeListBuilder<T> Resizable(bool value = true) => this.Set("resizable", value);
    public TreeListBuilder<T> Reorderable(bool value = true) => this.Set("reorderable", value);
    public TreeListBuilder<T> Scrollable(bool value = true) => this.Set("scrollable", value);
    public TreeListBuilder<T> Height(int value) => this.Set("height", value);
    public TreeListBuilder<T> Navigatable(bool value = true) => this.Set("navigatable", value);
    public TreeListBuilder<T> ColumnMenu(bool value = true) => this.Set("columnMenu", value);
    public TreeListBuilder<T> Toolbar(Action<GridToolBarCommandFactory<T>> configurator) => this.Configure("toolbar", o => new GridToolBarCommandFactory<T>(o), configurator);
}

public class TreeViewBuilder : WidgetBuilderBase<Widget, TreeViewBuilder>
{
    public TreeViewBuilder(Widget component) : base(component) { }
    public TreeViewBuilder BindTo(object value) => this.Set("bindTo", value);
    public TreeViewBuilder BindTo(IEnumerable<TreeViewItemModel> items) => this.Set("items", items);
    public TreeViewBuilder BindTo(System.Collections.IEnumerable data, Action<NavigationBindingFactory<TreeViewItemModel>> mappings) { var factory = new NavigationBindingFactory<TreeViewItemModel>(); mappings(factory); return this.Set("items", factory.Build(data, i => i.Items)); }
    public TreeViewBuilder DataSpriteCssClassField(string value) => this.Set("dataSpriteCssClassField", value);
    public TreeViewBuilder DataTextField(string value) => this.Set("dataTextField", value);
    public TreeViewBuilder DataUrlField(string value) => this.Set("dataUrlField", value);
    public TreeViewBuilder DataImageUrlField(string value) => this.Set("dataImageUrlField", value);
    public TreeViewBuilder Events(Action<TreeViewEventBuilder> configurator) => this.Configure("events", o => new TreeViewEventBuilder(o), configurator);
    public TreeViewBuilder ExpandAll(bool value = true) => this.Set("expandAll", value);
    public TreeViewBuilder TemplateId(string value) => this.Set("templateId", value);
    public TreeViewBuilder Template(string value) => this.Set("template", value);
    public TreeViewBuilder Checkboxes(bool value = true) => this.Set("checkboxes", value);
    public TreeViewBuilder Checkboxes(Action<DropDownTreeCheckboxesBuilder> configurator) => this.Configure("checkboxes", o => new DropDownTreeCheckboxesBuilder(o), configurator);
    public TreeViewBuilder DragAndDrop(bool value = true) => this.Set("dragAndDrop", value);
    public TreeViewBuilder LoadOnDemand(bool value = true) => this.Set("loadOnDemand", value);
    public TreeViewBuilder AutoBind(bool value = true) => this.Set("autoBind", value);
    public TreeViewBuilder AutoScroll(bool value = true) => this.Set("autoScroll", value);
    public TreeViewBuilder Animation(bool value = true) => this.Set("animation", value);
    public TreeViewBuilder DataSource(Action<HierarchicalDataSourceBuilder> configurator) => this.Configure("dataSource", o => new HierarchicalDataSourceBuilder(o), configurator);
    public TreeViewBuilder Items(Action<MenuItemFactory> configurator) => this.Configure("items", o => new MenuItemFactory(o), configurator);
}

public class DataSourceWidgetBuilder : WidgetBuilderBase<Widget, DataSourceWidgetBuilder>
{
    public DataSourceWidgetBuilder(Widget component) : base(component) { }
    /// <summary>
    /// The aspnetmvc-ajax type is set in the widget's own options, next to the "dataSource" entry
    /// that the configurator fills rather than inside it. The library's Ajax data source carries
    /// the type within its own settings.
    /// </summary>
    public DataSourceWidgetBuilder Ajax(Action<DataSourceBuilder<object>> configurator) { this.Set("type", "aspnetmvc-ajax"); return this.Configure("dataSource", o => new DataSourceBuilder<object>(o), configurator); }
    public DataSourceWidgetBuilder Custom(Action<DataSourceBuilder<object>> configurator) => this.Configure("dataSource", o => new DataSourceBuilder<object>(o), configurator);
}

public class WindowBuilder : WidgetBuilderBase<Widget, WindowBuilder>
{
    public WindowBuilder(Widget component) : base(component) { }
    public WindowBuilder Title(string value) => this.Set("title", value);
    public WindowBuilder Title(bool value) => this.Set("title", value);
    public WindowBuilder Visible(bool value = true) => this.Set("visible", value);
    public WindowBuilder Modal(bool value = true) => this.Set("modal", value);
    public WindowBuilder Draggable(bool value = true) => this.Set("draggable", value);
    public WindowBuilder Resizable(bool value = true) => this.Set("resizable", value);
    public WindowBuilder Width(int value) => this.Set("width", value);
    public WindowBuilder Height(int value) => this.Set("height", value);
    public WindowBuilder Actions(Action<OptionsBag> configurator) => this.Configure("actions", o => new OptionsBag(o), configurator);
    public WindowBuilder Events(Action<WindowEventBuilder> configurator) => this.Configure("events", o => new WindowEventBuilder(o), configurator);
    public WindowBuilder Iframe(bool value = true) => this.Set("iframe", value);
    public WindowBuilder Pinned(bool value = true) => this.Set("pinned", value);
    public WindowBuilder Scrollable(bool value = true) => this.Set("scrollable", value);
    public WindowBuilder AutoFocus(bool value = true) => this.Set("autoFocus", value);
    public WindowBuilder Content(string value) { this.Component.Content = new HtmlString(value); return this; }
    /// <summary>
    /// The template is run immediately, with a null model, and its text becomes the window's
    /// content. A null result gives an HtmlString of null. The library keeps the template and
    /// renders it inside the window.
    /// </summary>
    public WindowBuilder Content(Func<object, object> value) { this.Component.Content = new HtmlString(value(null!)?.ToString()); return this; }
    /// <summary>
    /// The route values are ignored, and the URL is simply "/{controller}/{action}", for example
    /// "/Home/About". The library generates it through routing.
    /// </summary>
    public WindowBuilder LoadContentFrom(string actionName, string controllerName, object? routeValues = null) => this.Set("content", $"/{controllerName}/{actionName}");
    public WindowBuilder LoadContentFrom(string url) => this.Set("content", url);
}

/// <summary>Settings of a grid column, kept in the column's options.</summary>
public class GridColumnSettings
{
    private readonly IDictionary<string, object?> options;
    /// <summary>
    /// Unlike the library's settings class, which holds values of its own, this one reads and
    /// writes the column's options dictionary directly. Setting Title therefore changes the column
    /// itself.
    /// </summary>
    public GridColumnSettings(IDictionary<string, object?> options) => this.options = options;
    public string? Title { get => this.options.TryGetValue("title", out var v) ? v as string : null; set => this.options["title"] = value; }
    /// <summary>
    /// Any stored value is read back as text. For example, after Width(120) on the column builder,
    /// this returns "120", and with no width recorded, it returns null.
    /// </summary>
    public string? Width { get => this.options.TryGetValue("width", out var v) ? v?.ToString() : null; set => this.options["width"] = value; }
}
