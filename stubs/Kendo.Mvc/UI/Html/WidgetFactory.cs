// Stands in for Kendo.Mvc.UI.Fluent.WidgetFactory and the Html.Kendo() entry point of Telerik UI
// for ASP.NET Core: it creates the widget builders; each widget renders as plain HTML.
using System.Linq.Expressions;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Kendo.Mvc.UI.Fluent
{
    public class WidgetFactory
    {
        public WidgetFactory(IHtmlHelper htmlHelper)
        {
            this.HtmlHelper = htmlHelper;
        }

        public IHtmlHelper HtmlHelper { get; }

        protected Widget New(string role, string tagName = "div") => new Widget(role, tagName, this.HtmlHelper);

        public virtual AIPromptBuilder AIPrompt() => new(this.New("aiprompt"));
        public virtual AutoCompleteBuilder AutoComplete() => new(this.New("autocomplete", "input"));
        public virtual ButtonBuilder Button() => new(this.New("button", "button"));
        public virtual ButtonGroupBuilder ButtonGroup() => new(this.New("buttongroup"));
        public virtual CheckBoxBuilder CheckBox() => new(this.New("checkbox", "input"));
        public virtual ChipListBuilder ChipList() => new(this.New("chiplist"));
        public virtual ComboBoxBuilder ComboBox() => new(this.New("combobox", "input"));
        public virtual ContextMenuBuilder ContextMenu() => new(this.New("contextmenu", "ul"));
        public virtual DataSourceWidgetBuilder DataSource<T>() => new(this.New("datasource", "script"));
        public virtual DatePickerBuilder DatePicker() => new(this.New("datepicker", "input"));
        public virtual DateTimePickerBuilder DateTimePicker() => new(this.New("datetimepicker", "input"));
        public virtual IHtmlContent DeferredScripts(bool loadJQuery = true, bool loadKendo = true) => HtmlString.Empty; // widget scripts are not rendered
        public virtual DiagramBuilder Diagram() => new(this.New("diagram"));
        public virtual DiagramBuilder Diagram<TShape, TConnection>() => new(this.New("diagram"));
        public virtual DropDownListBuilder DropDownList() => new(this.New("dropdownlist", "input"));
        public virtual DropDownTreeBuilder DropDownTree() => new(this.New("dropdowntree", "input"));
        public virtual EditorBuilder Editor() => new(this.New("editor", "textarea"));
        public virtual GridBuilder<T> Grid<T>() where T : class => new(this.New("grid"));
        public virtual GridBuilder<T> Grid<T>(IEnumerable<T> data) where T : class => new GridBuilder<T>(this.New("grid")).BindTo(data);
        public virtual GridBuilder<object> Grid(string dataSourceId) => new GridBuilder<object>(this.New("grid"));
        public virtual ListBoxBuilder ListBox() => new(this.New("listbox", "select"));
        public virtual ListViewBuilder<T> ListView<T>() where T : class => new(this.New("listview"));
        public virtual ListViewBuilder<T> ListView<T>(IEnumerable<T> data) where T : class => new ListViewBuilder<T>(this.New("listview")).BindTo(data);
        public virtual MultiSelectBuilder MultiSelect() => new(this.New("multiselect", "select"));
        public virtual NotificationBuilder Notification() => new(this.New("notification", "span"));
        public virtual NumericTextBoxBuilder<double> NumericTextBox() => new(this.New("numerictextbox", "input"));
        public virtual NumericTextBoxBuilder<T> NumericTextBox<T>() where T : struct => new(this.New("numerictextbox", "input"));
        public virtual PagerBuilder Pager() => new(this.New("pager"));
        public virtual PanelBarBuilder PanelBar() => new(this.New("panelbar", "ul"));
        public virtual ProgressBarBuilder ProgressBar() => new(this.New("progressbar"));
        public virtual RadioButtonBuilder RadioButton() => new(this.New("radiobutton", "input"));
        public virtual SchedulerBuilder<T> Scheduler<T>() where T : class => new(this.New("scheduler"));
        public virtual StepperBuilder Stepper() => new(this.New("stepper", "nav"));
        public virtual SwitchBuilder Switch() => new(this.New("switch", "input"));
        public virtual TabStripBuilder TabStrip() => new(this.New("tabstrip"));
        public virtual TaskBoardBuilder TaskBoard() => new(this.New("taskboard"));
        public virtual TaskBoardBuilder TaskBoard<TCard, TColumn>() => new(this.New("taskboard"));
        public virtual TemplateBuilder<object> Template() => new(this.HtmlHelper);
        public virtual TextAreaBuilder TextArea() => new(this.New("textarea", "textarea"));
        public virtual TextBoxBuilder TextBox() => new(this.New("textbox", "input"));
        public virtual TimelineBuilder Timeline<T>() where T : class => new(this.New("timeline"));
        public virtual ToolBarBuilder ToolBar() => new(this.New("toolbar"));
        public virtual TooltipBuilder Tooltip() => new(this.New("tooltip", "span"));
        public virtual TreeListBuilder<T> TreeList<T>() where T : class => new(this.New("treelist"));
        public virtual TreeViewBuilder TreeView() => new(this.New("treeview"));
        public virtual UploadBuilder Upload() => new(this.New("upload", "input"));
        public virtual WindowBuilder Window() => new(this.New("window"));
    }

    public class WidgetFactory<TModel> : WidgetFactory
    {
        public WidgetFactory(IHtmlHelper<TModel> htmlHelper) : base(htmlHelper)
        {
            this.HtmlHelper = htmlHelper;
        }

        public new IHtmlHelper<TModel> HtmlHelper { get; }

        private Widget For<TValue>(string role, string tagName, Expression<Func<TModel, TValue>> expression)
        {
            var widget = this.New(role, tagName);
            widget.Name = this.HtmlHelper.NameFor(expression);
            widget.Value = Evaluate(this.HtmlHelper.ViewData.Model, expression);
            return widget;
        }

        private static object? Evaluate<TValue>(TModel model, Expression<Func<TModel, TValue>> expression)
        {
            if (model == null)
                return null;
            try
            {
                return expression.Compile()(model);
            }
            catch (NullReferenceException)
            {
                return null;
            }
        }

        public virtual AutoCompleteBuilder AutoCompleteFor<TValue>(Expression<Func<TModel, TValue>> expression) => new(this.For("autocomplete", "input", expression));
        public virtual CheckBoxBuilder CheckBoxFor(Expression<Func<TModel, bool>> expression)
        {
            var builder = new CheckBoxBuilder(this.For("checkbox", "input", expression));
            builder.ToComponent().HtmlAttributes["type"] = "checkbox";
            // A ticked box posts true; its state is carried by "checked".
            builder.ToComponent().Value = true;
            return builder.Checked(Evaluate(this.HtmlHelper.ViewData.Model, expression) is true);
        }
        public virtual CheckBoxBuilder CheckBoxFor(Expression<Func<TModel, bool?>> expression)
        {
            var builder = new CheckBoxBuilder(this.For("checkbox", "input", expression));
            builder.ToComponent().HtmlAttributes["type"] = "checkbox";
            // A ticked box posts true; its state is carried by "checked".
            builder.ToComponent().Value = true;
            return builder.Checked(Evaluate(this.HtmlHelper.ViewData.Model, expression) is true);
        }
        public virtual ComboBoxBuilder ComboBoxFor<TValue>(Expression<Func<TModel, TValue>> expression) => new(this.For("combobox", "input", expression));
        public virtual DatePickerBuilder DatePickerFor<TValue>(Expression<Func<TModel, TValue>> expression) => new(this.For("datepicker", "input", expression));
        public virtual DateTimePickerBuilder DateTimePickerFor<TValue>(Expression<Func<TModel, TValue>> expression) => new(this.For("datetimepicker", "input", expression));
        public virtual DropDownListBuilder DropDownListFor<TValue>(Expression<Func<TModel, TValue>> expression) => new(this.For("dropdownlist", "input", expression));
        public virtual DropDownTreeBuilder DropDownTreeFor<TValue>(Expression<Func<TModel, TValue>> expression) => new(this.For("dropdowntree", "input", expression));
        public virtual EditorBuilder EditorFor(Expression<Func<TModel, string>> expression) => new(this.For("editor", "textarea", expression));
        public virtual MultiSelectBuilder MultiSelectFor<TValue>(Expression<Func<TModel, TValue>> expression) => new(this.For("multiselect", "select", expression));
        public virtual NumericTextBoxBuilder<TValue> NumericTextBoxFor<TValue>(Expression<Func<TModel, TValue>> expression) where TValue : struct => new(this.For("numerictextbox", "input", expression));
        public virtual NumericTextBoxBuilder<TValue> NumericTextBoxFor<TValue>(Expression<Func<TModel, TValue?>> expression) where TValue : struct => new(this.For("numerictextbox", "input", expression));
        public virtual RadioButtonBuilder RadioButtonFor<TValue>(Expression<Func<TModel, TValue>> expression)
        {
            var builder = new RadioButtonBuilder(this.For("radiobutton", "input", expression));
            builder.ToComponent().HtmlAttributes["type"] = "radio";
            return builder;
        }
        public virtual SwitchBuilder SwitchFor(Expression<Func<TModel, bool>> expression) => new(this.For("switch", "input", expression));
        public virtual TextAreaBuilder TextAreaFor<TValue>(Expression<Func<TModel, TValue>> expression) => new(this.For("textarea", "textarea", expression));
        public virtual TextBoxBuilder TextBoxFor<TValue>(Expression<Func<TModel, TValue>> expression) => new(this.For("textbox", "input", expression));
    }

    /// <summary>Template made of HTML pieces and widgets, written one after another.</summary>
    public class TemplateBuilder<T> : IHtmlContent
    {
        private readonly HtmlContentBuilder content = new();

        public TemplateBuilder(IHtmlHelper htmlHelper)
        {
            this.HtmlHelper = htmlHelper;
        }

        public IHtmlHelper HtmlHelper { get; }

        public TemplateBuilder<T> AddHtml(string html)
        {
            this.content.AppendHtml(html);
            return this;
        }

        public TemplateBuilder<T> AddHtml(Func<object, object> html)
        {
            this.content.AppendHtml(html(null!)?.ToString() ?? string.Empty);
            return this;
        }

        public TemplateBuilder<T> AddComponent(Func<WidgetFactory, IHtmlContent> component)
        {
            this.content.AppendHtml(component(new WidgetFactory(this.HtmlHelper)));
            return this;
        }

        /// <summary>
        /// The configurator is never called and nothing is appended, so a widget passed this way is
        /// missing from the template, whereas the library's AddComponent adds the configured
        /// widget.
        /// </summary>
        public TemplateBuilder<T> AddComponent(Action<WidgetFactory> component)
        {
            return this;
        }

        public void WriteTo(TextWriter writer, System.Text.Encodings.Web.HtmlEncoder encoder) => this.content.WriteTo(writer, encoder);
    }
}

namespace Kendo.Mvc.UI
{
    using Kendo.Mvc.UI.Fluent;

    public static class HtmlHelperExtension
    {
        public static WidgetFactory<TModel> Kendo<TModel>(this IHtmlHelper<TModel> helper) => new(helper);

        public static WidgetFactory Kendo(this IHtmlHelper helper) => new(helper);
    }
}
