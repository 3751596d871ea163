// Stands in for further widget options of Telerik UI for ASP.NET Core (Kendo.Mvc.UI) that the
// Web.Console views call: AIPrompt toolbar/view types, diagram layout types, animations, the
// DropDownButton and ToggleButton widgets and more fluent settings. As in the rest of this stand-in,
// every option is recorded into the widget's options and written out with its plain HTML.
using System.Dynamic;
using System.Linq.Expressions;
using Kendo.Mvc.UI.Fluent;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Kendo.Mvc.UI
{
    public enum ItemType { Button, Separator, Spacer }
    public enum ViewType { Prompt, Output, Commands, PromptCommands, Custom }
    public enum DiagramLayoutType { Tree, Force, Layered }
    public enum DiagramLayoutSubtype { Down, Up, Left, Right, MindmapHorizontal, MindmapVertical, Radial, Tipover }
    public enum FadeDirection { In, Out }
}

namespace Kendo.Mvc.UI.Fluent
{
    public class DropDownButtonBuilder : WidgetBuilderBase<Widget, DropDownButtonBuilder>
    {
        public DropDownButtonBuilder(Widget component) : base(component) { }
        public DropDownButtonBuilder Icon(string value) => this.Set("icon", value);
        public DropDownButtonBuilder FillMode(FillMode value) => this.Set("fillMode", value);
        public DropDownButtonBuilder Events(Action<ButtonEventBuilder> configurator) => this.Configure("events", o => new ButtonEventBuilder(o), configurator);
        public DropDownButtonBuilder Items(Action<ToolBarItemFactory> configurator) => this.Configure("items", o => new ToolBarItemFactory(o), configurator);
    }
}

// In Kendo.Mvc.UI, which every view imports (the real suite has these as builder members).
namespace Kendo.Mvc.UI
{
    public static class ConsoleWidgetExtensions
    {
        public static DropDownButtonBuilder DropDownButton(this WidgetFactory factory) => new(new Widget("dropdownbutton", "button", factory.HtmlHelper));

        public static ButtonBuilder ToggleButton(this WidgetFactory factory) => new(new Widget("togglebutton", "button", factory.HtmlHelper));

        public static EditorEventBuilder Keyup(this EditorEventBuilder builder, string handler) => Set(builder, "keyup", handler);

        public static ToolBarItemBuilder Template<TModel>(this ToolBarItemBuilder builder, IHtmlContent template)
        {
            using var writer = new StringWriter();
            template.WriteTo(writer, System.Text.Encodings.Web.HtmlEncoder.Default);
            return Set(builder, "template", writer.ToString());
        }

        public static DataSourceSortDescriptorFactory<T> Order<T>(this DataSourceSortDescriptorFactory<T> builder, Kendo.Mvc.ListSortDirection direction)
            => builder.Order(direction == Kendo.Mvc.ListSortDirection.Descending ? System.ComponentModel.ListSortDirection.Descending : System.ComponentModel.ListSortDirection.Ascending);

        // Grid / TreeList columns

        /// <summary>A new column (TreeList columns.Add()), configured through its builder.</summary>
        public static GridBoundColumnBuilder<T> Add<T>(this GridColumnFactory<T> factory)
        {
            var column = new Dictionary<string, object?>();
            OptionsBuilder<GridColumnFactory<T>>.ListOf(factory.Options, "items").Add(column);
            return new GridBoundColumnBuilder<T>(column);
        }

        /// <summary>A foreign-key column whose values are the given list items (value and text).</summary>
        public static GridBoundColumnBuilder<T> ForeignKey<T, TValue>(this GridColumnFactory<T> factory, Expression<Func<T, TValue>> expression, IEnumerable<SelectListItem> data)
            => factory.ForeignKey(expression, data.Select(x => new { x.Value, x.Text }).ToList(), "Value", "Text");

        public static GridBoundColumnBuilder<T> Editor<T>(this GridBoundColumnBuilder<T> builder, string editor) => Set(builder, "editor", editor);

        public static GridBoundColumnBuilder<T> TemplateId<T>(this GridBoundColumnBuilder<T> builder, string templateId) => Set(builder, "templateId", templateId);

        public static ComboBoxBuilder ClearButton(this ComboBoxBuilder builder, bool value) => Set(builder, "clearButton", value);

        public static GridBoundColumnBuilder<T> HeaderTemplate<T>(this GridBoundColumnBuilder<T> builder, string template) => Set(builder, "headerTemplate", template);

        public static TreeListBuilder<T> Filterable<T>(this TreeListBuilder<T> builder, Action<OptionsBag> configurator) => Configure(builder, "filterable", configurator);

        public static TreeListBuilder<T> ColumnMenu<T>(this TreeListBuilder<T> builder, Action<OptionsBag> configurator) => Configure(builder, "columnMenu", configurator);

        public static ProgressBarBuilder Animation(this ProgressBarBuilder builder, Action<OptionsBag> configurator) => Configure(builder, "animation", configurator);

        // Diagram

        /// <summary>The data source of the diagram's shapes (the builder it is called on).</summary>
        public static DataSourceBuilder<T> ShapeDataSource<T>(this DataSourceBuilder<T> builder) => builder;

        public static DataSourceModelDescriptorFactory<object> Id(this DataSourceModelDescriptorFactory<object> builder, Func<dynamic, object> member) => Set(builder, "id", MemberPath.Of(member));
        public static DataSourceModelDescriptorFactory<object> From(this DataSourceModelDescriptorFactory<object> builder, Func<dynamic, object> member) => Set(builder, "from", MemberPath.Of(member));
        public static DataSourceModelDescriptorFactory<object> To(this DataSourceModelDescriptorFactory<object> builder, Func<dynamic, object> member) => Set(builder, "to", MemberPath.Of(member));
        public static DataSourceModelDescriptorFactory<object> Text(this DataSourceModelDescriptorFactory<object> builder, Func<dynamic, object> member) => Set(builder, "text", MemberPath.Of(member));
        public static DataSourceModelFieldBuilder Field(this DataSourceModelDescriptorFactory<object> builder, Func<dynamic, object> member)
            => new(OptionsBuilder<DataSourceModelFieldBuilder>.ChildOf(OptionsBuilder<DataSourceModelFieldBuilder>.ChildOf(builder.Options, "fields"), MemberPath.Of(member)));

        public static DiagramDefaultsBuilder Resize(this DiagramDefaultsBuilder builder, bool value) => builder.Option("resize", value);
        public static DiagramDefaultsBuilder Rotate(this DiagramDefaultsBuilder builder, bool value) => builder.Option("rotate", value);
        public static DiagramDefaultsBuilder Editable(this DiagramDefaultsBuilder builder, bool value) => builder.Option("editable", value);
        public static DiagramDefaultsBuilder Multiple(this DiagramDefaultsBuilder builder, bool value) => builder.Option("multiple", value);
        public static DiagramDefaultsBuilder Type(this DiagramDefaultsBuilder builder, DiagramLayoutType value) => builder.Option("type", value.ToString().ToLowerInvariant());
        public static DiagramDefaultsBuilder Subtype(this DiagramDefaultsBuilder builder, DiagramLayoutSubtype value) => builder.Option("subtype", value.ToString().ToLowerInvariant());
        public static DiagramDefaultsBuilder Type(this DiagramDefaultsBuilder builder, string value) => builder.Option("type", value);
        public static DiagramDefaultsBuilder NodeDistance(this DiagramDefaultsBuilder builder, double value) => builder.Option("nodeDistance", value);
        public static DiagramDefaultsBuilder LayerSeparation(this DiagramDefaultsBuilder builder, double value) => builder.Option("layerSeparation", value);
        public static DiagramDefaultsBuilder Visual(this DiagramDefaultsBuilder builder, string handler) => builder.Option("visual", handler);
        public static DiagramDefaultsBuilder Template(this DiagramDefaultsBuilder builder, string template) => builder.Option("template", template);
        public static DiagramDefaultsBuilder Color(this DiagramDefaultsBuilder builder, string value) => builder.Option("color", value);
        public static DiagramDefaultsBuilder Width(this DiagramDefaultsBuilder builder, double value) => builder.Option("width", value);
        public static DiagramDefaultsBuilder Content(this DiagramDefaultsBuilder builder, Action<DiagramDefaultsBuilder> configurator) => Configure(builder, "content", configurator);
        public static DiagramDefaultsBuilder Stroke(this DiagramDefaultsBuilder builder, Action<DiagramDefaultsBuilder> configurator) => Configure(builder, "stroke", configurator);
        public static DiagramDefaultsBuilder EndCap(this DiagramDefaultsBuilder builder, Action<DiagramDefaultsBuilder> configurator) => Configure(builder, "endCap", configurator);
        public static DiagramDefaultsBuilder Tools(this DiagramDefaultsBuilder builder, Action<DiagramDefaultsBuilder> configurator) => Configure(builder, "tools", configurator);

        /// <summary>A custom tool added to the tools list, configured through its builder.</summary>
        public static DiagramDefaultsBuilder Custom(this DiagramDefaultsBuilder builder)
        {
            var tool = new Dictionary<string, object?>();
            OptionsBuilder<DiagramDefaultsBuilder>.ListOf(builder.Options, "items").Add(tool);
            return new DiagramDefaultsBuilder(tool);
        }

        // Free-form options (AIPrompt items and views, animations, notification position, scrolling)

        public static OptionsBag Icon(this OptionsBag builder, string value) => builder.Option("icon", value);
        public static OptionsBag Id(this OptionsBag builder, string value) => builder.Option("id", value);
        public static OptionsBag Text(this OptionsBag builder, string value) => builder.Option("text", value);
        public static OptionsBag Click(this OptionsBag builder, string handler) => builder.Option("click", handler);
        public static OptionsBag FillMode(this OptionsBag builder, ButtonFillMode value) => builder.Option("fillMode", value.ToString().ToLowerInvariant());
        public static OptionsBag Rounded(this OptionsBag builder, Rounded value) => builder.Option("rounded", value.ToString().ToLowerInvariant());
        public static OptionsBag ThemeColor(this OptionsBag builder, ThemeColor value) => builder.Option("themeColor", value.ToString().ToLowerInvariant());
        public static OptionsBag ButtonText(this OptionsBag builder, string value) => builder.Option("buttonText", value);
        public static OptionsBag ViewTemplate(this OptionsBag builder, string value) => builder.Option("viewTemplate", value);
        public static OptionsBag PromptCommands(this OptionsBag builder, Action<OptionsBag> configurator) => Configure(builder, "promptCommands", configurator);
        public static OptionsBag Open(this OptionsBag builder, Action<OptionsBag> configurator) => Configure(builder, "open", configurator);
        public static OptionsBag Fade(this OptionsBag builder, FadeDirection direction) => builder.Option("effects", "fade:" + direction.ToString().ToLowerInvariant());
        public static OptionsBag Duration(this OptionsBag builder, int milliseconds) => builder.Option("duration", milliseconds);
        public static OptionsBag Height(this OptionsBag builder, int value) => builder.Option("height", value);
        public static OptionsBag Top(this OptionsBag builder, float value) => builder.Option("top", value);
        public static OptionsBag Pinned(this OptionsBag builder, bool value) => builder.Option("pinned", value);
        public static OptionsBag Operator(this OptionsBag builder, string value) => builder.Option("operator", value);
        public static OptionsBag ShowOperators(this OptionsBag builder, bool value) => builder.Option("showOperators", value);
        public static OptionsBag Sortable(this OptionsBag builder, bool value) => builder.Option("sortable", value);
        public static OptionsBag Columns(this OptionsBag builder, bool value) => builder.Option("columns", value);
        public static OptionsBag Filterable(this OptionsBag builder, bool value) => builder.Option("filterable", value);

        private static TBuilder Set<TBuilder>(TBuilder builder, string key, object? value) where TBuilder : OptionsBuilder<TBuilder>
        {
            builder.Options[key] = value;
            return builder;
        }

        private static TBuilder Configure<TBuilder, TChild>(TBuilder builder, string key, Action<TChild> configurator) where TBuilder : OptionsBuilder<TBuilder>
        {
            var child = OptionsBuilder<TBuilder>.ChildOf(builder.Options, key);
            configurator((TChild)Activator.CreateInstance(typeof(TChild), child)!);
            return builder;
        }

        private static TBuilder Configure<TBuilder>(TBuilder builder, string key, Action<OptionsBag> configurator) where TBuilder : OptionsBuilder<TBuilder>
            => Configure<TBuilder, OptionsBag>(builder, key, configurator);

        private static DiagramDefaultsBuilder Configure(DiagramDefaultsBuilder builder, string key, Action<DiagramDefaultsBuilder> configurator)
            => Configure<DiagramDefaultsBuilder, DiagramDefaultsBuilder>(builder, key, configurator);
    }

}

namespace Kendo.Mvc.UI.Fluent
{
    /// <summary>
    /// The member path a lambda over a dynamic item reads (m => m.From gives "From"): the lambda is
    /// run once on a recorder that notes each member read.
    /// </summary>
    internal static class MemberPath
    {
        public static string Of(Func<dynamic, object> member)
        {
            var recorder = new Recorder();
            member(recorder);
            return string.Join(".", recorder.Parts);
        }

        private sealed class Recorder : DynamicObject
        {
            public List<string> Parts { get; } = new();

            public override bool TryGetMember(GetMemberBinder binder, out object? result)
            {
                this.Parts.Add(binder.Name);
                result = this;
                return true;
            }
        }
    }
}
