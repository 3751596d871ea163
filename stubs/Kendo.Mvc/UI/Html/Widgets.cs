// Stands in for the widget builders of Telerik UI for ASP.NET Core (Kendo.Mvc.UI.Fluent):
// every fluent call records its option; the widget renders as plain HTML (see WidgetBase).
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Kendo.Mvc.UI.Fluent;

public class ButtonBuilder : WidgetBuilderBase<Widget, ButtonBuilder>
{
    public ButtonBuilder(Widget component) : base(component) { }
    public ButtonBuilder Content(string value) => this.Set("content", value);
    public ButtonBuilder Content(Func<object, object> content) => this.Content(content(null!)?.ToString() ?? string.Empty);
    public ButtonBuilder Enable(bool value = true) => this.Set("enable", value);
    public ButtonBuilder Events(Action<ButtonEventBuilder> configurator) => this.Configure("events", o => new ButtonEventBuilder(o), configurator);
    public ButtonBuilder FillMode(FillMode value) => this.Set("fillMode", value);
    public ButtonBuilder FillMode(ButtonFillMode value) => this.Set("fillMode", value);
    public ButtonBuilder Size(ComponentSize value) => this.Set("size", value);
    public ButtonBuilder Rounded(Rounded value) => this.Set("rounded", value);
    public ButtonBuilder Icon(string value) => this.Set("icon", value);
    public ButtonBuilder IconClass(string value) => this.Set("iconClass", value);
    public ButtonBuilder SpriteCssClass(string value) => this.Set("spriteCssClass", value);
    public ButtonBuilder ImageUrl(string value) => this.Set("imageUrl", value);
    public ButtonBuilder Tag(string value) => this.Set("tag", value);
    public ButtonBuilder ThemeColor(ThemeColor value) => this.Set("themeColor", value);
    public ButtonBuilder Badge(Action<ButtonBadgeBuilder> configurator) => this.Configure("badge", o => new ButtonBadgeBuilder(o), configurator);
}

public class ButtonBadgeBuilder : OptionsBuilder<ButtonBadgeBuilder>
{
    public ButtonBadgeBuilder(IDictionary<string, object?> options) : base(options) { }
    public ButtonBadgeBuilder Text(string value) => this.Set("text", value);
    public ButtonBadgeBuilder Visible(bool value = true) => this.Set("visible", value);
    public ButtonBadgeBuilder ThemeColor(ThemeColor value) => this.Set("themeColor", value);
}

public class ButtonGroupItemFactory : OptionsBuilder<ButtonGroupItemFactory>
{
    public ButtonGroupItemFactory(IDictionary<string, object?> options) : base(options) { }
    public ButtonGroupItemBuilder Add() { var item = new Dictionary<string, object?>(); ListOf(this.Options, "items").Add(item); return new ButtonGroupItemBuilder(item); }
}

public class ButtonGroupItemBuilder : OptionsBuilder<ButtonGroupItemBuilder>
{
    public ButtonGroupItemBuilder(IDictionary<string, object?> options) : base(options) { }
    public ButtonGroupItemBuilder Text(string value) => this.Set("text", value);
    public ButtonGroupItemBuilder Icon(string value) => this.Set("icon", value);
    public ButtonGroupItemBuilder IconClass(string value) => this.Set("iconClass", value);
    public ButtonGroupItemBuilder Selected(bool value = true) => this.Set("selected", value);
    public ButtonGroupItemBuilder Enabled(bool value = true) => this.Set("enabled", value);
    public ButtonGroupItemBuilder Badge(string value) => this.Set("badge", value);
    public ButtonGroupItemBuilder HtmlAttributes(object value) => this.Set("htmlAttributes", value);
}

public class ButtonGroupBuilder : WidgetBuilderBase<Widget, ButtonGroupBuilder>
{
    public ButtonGroupBuilder(Widget component) : base(component) { }
    public ButtonGroupBuilder Items(Action<ButtonGroupItemFactory> configurator) => this.Configure("items", o => new ButtonGroupItemFactory(o), configurator);
    public ButtonGroupBuilder Events(Action<ButtonGroupEventBuilder> configurator) => this.Configure("events", o => new ButtonGroupEventBuilder(o), configurator);
    public ButtonGroupBuilder Selection(string value) => this.Set("selection", value);
    public ButtonGroupBuilder Index(int value) => this.Set("index", value);
}

public class CheckBoxBuilder : WidgetBuilderBase<Widget, CheckBoxBuilder>
{
    public CheckBoxBuilder(Widget component) : base(component) { }
    public CheckBoxBuilder Checked(bool value = true) => this.Set("checked", value);
    public CheckBoxBuilder Enable(bool value = true) => this.Set("enable", value);
    public CheckBoxBuilder Label(string value) => this.Set("label", value);
    public CheckBoxBuilder Events(Action<CheckBoxEventBuilder> configurator) => this.Configure("events", o => new CheckBoxEventBuilder(o), configurator);
    public CheckBoxBuilder Size(ComponentSize value) => this.Set("size", value);
    public CheckBoxBuilder Rounded(Rounded value) => this.Set("rounded", value);
    public CheckBoxBuilder Value(object value) => this.Set("value", value);
}

public class TextBoxLabelSettingsBuilder<T> : OptionsBuilder<TextBoxLabelSettingsBuilder<T>>
{
    public TextBoxLabelSettingsBuilder(IDictionary<string, object?> options) : base(options) { }
    public TextBoxLabelSettingsBuilder<T> Content(string value) => this.Set("content", value);
    public TextBoxLabelSettingsBuilder<T> Floating(bool value = true) => this.Set("floating", value);
}

public class DropDownListLabelSettingsBuilder : OptionsBuilder<DropDownListLabelSettingsBuilder>
{
    public DropDownListLabelSettingsBuilder(IDictionary<string, object?> options) : base(options) { }
    public DropDownListLabelSettingsBuilder Content(string value) => this.Set("content", value);
    public DropDownListLabelSettingsBuilder Floating(bool value = true) => this.Set("floating", value);
}

public class DatePickerLabelSettingsBuilder : OptionsBuilder<DatePickerLabelSettingsBuilder>
{
    public DatePickerLabelSettingsBuilder(IDictionary<string, object?> options) : base(options) { }
    public DatePickerLabelSettingsBuilder Content(string value) => this.Set("content", value);
    public DatePickerLabelSettingsBuilder Floating(bool value = true) => this.Set("floating", value);
}

public class DateTimePickerLabelSettingsBuilder : OptionsBuilder<DateTimePickerLabelSettingsBuilder>
{
    public DateTimePickerLabelSettingsBuilder(IDictionary<string, object?> options) : base(options) { }
    public DateTimePickerLabelSettingsBuilder Content(string value) => this.Set("content", value);
    public DateTimePickerLabelSettingsBuilder Floating(bool value = true) => this.Set("floating", value);
}

public class TextAreaLabelSettingsBuilder : OptionsBuilder<TextAreaLabelSettingsBuilder>
{
    public TextAreaLabelSettingsBuilder(IDictionary<string, object?> options) : base(options) { }
    public TextAreaLabelSettingsBuilder Content(string value) => this.Set("content", value);
    public TextAreaLabelSettingsBuilder Floating(bool value = true) => this.Set("floating", value);
}

public class NumericTextBoxLabelSettingsBuilder<T> : OptionsBuilder<NumericTextBoxLabelSettingsBuilder<T>>
{
    public NumericTextBoxLabelSettingsBuilder(IDictionary<string, object?> options) : base(options) { }
    public NumericTextBoxLabelSettingsBuilder<T> Content(string value) => this.Set("content", value);
    public NumericTextBoxLabelSettingsBuilder<T> Floating(bool value = true) => this.Set("floating", value);
}

public class MultiSelectLabelSettingsBuilder : OptionsBuilder<MultiSelectLabelSettingsBuilder>
{
    public MultiSelectLabelSettingsBuilder(IDictionary<string, object?> options) : base(options) { }
    public MultiSelectLabelSettingsBuilder Content(string value) => this.Set("content", value);
    public MultiSelectLabelSettingsBuilder Floating(bool value = true) => this.Set("floating", value);
}

public class DropDownTreeLabelSettingsBuilder : OptionsBuilder<DropDownTreeLabelSettingsBuilder>
{
    public DropDownTreeLabelSettingsBuilder(IDictionary<string, object?> options) : base(options) { }
    public DropDownTreeLabelSettingsBuilder Content(string value) => this.Set("content", value);
    public DropDownTreeLabelSettingsBuilder Floating(bool value = true) => this.Set("floating", value);
}

public class AutoCompleteLabelSettingsBuilder : OptionsBuilder<AutoCompleteLabelSettingsBuilder>
{
    public AutoCompleteLabelSettingsBuilder(IDictionary<string, object?> options) : base(options) { }
    public AutoCompleteLabelSettingsBuilder Content(string value) => this.Set("content", value);
    public AutoCompleteLabelSettingsBuilder Floating(bool value = true) => this.Set("floating", value);
}

public class ChipListBuilder : WidgetBuilderBase<Widget, ChipListBuilder>
{
    public ChipListBuilder(Widget component) : base(component) { }
    public ChipListBuilder Events(Action<ChipListEventBuilder> configurator) => this.Configure("events", o => new ChipListEventBuilder(o), configurator);
    public ChipListBuilder FillMode(FillMode value) => this.Set("fillMode", value);
    public ChipListBuilder FillMode(ChipFillMode value) => this.Set("fillMode", value);
    public ChipListBuilder Selectable(ChipListSelectableMode value) => this.Set("selectable", value);
    public ChipListBuilder ItemSize(ComponentSize value) => this.Set("itemSize", value);
    public ChipListBuilder Size(ComponentSize value) => this.Set("size", value);
    public ChipListBuilder Items(Action<ChipListItemFactory> configurator) => this.Configure("items", o => new ChipListItemFactory(o), configurator);
    public ChipListBuilder Selectable(ChipListSelection value) => this.Set("selectable", value);
    public ChipListBuilder Selectable(string value) => this.Set("selectable", value);
}

public class ChipListItemFactory : OptionsBuilder<ChipListItemFactory>
{
    public ChipListItemFactory(IDictionary<string, object?> options) : base(options) { }
    public ChipListItemBuilder Add() { var item = new Dictionary<string, object?>(); ListOf(this.Options, "items").Add(item); return new ChipListItemBuilder(item); }
}

public class ChipListItemBuilder : OptionsBuilder<ChipListItemBuilder>
{
    public ChipListItemBuilder(IDictionary<string, object?> options) : base(options) { }
    public ChipListItemBuilder Label(string value) => this.Set("label", value);
    public ChipListItemBuilder Icon(string value) => this.Set("icon", value);
    public ChipListItemBuilder Selected(bool value = true) => this.Set("selected", value);
    public ChipListItemBuilder Removable(bool value = true) => this.Set("removable", value);
    public ChipListItemBuilder Enabled(bool value = true) => this.Set("enabled", value);
    public ChipListItemBuilder ThemeColor(ThemeColor value) => this.Set("themeColor", value);
    public ChipListItemBuilder FillMode(FillMode value) => this.Set("fillMode", value);
    public ChipListItemBuilder Attributes(object value) => this.Set("attributes", value);
    public ChipListItemBuilder HtmlAttributes(object value) => this.Set("htmlAttributes", value);
    public ChipListItemBuilder Attributes(IDictionary<string, object> value) => this.Set("attributes", value);
}

public class ComboBoxBuilder : WidgetBuilderBase<Widget, ComboBoxBuilder>
{
    public ComboBoxBuilder(Widget component) : base(component) { }
    public ComboBoxBuilder BindTo(object value) => this.Set("bindTo", value);
    public ComboBoxBuilder AutoBind(bool value = true) => this.Set("autoBind", value);
    public ComboBoxBuilder Events(Action<ComboBoxEventBuilder> configurator) => this.Configure("events", o => new ComboBoxEventBuilder(o), configurator);
    public ComboBoxBuilder Filter(FilterType value) => this.Set("filter", value);
    public ComboBoxBuilder Filter(string value) => this.Set("filter", value);
    public ComboBoxBuilder Template(string value) => this.Set("template", value);
    public ComboBoxBuilder DataTextField(string value) => this.Set("dataTextField", value);
    public ComboBoxBuilder DataValueField(string value) => this.Set("dataValueField", value);
    public ComboBoxBuilder Placeholder(string value) => this.Set("placeholder", value);
    public ComboBoxBuilder Value(string value) => this.Set("value", value);
    public ComboBoxBuilder Suggest(bool value = true) => this.Set("suggest", value);
    public ComboBoxBuilder MinLength(int value) => this.Set("minLength", value);
    public ComboBoxBuilder DataSource(Action<DataSourceBuilder<object>> configurator) => this.Configure("dataSource", o => new DataSourceBuilder<object>(o), configurator);
}

public class ContextMenuBuilder : WidgetBuilderBase<Widget, ContextMenuBuilder>
{
    public ContextMenuBuilder(Widget component) : base(component) { }
    public ContextMenuBuilder Events(Action<ContextMenuEventBuilder> configurator) => this.Configure("events", o => new ContextMenuEventBuilder(o), configurator);
    public ContextMenuBuilder Filter(string value) => this.Set("filter", value);
    public ContextMenuBuilder Target(string value) => this.Set("target", value);
    public ContextMenuBuilder ShowOn(string value) => this.Set("showOn", value);
    public ContextMenuBuilder Orientation(string value) => this.Set("orientation", value);
    public ContextMenuBuilder Items(Action<MenuItemFactory> configurator) => this.Configure("items", o => new MenuItemFactory(o), configurator);
    public ContextMenuBuilder Animation(bool value = true) => this.Set("animation", value);
}

public class MenuItemFactory : OptionsBuilder<MenuItemFactory>
{
    public MenuItemFactory(IDictionary<string, object?> options) : base(options) { }
    public MenuItemBuilder Add() { var item = new Dictionary<string, object?>(); ListOf(this.Options, "items").Add(item); return new MenuItemBuilder(item); }
}

public class MenuItemBuilder : OptionsBuilder<MenuItemBuilder>
{
    public MenuItemBuilder(IDictionary<string, object?> options) : base(options) { }
    public MenuItemBuilder Text(string value) => this.Set("text", value);
    public MenuItemBuilder Encoded(bool value = true) => this.Set("encoded", value);
    public MenuItemBuilder SpriteCssClass(string value) => this.Set("spriteCssClass", value);
    public MenuItemBuilder ImageUrl(string value) => this.Set("imageUrl", value);
    public MenuItemBuilder Icon(string value) => this.Set("icon", value);
    public MenuItemBuilder Url(string value) => this.Set("url", value);
    public MenuItemBuilder Enabled(bool value = true) => this.Set("enabled", value);
    public MenuItemBuilder Selected(bool value = true) => this.Set("selected", value);
    public MenuItemBuilder Expanded(bool value = true) => this.Set("expanded", value);
    public MenuItemBuilder Separator(bool value = true) => this.Set("separator", value);
    public MenuItemBuilder HtmlAttributes(object value) => this.Set("htmlAttributes", value);
    public MenuItemBuilder LinkHtmlAttributes(object value) => this.Set("linkHtmlAttributes", value);
    public MenuItemBuilder Items(Action<MenuItemFactory> configurator) => this.Configure("items", o => new MenuItemFactory(o), configurator);
    public MenuItemBuilder Content(string value) => this.Set("content", value);
    /// <summary>
    /// The URL is always built as "/controller/action", and routeValues is ignored, whereas the
    /// library generates the URL through ASP.NET Core routing. For example, Action("Index", "Home")
    /// gives "/Home/Index" here, while the default route would give "/".
    /// </summary>
    public MenuItemBuilder Action(string actionName, string controllerName, object? routeValues = null) => this.Set("url", $"/{controllerName}/{actionName}");
    public MenuItemBuilder Content(Func<object, object> value) => this.Set("content", value(null!)?.ToString());
}

public class DatePickerBuilder : WidgetBuilderBase<Widget, DatePickerBuilder>
{
    public DatePickerBuilder(Widget component) : base(component) { }
    public DatePickerBuilder Format(string value) => this.Set("format", value);
    public DatePickerBuilder Max(DateTime value) => this.Set("max", value);
    public DatePickerBuilder Min(DateTime value) => this.Set("min", value);
    public DatePickerBuilder Max(string value) => this.Set("max", value);
    public DatePickerBuilder Min(string value) => this.Set("min", value);
    public DatePickerBuilder Events(Action<DatePickerEventBuilder> configurator) => this.Configure("events", o => new DatePickerEventBuilder(o), configurator);
    public DatePickerBuilder Culture(string value) => this.Set("culture", value);
    public DatePickerBuilder ParseFormats(params string[] values) => this.Set("parseFormats", values);
    public DatePickerBuilder Start(string value) => this.Set("start", value);
    public DatePickerBuilder Depth(string value) => this.Set("depth", value);
    public DatePickerBuilder DateInput(bool value = true) => this.Set("dateInput", value);
    public DatePickerBuilder Enable(bool value = true) => this.Set("enable", value);
    public DatePickerBuilder Readonly(bool value = true) => this.Set("readonly", value);
    public DatePickerBuilder Label(Action<DatePickerLabelSettingsBuilder> configurator) => this.Configure("label", o => new DatePickerLabelSettingsBuilder(o), configurator);
    public DatePickerBuilder Size(ComponentSize value) => this.Set("size", value);
    public DatePickerBuilder Rounded(Rounded value) => this.Set("rounded", value);
    public DatePickerBuilder FillMode(FillMode value) => this.Set("fillMode", value);
    public DatePickerBuilder Placeholder(string value) => this.Set("placeholder", value);
    public DatePickerBuilder Value(object? value) { this.Component.Value = value; return this; }
}

public class DateTimePickerBuilder : WidgetBuilderBase<Widget, DateTimePickerBuilder>
{
    public DateTimePickerBuilder(Widget component) : base(component) { }
    public DateTimePickerBuilder Format(string value) => this.Set("format", value);
    public DateTimePickerBuilder TimeFormat(string value) => this.Set("timeFormat", value);
    public DateTimePickerBuilder Max(DateTime value) => this.Set("max", value);
    public DateTimePickerBuilder Min(DateTime value) => this.Set("min", value);
    public DateTimePickerBuilder Events(Action<DateTimePickerEventBuilder> configurator) => this.Configure("events", o => new DateTimePickerEventBuilder(o), configurator);
    public DateTimePickerBuilder Interval(int value) => this.Set("interval", value);
    public DateTimePickerBuilder Culture(string value) => this.Set("culture", value);
    public DateTimePickerBuilder ParseFormats(params string[] values) => this.Set("parseFormats", values);
    public DateTimePickerBuilder DateInput(bool value = true) => this.Set("dateInput", value);
    public DateTimePickerBuilder Enable(bool value = true) => this.Set("enable", value);
    public DateTimePickerBuilder Readonly(bool value = true) => this.Set("readonly", value);
    public DateTimePickerBuilder Label(Action<DateTimePickerLabelSettingsBuilder> configurator) => this.Configure("label", o => new DateTimePickerLabelSettingsBuilder(o), configurator);
    public DateTimePickerBuilder Size(ComponentSize value) => this.Set("size", value);
    public DateTimePickerBuilder Rounded(Rounded value) => this.Set("rounded", value);
    public DateTimePickerBuilder FillMode(FillMode value) => this.Set("fillMode", value);
    public DateTimePickerBuilder Placeholder(string value) => this.Set("placeholder", value);
    public DateTimePickerBuilder Value(object? value) { this.Component.Value = value; return this; }
}

public class DiagramBuilder : WidgetBuilderBase<Widget, DiagramBuilder>
{
    public DiagramBuilder(Widget component) : base(component) { }
    public DiagramBuilder ConnectionDefaults(Action<DiagramDefaultsBuilder> configurator) => this.Configure("connectionDefaults", o => new DiagramDefaultsBuilder(o), configurator);
    public DiagramBuilder ShapeDefaults(Action<DiagramDefaultsBuilder> configurator) => this.Configure("shapeDefaults", o => new DiagramDefaultsBuilder(o), configurator);
    public DiagramBuilder Layout(Action<DiagramDefaultsBuilder> configurator) => this.Configure("layout", o => new DiagramDefaultsBuilder(o), configurator);
    public DiagramBuilder Editable(bool value = true) => this.Set("editable", value);
    public DiagramBuilder Editable(Action<DiagramDefaultsBuilder> configurator) => this.Configure("editable", o => new DiagramDefaultsBuilder(o), configurator);
    public DiagramBuilder Selectable(bool value = true) => this.Set("selectable", value);
    public DiagramBuilder Selectable(Action<DiagramDefaultsBuilder> configurator) => this.Configure("selectable", o => new DiagramDefaultsBuilder(o), configurator);
    public DiagramBuilder Events(Action<DiagramEventBuilder> configurator) => this.Configure("events", o => new DiagramEventBuilder(o), configurator);
    public DiagramBuilder Zoom(double value) => this.Set("zoom", value);
    public DiagramBuilder ZoomMax(double value) => this.Set("zoomMax", value);
    public DiagramBuilder ZoomMin(double value) => this.Set("zoomMin", value);
    public DiagramBuilder Pannable(bool value = true) => this.Set("pannable", value);
    public DiagramBuilder DataSource(Action<DataSourceBuilder<object>> configurator) => this.Configure("dataSource", o => new DataSourceBuilder<object>(o), configurator);
    public DiagramBuilder ConnectionsDataSource(Action<DataSourceBuilder<object>> configurator) => this.Configure("connectionsDataSource", o => new DataSourceBuilder<object>(o), configurator);
}

public class DropDownListBuilder : WidgetBuilderBase<Widget, DropDownListBuilder>
{
    public DropDownListBuilder(Widget component) : base(component) { }
    public DropDownListBuilder BindTo(object value) => this.Set("bindTo", value);
    public DropDownListBuilder DataTextField(string value) => this.Set("dataTextField", value);
    public DropDownListBuilder DataValueField(string value) => this.Set("dataValueField", value);
    public DropDownListBuilder OptionLabel(string value) => this.Set("optionLabel", value);
    public DropDownListBuilder OptionLabel(object value) => this.Set("optionLabel", value);
    public DropDownListBuilder Events(Action<DropDownListEventBuilder> configurator) => this.Configure("events", o => new DropDownListEventBuilder(o), configurator);
    public DropDownListBuilder Filter(FilterType value) => this.Set("filter", value);
    public DropDownListBuilder Filter(string value) => this.Set("filter", value);
    public DropDownListBuilder Template(string value) => this.Set("template", value);
    public DropDownListBuilder ValueTemplate(string value) => this.Set("valueTemplate", value);
    public DropDownListBuilder TemplateId(string value) => this.Set("templateId", value);
    public DropDownListBuilder ValueTemplateId(string value) => this.Set("valueTemplateId", value);
    public DropDownListBuilder HeaderTemplate(string value) => this.Set("headerTemplate", value);
    public DropDownListBuilder FooterTemplate(string value) => this.Set("footerTemplate", value);
    public DropDownListBuilder NoDataTemplate(string value) => this.Set("noDataTemplate", value);
    public DropDownListBuilder AutoBind(bool value = true) => this.Set("autoBind", value);
    public DropDownListBuilder Height(int value) => this.Set("height", value);
    public DropDownListBuilder Index(int value) => this.Set("index", value);
    public DropDownListBuilder ValuePrimitive(bool value = true) => this.Set("valuePrimitive", value);
    public DropDownListBuilder CascadeFrom(string value) => this.Set("cascadeFrom", value);
    public DropDownListBuilder CascadeFromField(string value) => this.Set("cascadeFromField", value);
    public DropDownListBuilder MinLength(int value) => this.Set("minLength", value);
    public DropDownListBuilder Delay(int value) => this.Set("delay", value);
    public DropDownListBuilder Virtual(bool value = true) => this.Set("virtual", value);
    public DropDownListBuilder Popup(Action<PopupSettingsBuilder> configurator) => this.Configure("popup", o => new PopupSettingsBuilder(o), configurator);
    public DropDownListBuilder DataSource(Action<DataSourceBuilder<object>> configurator) => this.Configure("dataSource", o => new DataSourceBuilder<object>(o), configurator);
    public DropDownListBuilder Enable(bool value = true) => this.Set("enable", value);
    public DropDownListBuilder Readonly(bool value = true) => this.Set("readonly", value);
    public DropDownListBuilder Label(Action<DropDownListLabelSettingsBuilder> configurator) => this.Configure("label", o => new DropDownListLabelSettingsBuilder(o), configurator);
    public DropDownListBuilder Size(ComponentSize value) => this.Set("size", value);
    public DropDownListBuilder Rounded(Rounded value) => this.Set("rounded", value);
    public DropDownListBuilder FillMode(FillMode value) => this.Set("fillMode", value);
    public DropDownListBuilder Placeholder(string value) => this.Set("placeholder", value);
    public DropDownListBuilder Value(object? value) { this.Component.Value = value; return this; }
}

public class PopupSettingsBuilder : OptionsBuilder<PopupSettingsBuilder>
{
    public PopupSettingsBuilder(IDictionary<string, object?> options) : base(options) { }
    public PopupSettingsBuilder AppendTo(string value) => this.Set("appendTo", value);
    public PopupSettingsBuilder Origin(string value) => this.Set("origin", value);
    public PopupSettingsBuilder Position(string value) => this.Set("position", value);
}

public class DropDownTreeBuilder : WidgetBuilderBase<Widget, DropDownTreeBuilder>
{
    public DropDownTreeBuilder(Widget component) : base(component) { }
    public DropDownTreeBuilder AutoClose(bool value = true) => this.Set("autoClose", value);
    public DropDownTreeBuilder BindTo(object value) => this.Set("bindTo", value);
    public DropDownTreeBuilder BindTo(System.Collections.IEnumerable data, Action<NavigationBindingFactory<DropDownTreeItemModel>> mappings) { var factory = new NavigationBindingFactory<DropDownTreeItemModel>(); mappings(factory); return this.Set("items", factory.Build(data, i => i.Items)); }
    public DropDownTreeBuilder Checkboxes(bool value = true) => this.Set("checkboxes", value);
    public DropDownTreeBuilder Checkboxes(Action<DropDownTreeCheckboxesBuilder> configurator) => this.Configure("checkboxes", o => new DropDownTreeCheckboxesBuilder(o), configurator);
    public DropDownTreeBuilder DataTextField(string value) => this.Set("dataTextField", value);
    public DropDownTreeBuilder DataValueField(string value) => this.Set("dataValueField", value);
    public DropDownTreeBuilder Events(Action<DropDownTreeEventBuilder> configurator) => this.Configure("events", o => new DropDownTreeEventBuilder(o), configurator);
    public DropDownTreeBuilder Filter(FilterType value) => this.Set("filter", value);
    public DropDownTreeBuilder Filter(string value) => this.Set("filter", value);
    public DropDownTreeBuilder ValuePrimitive(bool value = true) => this.Set("valuePrimitive", value);
    public DropDownTreeBuilder LoadOnDemand(bool value = true) => this.Set("loadOnDemand", value);
    public DropDownTreeBuilder Template(string value) => this.Set("template", value);
    public DropDownTreeBuilder TagMode(string value) => this.Set("tagMode", value);
    public DropDownTreeBuilder ClearButton(bool value = true) => this.Set("clearButton", value);
    public DropDownTreeBuilder Height(string value) => this.Set("height", value);
    public DropDownTreeBuilder AutoBind(bool value = true) => this.Set("autoBind", value);
    public DropDownTreeBuilder CheckAll(bool value = true) => this.Set("checkAll", value);
    public DropDownTreeBuilder DataSpriteCssClassField(string value) => this.Set("dataSpriteCssClassField", value);
    /// <summary>
    /// The values are joined into one comma-separated string, so ["a", "b"] becomes the single
    /// value "a,b", whereas the library keeps the value as a list of separate items.
    /// </summary>
    public DropDownTreeBuilder Value(IEnumerable<string> value) { this.Component.Value = string.Join(",", value); return this; }
    public DropDownTreeBuilder DataSource(Action<HierarchicalDataSourceBuilder> configurator) => this.Configure("dataSource", o => new HierarchicalDataSourceBuilder(o), configurator);
    public DropDownTreeBuilder DataSource(string dataSourceId) => this.Set("dataSourceId", dataSourceId);
    public DropDownTreeBuilder Enable(bool value = true) => this.Set("enable", value);
    public DropDownTreeBuilder Readonly(bool value = true) => this.Set("readonly", value);
    public DropDownTreeBuilder Label(Action<DropDownTreeLabelSettingsBuilder> configurator) => this.Configure("label", o => new DropDownTreeLabelSettingsBuilder(o), configurator);
    public DropDownTreeBuilder Size(ComponentSize value) => this.Set("size", value);
    public DropDownTreeBuilder Rounded(Rounded value) => this.Set("rounded", value);
    public DropDownTreeBuilder FillMode(FillMode value) => this.Set("fillMode", value);
    public DropDownTreeBuilder Placeholder(string value) => this.Set("placeholder", value);
    public DropDownTreeBuilder Value(object? value) { this.Component.Value = value; return this; }
}

public class DropDownTreeCheckboxesBuilder : OptionsBuilder<DropDownTreeCheckboxesBuilder>
{
    public DropDownTreeCheckboxesBuilder(IDictionary<string, object?> options) : base(options) { }
    public DropDownTreeCheckboxesBuilder CheckChildren(bool value = true) => this.Set("checkChildren", value);
    public DropDownTreeCheckboxesBuilder Name(string value) => this.Set("name", value);
}

public class EditorBuilder : WidgetBuilderBase<Widget, EditorBuilder>
{
    public EditorBuilder(Widget component) : base(component) { }
    public EditorBuilder Events(Action<EditorEventBuilder> configurator) => this.Configure("events", o => new EditorEventBuilder(o), configurator);
    public EditorBuilder Resizable(bool value = true) => this.Set("resizable", value);
    public EditorBuilder Resizable(Action<EditorResizableBuilder> configurator) => this.Configure("resizable", o => new EditorResizableBuilder(o), configurator);
    public EditorBuilder Tools(Action<EditorToolFactory> configurator) => this.Configure("tools", o => new EditorToolFactory(o), configurator);
    public EditorBuilder Encoded(bool value = true) => this.Set("encoded", value);
    public EditorBuilder StyleSheets(params string[] values) => this.Set("styleSheets", values);
    public EditorBuilder Placeholder(string value) => this.Set("placeholder", value);
    public EditorBuilder ImageBrowser(bool value = true) => this.Set("imageBrowser", value);
    public EditorBuilder Pdf(bool value = true) => this.Set("pdf", value);
    public EditorBuilder Value(string? value) { this.Component.Value = value; return this; }
    public EditorBuilder Value(Func<object, object> value) { this.Component.Value = value(null!)?.ToString(); return this; }
}

public class EditorResizableBuilder : OptionsBuilder<EditorResizableBuilder>
{
    public EditorResizableBuilder(IDictionary<string, object?> options) : base(options) { }
    public EditorResizableBuilder Content(bool value = true) => this.Set("content", value);
    public EditorResizableBuilder Toolbar(bool value = true) => this.Set("toolbar", value);
    public EditorResizableBuilder Min(int value) => this.Set("min", value);
    public EditorResizableBuilder Max(int value) => this.Set("max", value);
}

/// <summary>
/// Each tool method only sets a key to true in the options, so calling a tool twice still leaves
/// one entry and nothing records where a tool sits in the toolbar. The library keeps the tools as
/// an ordered list.
/// </summary>
public class EditorToolFactory : OptionsBuilder<EditorToolFactory>
{
    public EditorToolFactory(IDictionary<string, object?> options) : base(options) { }
    /// <summary>
    /// Clear only records "clear" as true and removes nothing, whereas the library's Clear drops
    /// the default tools before the listed ones are added.
    /// </summary>
    public EditorToolFactory Clear() => this.Set("clear", true);
    public EditorToolFactory Bold() => this.Set("bold", true);
    public EditorToolFactory Italic() => this.Set("italic", true);
    public EditorToolFactory Underline() => this.Set("underline", true);
    public EditorToolFactory Strikethrough() => this.Set("strikethrough", true);
    public EditorToolFactory JustifyLeft() => this.Set("justifyLeft", true);
    public EditorToolFactory JustifyCenter() => this.Set("justifyCenter", true);
    public EditorToolFactory JustifyRight() => this.Set("justifyRight", true);
    public EditorToolFactory JustifyFull() => this.Set("justifyFull", true);
    public EditorToolFactory InsertUnorderedList() => this.Set("insertUnorderedList", true);
    public EditorToolFactory InsertOrderedList() => this.Set("insertOrderedList", true);
    public EditorToolFactory InsertUpperRomanList() => this.Set("insertUpperRomanList", true);
    public EditorToolFactory InsertLowerRomanList() => this.Set("insertLowerRomanList", true);
    public EditorToolFactory Outdent() => this.Set("outdent", true);
    public EditorToolFactory Indent() => this.Set("indent", true);
    public EditorToolFactory CreateLink() => this.Set("createLink", true);
    public EditorToolFactory Unlink() => this.Set("unlink", true);
    public EditorToolFactory InsertImage() => this.Set("insertImage", true);
    public EditorToolFactory InsertFile() => this.Set("insertFile", true);
    public EditorToolFactory SubScript() => this.Set("subScript", true);
    public EditorToolFactory SuperScript() => this.Set("superScript", true);
    public EditorToolFactory TableEditing() => this.Set("tableEditing", true);
    public EditorToolFactory ViewHtml() => this.Set("viewHtml", true);
    public EditorToolFactory Formatting() => this.Set("formatting", true);
    public EditorToolFactory CleanFormatting() => this.Set("cleanFormatting", true);
    public EditorToolFactory CopyFormat() => this.Set("copyFormat", true);
    public EditorToolFactory ApplyFormat() => this.Set("applyFormat", true);
    public EditorToolFactory FontName() => this.Set("fontName", true);
    public EditorToolFactory FontSize() => this.Set("fontSize", true);
    public EditorToolFactory ForeColor() => this.Set("foreColor", true);
    public EditorToolFactory BackColor() => this.Set("backColor", true);
    public EditorToolFactory Print() => this.Set("print", true);
    public EditorToolFactory Pdf() => this.Set("pdf", true);
    public EditorToolFactory Undo() => this.Set("undo", true);
    public EditorToolFactory Redo() => this.Set("redo", true);
    public EditorToolFactory LineHeight() => this.Set("lineHeight", true);
    /// <summary>
    /// Repeated calls set the same single flag, so several separators collapse into one entry,
    /// whereas the library inserts a separator at each call's position.
    /// </summary>
    public EditorToolFactory Separator() => this.Set("separator", true);
    public EditorToolFactory CustomButton(Action<EditorCustomToolBuilder> configurator) { var item = new Dictionary<string, object?>(); ListOf(this.Options, "custom").Add(item); configurator(new EditorCustomToolBuilder(item)); return this; }
    public EditorToolFactory CustomTemplate(Action<EditorCustomToolBuilder> configurator) => this.CustomButton(configurator);
}

public class EditorCustomToolBuilder : OptionsBuilder<EditorCustomToolBuilder>
{
    public EditorCustomToolBuilder(IDictionary<string, object?> options) : base(options) { }
    public EditorCustomToolBuilder Name(string value) => this.Set("name", value);
    public EditorCustomToolBuilder ToolTip(string value) => this.Set("toolTip", value);
    public EditorCustomToolBuilder Exec(string value) => this.Set("exec", value);
    public EditorCustomToolBuilder Template(string value) => this.Set("template", value);
    public EditorCustomToolBuilder Tooltip(string value) => this.Set("tooltip", value);
}

public class ListBoxBuilder : WidgetBuilderBase<Widget, ListBoxBuilder>
{
    public ListBoxBuilder(Widget component) : base(component) { }
    public ListBoxBuilder BindTo(object value) => this.Set("bindTo", value);
    public ListBoxBuilder ConnectWith(string value) => this.Set("connectWith", value);
    public ListBoxBuilder DataTextField(string value) => this.Set("dataTextField", value);
    public ListBoxBuilder DataValueField(string value) => this.Set("dataValueField", value);
    public ListBoxBuilder Events(Action<ListBoxEventBuilder> configurator) => this.Configure("events", o => new ListBoxEventBuilder(o), configurator);
    public ListBoxBuilder Selectable(ListViewSelectionMode value) => this.Set("selectable", value);
    public ListBoxBuilder Selectable(ListBoxSelectable value) => this.Set("selectable", value);
    public ListBoxBuilder Selectable(string value) => this.Set("selectable", value);
    public ListBoxBuilder Toolbar(Action<ListBoxToolbarBuilder> configurator) => this.Configure("toolbar", o => new ListBoxToolbarBuilder(o), configurator);
    public ListBoxBuilder Template(string value) => this.Set("template", value);
    public ListBoxBuilder TemplateId(string value) => this.Set("templateId", value);
    public ListBoxBuilder Draggable(bool value = true) => this.Set("draggable", value);
    public ListBoxBuilder DropSources(params string[] values) => this.Set("dropSources", values);
    public ListBoxBuilder Navigatable(bool value = true) => this.Set("navigatable", value);
    public ListBoxBuilder AutoBind(bool value = true) => this.Set("autoBind", value);
    public ListBoxBuilder DataSource(Action<DataSourceBuilder<object>> configurator) => this.Configure("dataSource", o => new DataSourceBuilder<object>(o), configurator);
}

public class ListBoxToolbarBuilder : OptionsBuilder<ListBoxToolbarBuilder>
{
    public ListBoxToolbarBuilder(IDictionary<string, object?> options) : base(options) { }
    public ListBoxToolbarBuilder Position(ListBoxToolbarPosition value) => this.Set("position", value);
    public ListBoxToolbarBuilder Tools(Action<ListBoxToolFactory> configurator) => this.Configure("tools", o => new ListBoxToolFactory(o), configurator);
}

/// <summary>
/// As with the editor tools, each tool is a true flag rather than an entry in the ordered tool list
/// that the library builds.
/// </summary>
public class ListBoxToolFactory : OptionsBuilder<ListBoxToolFactory>
{
    public ListBoxToolFactory(IDictionary<string, object?> options) : base(options) { }
    public ListBoxToolFactory MoveUp() => this.Set("moveUp", true);
    public ListBoxToolFactory MoveDown() => this.Set("moveDown", true);
    public ListBoxToolFactory TransferTo() => this.Set("transferTo", true);
    public ListBoxToolFactory TransferFrom() => this.Set("transferFrom", true);
    public ListBoxToolFactory TransferAllTo() => this.Set("transferAllTo", true);
    public ListBoxToolFactory TransferAllFrom() => this.Set("transferAllFrom", true);
    public ListBoxToolFactory Remove() => this.Set("remove", true);
}

public class MultiSelectBuilder : WidgetBuilderBase<Widget, MultiSelectBuilder>
{
    public MultiSelectBuilder(Widget component) : base(component) { }
    public MultiSelectBuilder BindTo(object value) => this.Set("bindTo", value);
    public MultiSelectBuilder DataTextField(string value) => this.Set("dataTextField", value);
    public MultiSelectBuilder DataValueField(string value) => this.Set("dataValueField", value);
    public MultiSelectBuilder Events(Action<MultiSelectEventBuilder> configurator) => this.Configure("events", o => new MultiSelectEventBuilder(o), configurator);
    public MultiSelectBuilder Filter(FilterType value) => this.Set("filter", value);
    public MultiSelectBuilder Filter(string value) => this.Set("filter", value);
    public MultiSelectBuilder Height(int value) => this.Set("height", value);
    public MultiSelectBuilder ItemTemplate(string value) => this.Set("itemTemplate", value);
    public MultiSelectBuilder TagTemplate(string value) => this.Set("tagTemplate", value);
    public MultiSelectBuilder ItemTemplateId(string value) => this.Set("itemTemplateId", value);
    public MultiSelectBuilder TagTemplateId(string value) => this.Set("tagTemplateId", value);
    public MultiSelectBuilder MaxSelectedItems(int value) => this.Set("maxSelectedItems", value);
    public MultiSelectBuilder AutoBind(bool value = true) => this.Set("autoBind", value);
    public MultiSelectBuilder AutoClose(bool value = true) => this.Set("autoClose", value);
    public MultiSelectBuilder TagMode(string value) => this.Set("tagMode", value);
    public MultiSelectBuilder ClearButton(bool value = true) => this.Set("clearButton", value);
    public MultiSelectBuilder DownArrow(bool value = true) => this.Set("downArrow", value);
    public MultiSelectBuilder ValuePrimitive(bool value = true) => this.Set("valuePrimitive", value);
    public MultiSelectBuilder MinLength(int value) => this.Set("minLength", value);
    public MultiSelectBuilder Value(System.Collections.IEnumerable? value) { this.Component.Value = value?.Cast<object>().ToList(); return this; }
    public MultiSelectBuilder DataSource(Action<DataSourceBuilder<object>> configurator) => this.Configure("dataSource", o => new DataSourceBuilder<object>(o), configurator);
    public MultiSelectBuilder Enable(bool value = true) => this.Set("enable", value);
    public MultiSelectBuilder Readonly(bool value = true) => this.Set("readonly", value);
    public MultiSelectBuilder Label(Action<MultiSelectLabelSettingsBuilder> configurator) => this.Configure("label", o => new MultiSelectLabelSettingsBuilder(o), configurator);
    public MultiSelectBuilder Size(ComponentSize value) => this.Set("size", value);
    public MultiSelectBuilder Rounded(Rounded value) => this.Set("rounded", value);
    public MultiSelectBuilder FillMode(FillMode value) => this.Set("fillMode", value);
    public MultiSelectBuilder Placeholder(string value) => this.Set("placeholder", value);
}

public class NumericTextBoxBuilder<T> : WidgetBuilderBase<Widget, NumericTextBoxBuilder<T>>
{
    public NumericTextBoxBuilder(Widget component) : base(component) { }
    public NumericTextBoxBuilder<T> Decimals(int value) => this.Set("decimals", value);
    public NumericTextBoxBuilder<T> Events(Action<NumericTextBoxEventBuilder> configurator) => this.Configure("events", o => new NumericTextBoxEventBuilder(o), configurator);
    public NumericTextBoxBuilder<T> Format(string value) => this.Set("format", value);
    public NumericTextBoxBuilder<T> Min(T? value) => this.Set("min", value);
    public NumericTextBoxBuilder<T> Max(T? value) => this.Set("max", value);
    public NumericTextBoxBuilder<T> Step(double value) => this.Set("step", value);
    public NumericTextBoxBuilder<T> Spinners(bool value = true) => this.Set("spinners", value);
    public NumericTextBoxBuilder<T> RestrictDecimals(bool value = true) => this.Set("restrictDecimals", value);
    public NumericTextBoxBuilder<T> Culture(string value) => this.Set("culture", value);
    public NumericTextBoxBuilder<T> SelectOnFocus(bool value = true) => this.Set("selectOnFocus", value);
    public NumericTextBoxBuilder<T> Enable(bool value = true) => this.Set("enable", value);
    public NumericTextBoxBuilder<T> Readonly(bool value = true) => this.Set("readonly", value);
    public NumericTextBoxBuilder<T> Label(Action<NumericTextBoxLabelSettingsBuilder<T>> configurator) => this.Configure("label", o => new NumericTextBoxLabelSettingsBuilder<T>(o), configurator);
    public NumericTextBoxBuilder<T> Size(ComponentSize value) => this.Set("size", value);
    public NumericTextBoxBuilder<T> Rounded(Rounded value) => this.Set("rounded", value);
    public NumericTextBoxBuilder<T> FillMode(FillMode value) => this.Set("fillMode", value);
    public NumericTextBoxBuilder<T> Placeholder(string value) => this.Set("placeholder", value);
    public NumericTextBoxBuilder<T> Value(object? value) { this.Component.Value = value; return this; }
}

public class PagerBuilder : WidgetBuilderBase<Widget, PagerBuilder>
{
    public PagerBuilder(Widget component) : base(component) { }
    public PagerBuilder AutoBind(bool value = true) => this.Set("autoBind", value);
    public PagerBuilder Navigatable(bool value = true) => this.Set("navigatable", value);
    public PagerBuilder Numeric(bool value = true) => this.Set("numeric", value);
    public PagerBuilder PageSizes(bool value = true) => this.Set("pageSizes", value);
    public PagerBuilder PageSizes(System.Collections.IEnumerable value) => this.Set("pageSizes", value);
    public PagerBuilder PreviousNext(bool value = true) => this.Set("previousNext", value);
    public PagerBuilder Refresh(bool value = true) => this.Set("refresh", value);
    public PagerBuilder Responsive(bool value = true) => this.Set("responsive", value);
    public PagerBuilder ButtonCount(int value) => this.Set("buttonCount", value);
    public PagerBuilder Input(bool value = true) => this.Set("input", value);
    public PagerBuilder Info(bool value = true) => this.Set("info", value);
    public PagerBuilder DataSource(string value) => this.Set("dataSource", value);
}

public class PanelBarBuilder : WidgetBuilderBase<Widget, PanelBarBuilder>
{
    public PanelBarBuilder(Widget component) : base(component) { }
    public PanelBarBuilder Events(Action<PanelBarEventBuilder> configurator) => this.Configure("events", o => new PanelBarEventBuilder(o), configurator);
    public PanelBarBuilder ExpandMode(PanelBarExpandMode value) => this.Set("expandMode", value);
    public PanelBarBuilder Items(Action<PanelBarItemFactory> configurator) => this.Configure("items", o => new PanelBarItemFactory(o), configurator);
    public PanelBarBuilder Animation(bool value = true) => this.Set("animation", value);
    public PanelBarBuilder BindTo(object value) => this.Set("bindTo", value);
}

public class PanelBarItemFactory : OptionsBuilder<PanelBarItemFactory>
{
    public PanelBarItemFactory(IDictionary<string, object?> options) : base(options) { }
    public PanelBarItemBuilder Add() { var item = new Dictionary<string, object?>(); ListOf(this.Options, "items").Add(item); return new PanelBarItemBuilder(item); }
}

public class PanelBarItemBuilder : OptionsBuilder<PanelBarItemBuilder>
{
    public PanelBarItemBuilder(IDictionary<string, object?> options) : base(options) { }
    public PanelBarItemBuilder Text(string value) => this.Set("text", value);
    public PanelBarItemBuilder Encoded(bool value = true) => this.Set("encoded", value);
    public PanelBarItemBuilder Expanded(bool value = true) => this.Set("expanded", value);
    public PanelBarItemBuilder Selected(bool value = true) => this.Set("selected", value);
    public PanelBarItemBuilder Enabled(bool value = true) => this.Set("enabled", value);
    public PanelBarItemBuilder SpriteCssClass(string value) => this.Set("spriteCssClass", value);
    public PanelBarItemBuilder Icon(string value) => this.Set("icon", value);
    public PanelBarItemBuilder ImageUrl(string value) => this.Set("imageUrl", value);
    public PanelBarItemBuilder Url(string value) => this.Set("url", value);
    public PanelBarItemBuilder Visible(bool value = true) => this.Set("visible", value);
    public PanelBarItemBuilder HtmlAttributes(object value) => this.Set("htmlAttributes", value);
    public PanelBarItemBuilder ContentHtmlAttributes(object value) => this.Set("contentHtmlAttributes", value);
    public PanelBarItemBuilder LoadContentFrom(string value) => this.Set("loadContentFrom", value);
    public PanelBarItemBuilder Items(Action<PanelBarItemFactory> configurator) => this.Configure("items", o => new PanelBarItemFactory(o), configurator);
    public PanelBarItemBuilder Content(string value) => this.Set("content", value);
    public PanelBarItemBuilder Content(Func<object, object> value) => this.Set("content", value(null!)?.ToString());
    /// <summary>
    /// The URL is fixed as "/controller/action" under "contentUrl", and routeValues is ignored,
    /// whereas the library builds the URL through routing.
    /// </summary>
    public PanelBarItemBuilder LoadContentFrom(string actionName, string controllerName, object? routeValues = null) => this.Set("contentUrl", $"/{controllerName}/{actionName}");
}

public class ProgressBarBuilder : WidgetBuilderBase<Widget, ProgressBarBuilder>
{
    public ProgressBarBuilder(Widget component) : base(component) { }
    public ProgressBarBuilder Animation(bool value = true) => this.Set("animation", value);
    public ProgressBarBuilder ChunkCount(int value) => this.Set("chunkCount", value);
    public ProgressBarBuilder Max(double value) => this.Set("max", value);
    public ProgressBarBuilder Min(double value) => this.Set("min", value);
    public ProgressBarBuilder Orientation(ProgressBarOrientation value) => this.Set("orientation", value);
    public ProgressBarBuilder ShowStatus(bool value = true) => this.Set("showStatus", value);
    public ProgressBarBuilder Type(ProgressBarType value) => this.Set("type", value);
    public ProgressBarBuilder Value(double? value) => this.Set("value", value);
    public ProgressBarBuilder Value(bool value) => this.Set("value", value);
    public ProgressBarBuilder Events(Action<ProgressBarEventBuilder> configurator) => this.Configure("events", o => new ProgressBarEventBuilder(o), configurator);
    public ProgressBarBuilder Reverse(bool value = true) => this.Set("reverse", value);
    public ProgressBarBuilder Enable(bool value = true) => this.Set("enable", value);
}

public class RadioButtonBuilder : WidgetBuilderBase<Widget, RadioButtonBuilder>
{
    public RadioButtonBuilder(Widget component) : base(component) { }
    public RadioButtonBuilder Checked(bool value = true) => this.Set("checked", value);
    public RadioButtonBuilder Label(string value) => this.Set("label", value);
    public RadioButtonBuilder Events(Action<RadioButtonEventBuilder> configurator) => this.Configure("events", o => new RadioButtonEventBuilder(o), configurator);
    public RadioButtonBuilder Value(object? value) { this.Component.Value = value; return this; }
    public RadioButtonBuilder Enable(bool value = true) => this.Set("enable", value);
}

public class SchedulerBuilder : WidgetBuilderBase<Widget, SchedulerBuilder>
{
    public SchedulerBuilder(Widget component) : base(component) { }
    public SchedulerBuilder Date(DateTime value) => this.Set("date", value);
    public SchedulerBuilder Editable(bool value = true) => this.Set("editable", value);
    public SchedulerBuilder Editable(Action<OptionsBag> configurator) => this.Configure("editable", o => new OptionsBag(o), configurator);
    public SchedulerBuilder EventTemplateId(string value) => this.Set("eventTemplateId", value);
    public SchedulerBuilder EventTemplate(string value) => this.Set("eventTemplate", value);
    public SchedulerBuilder Events(Action<SchedulerEventBuilder> configurator) => this.Configure("events", o => new SchedulerEventBuilder(o), configurator);
    public SchedulerBuilder Resources(Action<OptionsBag> configurator) => this.Configure("resources", o => new OptionsBag(o), configurator);
    public SchedulerBuilder Views(Action<OptionsBag> configurator) => this.Configure("views", o => new OptionsBag(o), configurator);
    public SchedulerBuilder StartTime(DateTime value) => this.Set("startTime", value);
    public SchedulerBuilder EndTime(DateTime value) => this.Set("endTime", value);
    public SchedulerBuilder Height(int value) => this.Set("height", value);
    public SchedulerBuilder Timezone(string value) => this.Set("timezone", value);
    public SchedulerBuilder DataSource(Action<DataSourceBuilder<object>> configurator) => this.Configure("dataSource", o => new DataSourceBuilder<object>(o), configurator);
    public SchedulerBuilder Selectable(bool value = true) => this.Set("selectable", value);
    public SchedulerBuilder AllDaySlot(bool value = true) => this.Set("allDaySlot", value);
    public SchedulerBuilder Footer(bool value = true) => this.Set("footer", value);
    public SchedulerBuilder Toolbar(Action<OptionsBag> configurator) => this.Configure("toolbar", o => new OptionsBag(o), configurator);
}

public class StepperBuilder : WidgetBuilderBase<Widget, StepperBuilder>
{
    public StepperBuilder(Widget component) : base(component) { }
    public StepperBuilder Events(Action<StepperEventBuilder> configurator) => this.Configure("events", o => new StepperEventBuilder(o), configurator);
    public StepperBuilder Linear(bool value = true) => this.Set("linear", value);
    public StepperBuilder Orientation(StepperOrientationType value) => this.Set("orientation", value);
    public StepperBuilder Steps(Action<StepperStepFactory> configurator) => this.Configure("steps", o => new StepperStepFactory(o), configurator);
    public StepperBuilder Indicator(bool value = true) => this.Set("indicator", value);
    public StepperBuilder Label(bool value = true) => this.Set("label", value);
    public StepperBuilder SelectOnFocus(bool value = true) => this.Set("selectOnFocus", value);
}

public class StepperStepFactory : OptionsBuilder<StepperStepFactory>
{
    public StepperStepFactory(IDictionary<string, object?> options) : base(options) { }
    public StepperStepBuilder Add() { var item = new Dictionary<string, object?>(); ListOf(this.Options, "steps").Add(item); return new StepperStepBuilder(item); }
}

public class StepperStepBuilder : OptionsBuilder<StepperStepBuilder>
{
    public StepperStepBuilder(IDictionary<string, object?> options) : base(options) { }
    public StepperStepBuilder Label(string value) => this.Set("label", value);
    public StepperStepBuilder Icon(string value) => this.Set("icon", value);
    public StepperStepBuilder SuccessIcon(string value) => this.Set("successIcon", value);
    public StepperStepBuilder IconTemplateId(string value) => this.Set("iconTemplateId", value);
    public StepperStepBuilder Selected(bool value = true) => this.Set("selected", value);
    public StepperStepBuilder Enabled(bool value = true) => this.Set("enabled", value);
    public StepperStepBuilder Error(bool value = true) => this.Set("error", value);
    public StepperStepBuilder Optional(bool value = true) => this.Set("optional", value);
    public StepperStepBuilder Url(string value) => this.Set("url", value);
}

public class TabStripBuilder : WidgetBuilderBase<Widget, TabStripBuilder>
{
    public TabStripBuilder(Widget component) : base(component) { }
    public TabStripBuilder Animation(bool value = true) => this.Set("animation", value);
    public TabStripBuilder Animation(Action<OptionsBag> configurator) => this.Configure("animation", o => new OptionsBag(o), configurator);
    public TabStripBuilder Events(Action<TabStripEventBuilder> configurator) => this.Configure("events", o => new TabStripEventBuilder(o), configurator);
    public TabStripBuilder Items(Action<TabStripItemFactory> configurator)
    {
        this.Configure("items", o => new TabStripItemFactory(o), configurator);
        // Each tab's content is written in the strip as plain HTML, so the fields it holds post with their form.
        var tabs = new HtmlContentBuilder();
        foreach (var item in ListOf(ChildOf(this.Options, "items"), "items").OfType<IDictionary<string, object?>>())
            if (item.Remove("content", out var content) && content is IHtmlContent html)
                tabs.AppendHtml("<div>").AppendHtml(html).AppendHtml("</div>");
        this.Component.Content = tabs;
        return this;
    }
    public TabStripBuilder SelectedIndex(int value) => this.Set("selectedIndex", value);
    public TabStripBuilder TabPosition(string value) => this.Set("tabPosition", value);
    public TabStripBuilder Scrollable(bool value = true) => this.Set("scrollable", value);
    public TabStripBuilder Collapsible(bool value = true) => this.Set("collapsible", value);
    public TabStripBuilder Navigatable(bool value = true) => this.Set("navigatable", value);
}

public class TabStripItemFactory : OptionsBuilder<TabStripItemFactory>
{
    public TabStripItemFactory(IDictionary<string, object?> options) : base(options) { }
    public TabStripItemBuilder Add() { var item = new Dictionary<string, object?>(); ListOf(this.Options, "items").Add(item); return new TabStripItemBuilder(item); }
}

public class TabStripItemBuilder : OptionsBuilder<TabStripItemBuilder>
{
    public TabStripItemBuilder(IDictionary<string, object?> options) : base(options) { }
    public TabStripItemBuilder Text(string value) => this.Set("text", value);
    public TabStripItemBuilder Encoded(bool value = true) => this.Set("encoded", value);
    public TabStripItemBuilder Selected(bool value = true) => this.Set("selected", value);
    public TabStripItemBuilder Enabled(bool value = true) => this.Set("enabled", value);
    public TabStripItemBuilder SpriteCssClass(string value) => this.Set("spriteCssClass", value);
    public TabStripItemBuilder SpriteCssClasses(params string[] value) => this.Set("spriteCssClass", string.Join(" ", value));
    public TabStripItemBuilder Icon(string value) => this.Set("icon", value);
    public TabStripItemBuilder ImageUrl(string value) => this.Set("imageUrl", value);
    public TabStripItemBuilder HtmlAttributes(object value) => this.Set("htmlAttributes", value);
    public TabStripItemBuilder ContentHtmlAttributes(object value) => this.Set("contentHtmlAttributes", value);
    public TabStripItemBuilder Visible(bool value = true) => this.Set("visible", value);
    public TabStripItemBuilder Content(string value) => this.Set("content", value);
    public TabStripItemBuilder Content(Func<object, object> value) => this.Set("content", value(null!) as IHtmlContent ?? new HtmlString(value(null!)?.ToString()));
    /// <summary>
    /// As in the other LoadContentFrom stubs, routeValues is ignored and the URL is
    /// "/controller/action" instead of one built through routing.
    /// </summary>
    public TabStripItemBuilder LoadContentFrom(string actionName, string controllerName, object? routeValues = null) => this.Set("contentUrl", $"/{controllerName}/{actionName}");
    public TabStripItemBuilder LoadContentFrom(string url) => this.Set("contentUrl", url);
}

public class TaskBoardBuilder : WidgetBuilderBase<Widget, TaskBoardBuilder>
{
    public TaskBoardBuilder(Widget component) : base(component) { }
    public TaskBoardBuilder AutoBind(bool value = true) => this.Set("autoBind", value);
    public TaskBoardBuilder Template<TModel>(TemplateBuilder<TModel> template) { using var writer = new StringWriter(); template.WriteTo(writer, System.Text.Encodings.Web.HtmlEncoder.Default); return this.Set("template", writer.ToString()); }
    public TaskBoardBuilder ColumnSettings(Action<TaskBoardColumnSettingsBuilder> configurator) => this.Configure("columnSettings", o => new TaskBoardColumnSettingsBuilder(o), configurator);
    public TaskBoardBuilder Toolbar(bool value) => this.Set("toolbar", value);
    public TaskBoardBuilder Height(string value) => this.Set("height", value);
    public TaskBoardBuilder Height(int value) => this.Set("height", value);
    public TaskBoardBuilder Toolbar(Action<OptionsBag> configurator) => this.Configure("toolbar", o => new OptionsBag(o), configurator);
    public TaskBoardBuilder Events(Action<TaskBoardEventBuilder> configurator) => this.Configure("events", o => new TaskBoardEventBuilder(o), configurator);
    public TaskBoardBuilder DataTitleField(string value) => this.Set("dataTitleField", value);
    public TaskBoardBuilder DataDescriptionField(string value) => this.Set("dataDescriptionField", value);
    public TaskBoardBuilder DataCategoryField(string value) => this.Set("dataCategoryField", value);
    public TaskBoardBuilder DataStatusField(string value) => this.Set("dataStatusField", value);
    public TaskBoardBuilder TemplateId(string value) => this.Set("templateId", value);
    public TaskBoardBuilder Editable(bool value = true) => this.Set("editable", value);
    public TaskBoardBuilder PreviewPane(bool value = true) => this.Set("previewPane", value);
    public TaskBoardBuilder Selectable(bool value = true) => this.Set("selectable", value);
    public TaskBoardBuilder DataSource(string dataSourceId) => this.Set("dataSource", dataSourceId);
    public TaskBoardBuilder DataSource(Action<DataSourceBuilder<object>> configurator) => this.Configure("dataSource", o => new DataSourceBuilder<object>(o), configurator);
    public TaskBoardBuilder Columns(System.Collections.IEnumerable data) => this.Set("columns", data);
    public TaskBoardBuilder Columns(Action<DataSourceBuilder<object>> configurator) => this.Configure("columns", o => new DataSourceBuilder<object>(o), configurator);
}

public class TextAreaBuilder : WidgetBuilderBase<Widget, TextAreaBuilder>
{
    public TextAreaBuilder(Widget component) : base(component) { }
    public TextAreaBuilder MaxLength(int value) => this.Set("maxLength", value);
    public TextAreaBuilder Resize(TextAreaResize value) => this.Set("resize", value);
    public TextAreaBuilder Rows(int value) => this.Set("rows", value);
    public TextAreaBuilder Cols(int value) => this.Set("cols", value);
    public TextAreaBuilder Events(Action<TextAreaEventBuilder> configurator) => this.Configure("events", o => new TextAreaEventBuilder(o), configurator);
    public TextAreaBuilder Overflow(string value) => this.Set("overflow", value);
    public TextAreaBuilder Enable(bool value = true) => this.Set("enable", value);
    public TextAreaBuilder Readonly(bool value = true) => this.Set("readonly", value);
    public TextAreaBuilder Label(Action<TextAreaLabelSettingsBuilder> configurator) => this.Configure("label", o => new TextAreaLabelSettingsBuilder(o), configurator);
    public TextAreaBuilder Size(ComponentSize value) => this.Set("size", value);
    public TextAreaBuilder Rounded(Rounded value) => this.Set("rounded", value);
    public TextAreaBuilder FillMode(FillMode value) => this.Set("fillMode", value);
    public TextAreaBuilder Placeholder(string value) => this.Set("placeholder", value);
    public TextAreaBuilder Value(object? value) { this.Component.Value = value; return this; }
}

public class TextBoxBuilder : WidgetBuilderBase<Widget, TextBoxBuilder>
{
    public TextBoxBuilder(Widget component) : base(component) { }
    public TextBoxBuilder ClearButton(bool value = true) => this.Set("clearButton", value);
    public TextBoxBuilder Events(Action<TextBoxEventBuilder> configurator) => this.Configure("events", o => new TextBoxEventBuilder(o), configurator);
    public TextBoxBuilder Prefix(Action<OptionsBag> configurator) => this.Configure("prefix", o => new OptionsBag(o), configurator);
    public TextBoxBuilder Suffix(Action<OptionsBag> configurator) => this.Configure("suffix", o => new OptionsBag(o), configurator);
    public TextBoxBuilder MaxLength(int value) => this.Set("maxLength", value);
    public TextBoxBuilder Enable(bool value = true) => this.Set("enable", value);
    public TextBoxBuilder Readonly(bool value = true) => this.Set("readonly", value);
    public TextBoxBuilder Label(Action<TextBoxLabelSettingsBuilder<string>> configurator) => this.Configure("label", o => new TextBoxLabelSettingsBuilder<string>(o), configurator);
    public TextBoxBuilder Size(ComponentSize value) => this.Set("size", value);
    public TextBoxBuilder Rounded(Rounded value) => this.Set("rounded", value);
    public TextBoxBuilder FillMode(FillMode value) => this.Set("fillMode", value);
    public TextBoxBuilder Placeholder(string value) => this.Set("placeholder", value);
    public TextBoxBuilder Value(object? value) { this.Component.Value = value; return this; }
}

public class TimelineBuilder : WidgetBuilderBase<Widget, TimelineBuilder>
{
    public TimelineBuilder(Widget component) : base(component) { }
    public TimelineBuilder AlternatingMode(bool value = true) => this.Set("alternatingMode", value);
    public TimelineBuilder CollapsibleEvents(bool value = true) => this.Set("collapsibleEvents", value);
    public TimelineBuilder DataDateField(string value) => this.Set("dataDateField", value);
    public TimelineBuilder DataDescriptionField(string value) => this.Set("dataDescriptionField", value);
    public TimelineBuilder DataSubtitleField(string value) => this.Set("dataSubtitleField", value);
    public TimelineBuilder DataTitleField(string value) => this.Set("dataTitleField", value);
    public TimelineBuilder DataImagesField(string value) => this.Set("dataImagesField", value);
    public TimelineBuilder DataActionsField(string value) => this.Set("dataActionsField", value);
    public TimelineBuilder DateFormat(string value) => this.Set("dateFormat", value);
    public TimelineBuilder EventTemplateId(string value) => this.Set("eventTemplateId", value);
    public TimelineBuilder Orientation(TimelineOrientation value) => this.Set("orientation", value);
    public TimelineBuilder Events(Action<TimelineEventBuilder> configurator) => this.Configure("events", o => new TimelineEventBuilder(o), configurator);
    public TimelineBuilder DataSource(Action<DataSourceBuilder<object>> configurator) => this.Configure("dataSource", o => new DataSourceBuilder<object>(o), configurator);
}

public class TooltipBuilder : WidgetBuilderBase<Widget, TooltipBuilder>
{
    public TooltipBuilder(Widget component) : base(component) { }
    public TooltipBuilder Animation(bool value = true) => this.Set("animation", value);
    public TooltipBuilder Content(string value) => this.Set("content", value);
    public TooltipBuilder Content(Func<object, object> value) => this.Set("content", value(null!)?.ToString());
    public TooltipBuilder ContentTemplateId(string value) => this.Set("contentTemplateId", value);
    public TooltipBuilder Filter(string value) => this.Set("filter", value);
    public TooltipBuilder For(string value) => this.Set("for", value);
    public TooltipBuilder Position(TooltipPosition value) => this.Set("position", value);
    public TooltipBuilder ShowAfter(int value) => this.Set("showAfter", value);
    public TooltipBuilder ShowOn(string value) => this.Set("showOn", value);
    public TooltipBuilder AutoHide(bool value = true) => this.Set("autoHide", value);
    public TooltipBuilder Callout(bool value = true) => this.Set("callout", value);
    public TooltipBuilder Width(int value) => this.Set("width", value);
    public TooltipBuilder Height(int value) => this.Set("height", value);
    public TooltipBuilder Events(Action<TooltipEventBuilder> configurator) => this.Configure("events", o => new TooltipEventBuilder(o), configurator);
    /// <summary>
    /// The URL is "/controller/action" and routeValues is ignored, whereas the library produces the
    /// address through routing.
    /// </summary>
    public TooltipBuilder LoadContentFrom(string actionName, string controllerName, object? routeValues = null) => this.Set("contentUrl", $"/{controllerName}/{actionName}");
    public TooltipBuilder LoadContentFrom(string url) => this.Set("contentUrl", url);
}

public class UploadBuilder : WidgetBuilderBase<Widget, UploadBuilder>
{
    public UploadBuilder(Widget component) : base(component) { }
    public UploadBuilder Async(Action<UploadAsyncSettingsBuilder> configurator) => this.Configure("async", o => new UploadAsyncSettingsBuilder(o), configurator);
    public UploadBuilder Events(Action<UploadEventBuilder> configurator) => this.Configure("events", o => new UploadEventBuilder(o), configurator);
    public UploadBuilder Files(Action<UploadFileFactory> configurator) => this.Configure("files", o => new UploadFileFactory(o), configurator);
    public UploadBuilder Multiple(bool value = true) => this.Set("multiple", value);
    public UploadBuilder Validation(Action<UploadValidationSettingsBuilder> configurator) => this.Configure("validation", o => new UploadValidationSettingsBuilder(o), configurator);
    public UploadBuilder ShowFileList(bool value = true) => this.Set("showFileList", value);
    public UploadBuilder Enable(bool value = true) => this.Set("enable", value);
    public UploadBuilder DropZone(string value) => this.Set("dropZone", value);
    public UploadBuilder Directory(bool value = true) => this.Set("directory", value);
    public UploadBuilder DirectoryDrop(bool value = true) => this.Set("directoryDrop", value);
    public UploadBuilder TemplateId(string value) => this.Set("templateId", value);
    public UploadBuilder Messages(Action<OptionsBag> configurator) => this.Configure("messages", o => new OptionsBag(o), configurator);
}

public class UploadAsyncSettingsBuilder : OptionsBuilder<UploadAsyncSettingsBuilder>
{
    public UploadAsyncSettingsBuilder(IDictionary<string, object?> options) : base(options) { }
    public UploadAsyncSettingsBuilder AutoUpload(bool value = true) => this.Set("autoUpload", value);
    public UploadAsyncSettingsBuilder Batch(bool value = true) => this.Set("batch", value);
    public UploadAsyncSettingsBuilder Concurrent(bool value = true) => this.Set("concurrent", value);
    public UploadAsyncSettingsBuilder ChunkSize(double value) => this.Set("chunkSize", value);
    public UploadAsyncSettingsBuilder SaveField(string value) => this.Set("saveField", value);
    public UploadAsyncSettingsBuilder RemoveField(string value) => this.Set("removeField", value);
    public UploadAsyncSettingsBuilder WithCredentials(bool value = true) => this.Set("withCredentials", value);
    /// <summary>
    /// The save URL is "/controller/action" and routeValues is ignored, whereas the library
    /// generates it through routing.
    /// </summary>
    public UploadAsyncSettingsBuilder Save(string actionName, string controllerName, object? routeValues = null) => this.Set("saveUrl", $"/{controllerName}/{actionName}");
    /// <summary>
    /// The remove URL follows the same fixed "/controller/action" pattern, and routeValues is
    /// ignored.
    /// </summary>
    public UploadAsyncSettingsBuilder Remove(string actionName, string controllerName, object? routeValues = null) => this.Set("removeUrl", $"/{controllerName}/{actionName}");
    public UploadAsyncSettingsBuilder SaveUrl(string value) => this.Set("saveUrl", value);
    public UploadAsyncSettingsBuilder RemoveUrl(string value) => this.Set("removeUrl", value);
}

public class UploadValidationSettingsBuilder : OptionsBuilder<UploadValidationSettingsBuilder>
{
    public UploadValidationSettingsBuilder(IDictionary<string, object?> options) : base(options) { }
    public UploadValidationSettingsBuilder AllowedExtensions(params string[] values) => this.Set("allowedExtensions", values);
    public UploadValidationSettingsBuilder MaxFileSize(double value) => this.Set("maxFileSize", value);
    public UploadValidationSettingsBuilder MinFileSize(double value) => this.Set("minFileSize", value);
}

public class UploadFileFactory : OptionsBuilder<UploadFileFactory>
{
    public UploadFileFactory(IDictionary<string, object?> options) : base(options) { }
    /// <summary>
    /// Add returns the same factory instead of starting a new file entry, so the Name, Extension
    /// and Size calls for every file write to one dictionary. A second file therefore overwrites
    /// the first, whereas the library's Add appends a separate initial file.
    /// </summary>
    public UploadFileFactory Add() => this;
    public UploadFileFactory Name(string value) => this.Set("name", value);
    public UploadFileFactory Extension(string value) => this.Set("extension", value);
    public UploadFileFactory Size(double value) => this.Set("size", value);
}

public class NotificationBuilder : WidgetBuilderBase<Widget, NotificationBuilder>
{
    public NotificationBuilder(Widget component) : base(component) { }
    public NotificationBuilder AutoHideAfter(int value) => this.Set("autoHideAfter", value);
    public NotificationBuilder Position(Action<OptionsBag> configurator) => this.Configure("position", o => new OptionsBag(o), configurator);
    public NotificationBuilder Stacking(string value) => this.Set("stacking", value);
    public NotificationBuilder Button(bool value = true) => this.Set("button", value);
    public NotificationBuilder HideOnClick(bool value = true) => this.Set("hideOnClick", value);
    public NotificationBuilder Width(int value) => this.Set("width", value);
    public NotificationBuilder Events(Action<NotificationEventBuilder> configurator) => this.Configure("events", o => new NotificationEventBuilder(o), configurator);
    public NotificationBuilder TemplateId(string value) => this.Set("templateId", value);
    public NotificationBuilder Templates(Action<OptionsBag> configurator) => this.Configure("templates", o => new OptionsBag(o), configurator);
}

public class AutoCompleteBuilder : WidgetBuilderBase<Widget, AutoCompleteBuilder>
{
    public AutoCompleteBuilder(Widget component) : base(component) { }
    public AutoCompleteBuilder Separator(string value) => this.Set("separator", value);
    public AutoCompleteBuilder Separator(params string[] values) => this.Set("separator", values);
    public AutoCompleteBuilder BindTo(object value) => this.Set("bindTo", value);
    public AutoCompleteBuilder DataTextField(string value) => this.Set("dataTextField", value);
    public AutoCompleteBuilder Filter(FilterType value) => this.Set("filter", value);
    public AutoCompleteBuilder Filter(string value) => this.Set("filter", value);
    public AutoCompleteBuilder MinLength(int value) => this.Set("minLength", value);
    public AutoCompleteBuilder Events(Action<AutoCompleteEventBuilder> configurator) => this.Configure("events", o => new AutoCompleteEventBuilder(o), configurator);
    public AutoCompleteBuilder Template(string value) => this.Set("template", value);
    public AutoCompleteBuilder Suggest(bool value = true) => this.Set("suggest", value);
    public AutoCompleteBuilder Height(int value) => this.Set("height", value);
    public AutoCompleteBuilder DataSource(Action<DataSourceBuilder<object>> configurator) => this.Configure("dataSource", o => new DataSourceBuilder<object>(o), configurator);
    public AutoCompleteBuilder Enable(bool value = true) => this.Set("enable", value);
    public AutoCompleteBuilder Readonly(bool value = true) => this.Set("readonly", value);
    public AutoCompleteBuilder Label(Action<AutoCompleteLabelSettingsBuilder> configurator) => this.Configure("label", o => new AutoCompleteLabelSettingsBuilder(o), configurator);
    public AutoCompleteBuilder Size(ComponentSize value) => this.Set("size", value);
    public AutoCompleteBuilder Rounded(Rounded value) => this.Set("rounded", value);
    public AutoCompleteBuilder FillMode(FillMode value) => this.Set("fillMode", value);
    public AutoCompleteBuilder Placeholder(string value) => this.Set("placeholder", value);
    public AutoCompleteBuilder Value(object? value) { this.Component.Value = value; return this; }
}

public class AIPromptBuilder : WidgetBuilderBase<Widget, AIPromptBuilder>
{
    public AIPromptBuilder(Widget component) : base(component) { }
    public AIPromptBuilder ActiveView(int value) => this.Set("activeView", value);
    public AIPromptBuilder ActiveView(string value) => this.Set("activeView", value);
    public AIPromptBuilder Events(Action<AIPromptEventBuilder> configurator) => this.Configure("events", o => new AIPromptEventBuilder(o), configurator);
    public AIPromptBuilder ToolbarItems(Action<OptionsBag> configurator) => this.Configure("toolbarItems", o => new OptionsBag(o), configurator);
    public AIPromptBuilder Views(Action<OptionsBag> configurator) => this.Configure("views", o => new OptionsBag(o), configurator);
}

public class SwitchBuilder : WidgetBuilderBase<Widget, SwitchBuilder>
{
    public SwitchBuilder(Widget component) : base(component) { }
    public SwitchBuilder Checked(bool value = true) => this.Set("checked", value);
    public SwitchBuilder Enabled(bool value = true) => this.Set("enabled", value);
    public SwitchBuilder Events(Action<SwitchEventBuilder> configurator) => this.Configure("events", o => new SwitchEventBuilder(o), configurator);
    public SwitchBuilder Messages(Action<OptionsBag> configurator) => this.Configure("messages", o => new OptionsBag(o), configurator);
    public SwitchBuilder Size(ComponentSize value) => this.Set("size", value);
    public SwitchBuilder Width(int value) => this.Set("width", value);
}

/// <summary>
/// This one untyped bag stands in for many of the library's typed sub-builders, such as the
/// scheduler's views and resources and the text box's prefix and suffix. It accepts any key through
/// Option, and Add appends a fresh dictionary to an "items" list.
/// </summary>
public class OptionsBag : OptionsBuilder<OptionsBag>
{
    public OptionsBag(IDictionary<string, object?> options) : base(options) { }
    public OptionsBag Add() { var item = new Dictionary<string, object?>(); ListOf(this.Options, "items").Add(item); return new OptionsBag(item); }
    public OptionsBag Option(string key, object? value) => this.Set(key, value);
    public OptionsBag Type(object value) => this.Set("type", value);
    public OptionsBag Mode(object value) => this.Set("mode", value);
    public OptionsBag CreateAt(object value) => this.Set("createAt", value);
    public OptionsBag MinLength(int value) => this.Set("minLength", value);
    public OptionsBag SuggestionOperator(object value) => this.Set("suggestionOperator", value);
    public OptionsBag Enabled(bool value = true) => this.Set("enabled", value);
    public OptionsBag Read(string actionName, string controllerName, object? routeValues = null) => this.Set("read", CrudOperationBuilder.UrlOf(actionName, controllerName, routeValues));
}

/// <summary>
/// Instead of the library's typed option members, this builder records arbitrary keys given through
/// Option, and no check is made on their names or values.
/// </summary>
public class DiagramDefaultsBuilder : OptionsBuilder<DiagramDefaultsBuilder>
{
    public DiagramDefaultsBuilder(IDictionary<string, object?> options) : base(options) { }
    public DiagramDefaultsBuilder Option(string key, object? value) => this.Set(key, value);
}

public class TaskBoardColumnSettingsBuilder : OptionsBuilder<TaskBoardColumnSettingsBuilder>
{
    public TaskBoardColumnSettingsBuilder(IDictionary<string, object?> options) : base(options) { }
    public TaskBoardColumnSettingsBuilder DataTextField(string value) => this.Set("dataTextField", value);
    public TaskBoardColumnSettingsBuilder DataStatusField(string value) => this.Set("dataStatusField", value);
    public TaskBoardColumnSettingsBuilder DataOrderField(string value) => this.Set("dataOrderField", value);
    public TaskBoardColumnSettingsBuilder Width(string value) => this.Set("width", value);
    public TaskBoardColumnSettingsBuilder Template(string value) => this.Set("template", value);
    public TaskBoardColumnSettingsBuilder Template<TModel>(TemplateBuilder<TModel> template) { using var writer = new StringWriter(); template.WriteTo(writer, System.Text.Encodings.Web.HtmlEncoder.Default); return this.Set("template", writer.ToString()); }
}
