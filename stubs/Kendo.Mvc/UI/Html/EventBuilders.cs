// Stands in for the client-event builders of Telerik UI for ASP.NET Core widgets: each event
// records the name of its JavaScript handler (or the handler text) in the widget options.
namespace Kendo.Mvc.UI.Fluent;

/// <summary>
/// Every widget's event builder below inherits all of these events, so a Grid builder here accepts
/// Spin or Upload. In the library, each widget's event builder offers only the events that widget
/// raises.
/// </summary>
public abstract class EventBuilderBase<TBuilder> : OptionsBuilder<TBuilder> where TBuilder : EventBuilderBase<TBuilder>
{
    protected EventBuilderBase(IDictionary<string, object?> options) : base(options) { }

    public TBuilder Change(string handler) => this.Set("change", handler);
    /// <summary>
    /// The Razor template is run once, at configuration time, with a null model, and only the text
    /// it produces is kept. If the template returns null, the stored handler is null. The library
    /// keeps the template itself and writes it out when the widget renders. The other Func
    /// overloads below all follow this same pattern.
    /// </summary>
    public TBuilder Change(Func<object, object> handler) => this.Set("change", handler(null!)?.ToString());
    public TBuilder DataBound(string handler) => this.Set("dataBound", handler);
    public TBuilder DataBound(Func<object, object> handler) => this.Set("dataBound", handler(null!)?.ToString());
    public TBuilder DataBinding(string handler) => this.Set("dataBinding", handler);
    public TBuilder DataBinding(Func<object, object> handler) => this.Set("dataBinding", handler(null!)?.ToString());
    public TBuilder Select(string handler) => this.Set("select", handler);
    public TBuilder Select(Func<object, object> handler) => this.Set("select", handler(null!)?.ToString());
    public TBuilder Open(string handler) => this.Set("open", handler);
    public TBuilder Open(Func<object, object> handler) => this.Set("open", handler(null!)?.ToString());
    public TBuilder Close(string handler) => this.Set("close", handler);
    public TBuilder Close(Func<object, object> handler) => this.Set("close", handler(null!)?.ToString());
    public TBuilder Click(string handler) => this.Set("click", handler);
    public TBuilder Click(Func<object, object> handler) => this.Set("click", handler(null!)?.ToString());
    public TBuilder Filtering(string handler) => this.Set("filtering", handler);
    public TBuilder Filtering(Func<object, object> handler) => this.Set("filtering", handler(null!)?.ToString());
    public TBuilder Cascade(string handler) => this.Set("cascade", handler);
    public TBuilder Cascade(Func<object, object> handler) => this.Set("cascade", handler(null!)?.ToString());
    public TBuilder Save(string handler) => this.Set("save", handler);
    public TBuilder Save(Func<object, object> handler) => this.Set("save", handler(null!)?.ToString());
    public TBuilder Edit(string handler) => this.Set("edit", handler);
    public TBuilder Edit(Func<object, object> handler) => this.Set("edit", handler(null!)?.ToString());
    public TBuilder Remove(string handler) => this.Set("remove", handler);
    public TBuilder Remove(Func<object, object> handler) => this.Set("remove", handler(null!)?.ToString());
    public TBuilder Upload(string handler) => this.Set("upload", handler);
    public TBuilder Upload(Func<object, object> handler) => this.Set("upload", handler(null!)?.ToString());
    public TBuilder Success(string handler) => this.Set("success", handler);
    public TBuilder Success(Func<object, object> handler) => this.Set("success", handler(null!)?.ToString());
    public TBuilder Error(string handler) => this.Set("error", handler);
    public TBuilder Error(Func<object, object> handler) => this.Set("error", handler(null!)?.ToString());
    public TBuilder Complete(string handler) => this.Set("complete", handler);
    public TBuilder Complete(Func<object, object> handler) => this.Set("complete", handler(null!)?.ToString());
    public TBuilder Show(string handler) => this.Set("show", handler);
    public TBuilder Show(Func<object, object> handler) => this.Set("show", handler(null!)?.ToString());
    public TBuilder Hide(string handler) => this.Set("hide", handler);
    public TBuilder Hide(Func<object, object> handler) => this.Set("hide", handler(null!)?.ToString());
    public TBuilder Expand(string handler) => this.Set("expand", handler);
    public TBuilder Expand(Func<object, object> handler) => this.Set("expand", handler(null!)?.ToString());
    public TBuilder Collapse(string handler) => this.Set("collapse", handler);
    public TBuilder Collapse(Func<object, object> handler) => this.Set("collapse", handler(null!)?.ToString());
    public TBuilder Activate(string handler) => this.Set("activate", handler);
    public TBuilder Activate(Func<object, object> handler) => this.Set("activate", handler(null!)?.ToString());
    public TBuilder Spin(string handler) => this.Set("spin", handler);
    public TBuilder Spin(Func<object, object> handler) => this.Set("spin", handler(null!)?.ToString());
    public TBuilder Cancel(string handler) => this.Set("cancel", handler);
    public TBuilder Cancel(Func<object, object> handler) => this.Set("cancel", handler(null!)?.ToString());
    public TBuilder Add(string handler) => this.Set("add", handler);
    public TBuilder Add(Func<object, object> handler) => this.Set("add", handler(null!)?.ToString());
    public TBuilder Reorder(string handler) => this.Set("reorder", handler);
    public TBuilder Reorder(Func<object, object> handler) => this.Set("reorder", handler(null!)?.ToString());
    public TBuilder Drop(string handler) => this.Set("drop", handler);
    public TBuilder Drop(Func<object, object> handler) => this.Set("drop", handler(null!)?.ToString());
    public TBuilder DragStart(string handler) => this.Set("dragStart", handler);
    public TBuilder DragStart(Func<object, object> handler) => this.Set("dragStart", handler(null!)?.ToString());
    public TBuilder DragEnd(string handler) => this.Set("dragEnd", handler);
    public TBuilder DragEnd(Func<object, object> handler) => this.Set("dragEnd", handler(null!)?.ToString());
    public TBuilder Drag(string handler) => this.Set("drag", handler);
    public TBuilder Drag(Func<object, object> handler) => this.Set("drag", handler(null!)?.ToString());
    public TBuilder Navigate(string handler) => this.Set("navigate", handler);
    public TBuilder Navigate(Func<object, object> handler) => this.Set("navigate", handler(null!)?.ToString());
    public TBuilder Check(string handler) => this.Set("check", handler);
    public TBuilder Check(Func<object, object> handler) => this.Set("check", handler(null!)?.ToString());
    public TBuilder ColumnMenuInit(string handler) => this.Set("columnMenuInit", handler);
    public TBuilder ColumnMenuInit(Func<object, object> handler) => this.Set("columnMenuInit", handler(null!)?.ToString());
    public TBuilder ColumnResize(string handler) => this.Set("columnResize", handler);
    public TBuilder ColumnResize(Func<object, object> handler) => this.Set("columnResize", handler(null!)?.ToString());
    public TBuilder ColumnReorder(string handler) => this.Set("columnReorder", handler);
    public TBuilder ColumnReorder(Func<object, object> handler) => this.Set("columnReorder", handler(null!)?.ToString());
    public TBuilder ColumnShow(string handler) => this.Set("columnShow", handler);
    public TBuilder ColumnShow(Func<object, object> handler) => this.Set("columnShow", handler(null!)?.ToString());
    public TBuilder ColumnHide(string handler) => this.Set("columnHide", handler);
    public TBuilder ColumnHide(Func<object, object> handler) => this.Set("columnHide", handler(null!)?.ToString());
    public TBuilder ExcelExport(string handler) => this.Set("excelExport", handler);
    public TBuilder ExcelExport(Func<object, object> handler) => this.Set("excelExport", handler(null!)?.ToString());
    public TBuilder PdfExport(string handler) => this.Set("pdfExport", handler);
    public TBuilder PdfExport(Func<object, object> handler) => this.Set("pdfExport", handler(null!)?.ToString());
    public TBuilder Detailinit(string handler) => this.Set("detailinit", handler);
    public TBuilder Detailinit(Func<object, object> handler) => this.Set("detailinit", handler(null!)?.ToString());
    public TBuilder DetailInit(string handler) => this.Set("detailInit", handler);
    public TBuilder DetailInit(Func<object, object> handler) => this.Set("detailInit", handler(null!)?.ToString());
    public TBuilder DetailExpand(string handler) => this.Set("detailExpand", handler);
    public TBuilder DetailExpand(Func<object, object> handler) => this.Set("detailExpand", handler(null!)?.ToString());
    public TBuilder DetailCollapse(string handler) => this.Set("detailCollapse", handler);
    public TBuilder DetailCollapse(Func<object, object> handler) => this.Set("detailCollapse", handler(null!)?.ToString());
    public TBuilder Page(string handler) => this.Set("page", handler);
    public TBuilder Page(Func<object, object> handler) => this.Set("page", handler(null!)?.ToString());
    public TBuilder Sort(string handler) => this.Set("sort", handler);
    public TBuilder Sort(Func<object, object> handler) => this.Set("sort", handler(null!)?.ToString());
    public TBuilder Filter(string handler) => this.Set("filter", handler);
    public TBuilder Filter(Func<object, object> handler) => this.Set("filter", handler(null!)?.ToString());
    public TBuilder Group(string handler) => this.Set("group", handler);
    public TBuilder Group(Func<object, object> handler) => this.Set("group", handler(null!)?.ToString());
    public TBuilder BeforeEdit(string handler) => this.Set("beforeEdit", handler);
    public TBuilder BeforeEdit(Func<object, object> handler) => this.Set("beforeEdit", handler(null!)?.ToString());
    public TBuilder SaveChanges(string handler) => this.Set("saveChanges", handler);
    public TBuilder SaveChanges(Func<object, object> handler) => this.Set("saveChanges", handler(null!)?.ToString());
    public TBuilder Sync(string handler) => this.Set("sync", handler);
    public TBuilder Sync(Func<object, object> handler) => this.Set("sync", handler(null!)?.ToString());
    public TBuilder RequestStart(string handler) => this.Set("requestStart", handler);
    public TBuilder RequestStart(Func<object, object> handler) => this.Set("requestStart", handler(null!)?.ToString());
    public TBuilder RequestEnd(string handler) => this.Set("requestEnd", handler);
    public TBuilder RequestEnd(Func<object, object> handler) => this.Set("requestEnd", handler(null!)?.ToString());
    public TBuilder ContentLoad(string handler) => this.Set("contentLoad", handler);
    public TBuilder ContentLoad(Func<object, object> handler) => this.Set("contentLoad", handler(null!)?.ToString());
    public TBuilder Deselect(string handler) => this.Set("deselect", handler);
    public TBuilder Deselect(Func<object, object> handler) => this.Set("deselect", handler(null!)?.ToString());
    public TBuilder Toggle(string handler) => this.Set("toggle", handler);
    public TBuilder Toggle(Func<object, object> handler) => this.Set("toggle", handler(null!)?.ToString());
    public TBuilder Move(string handler) => this.Set("move", handler);
    public TBuilder Move(Func<object, object> handler) => this.Set("move", handler(null!)?.ToString());
    public TBuilder Resize(string handler) => this.Set("resize", handler);
    public TBuilder Resize(Func<object, object> handler) => this.Set("resize", handler(null!)?.ToString());
    public TBuilder Layout(string handler) => this.Set("layout", handler);
    public TBuilder Layout(Func<object, object> handler) => this.Set("layout", handler(null!)?.ToString());
    public TBuilder Refresh(string handler) => this.Set("refresh", handler);
    public TBuilder Refresh(Func<object, object> handler) => this.Set("refresh", handler(null!)?.ToString());
    public TBuilder Load(string handler) => this.Set("load", handler);
    public TBuilder Load(Func<object, object> handler) => this.Set("load", handler(null!)?.ToString());
    public TBuilder Progress(string handler) => this.Set("progress", handler);
    public TBuilder Progress(Func<object, object> handler) => this.Set("progress", handler(null!)?.ToString());
    public TBuilder PromptRequest(string handler) => this.Set("promptRequest", handler);
    public TBuilder PromptRequest(Func<object, object> handler) => this.Set("promptRequest", handler(null!)?.ToString());
    public TBuilder CommandExecute(string handler) => this.Set("commandExecute", handler);
    public TBuilder CommandExecute(Func<object, object> handler) => this.Set("commandExecute", handler(null!)?.ToString());
    public TBuilder Execute(string handler) => this.Set("execute", handler);
    public TBuilder Execute(Func<object, object> handler) => this.Set("execute", handler(null!)?.ToString());
    public TBuilder ItemClick(string handler) => this.Set("itemClick", handler);
    public TBuilder ItemClick(Func<object, object> handler) => this.Set("itemClick", handler(null!)?.ToString());
    public TBuilder ColumnsChange(string handler) => this.Set("columnsChange", handler);
    public TBuilder ColumnsChange(Func<object, object> handler) => this.Set("columnsChange", handler(null!)?.ToString());
    public TBuilder Keydown(string handler) => this.Set("keydown", handler);
    public TBuilder Keydown(Func<object, object> handler) => this.Set("keydown", handler(null!)?.ToString());
    public TBuilder Paste(string handler) => this.Set("paste", handler);
    public TBuilder Paste(Func<object, object> handler) => this.Set("paste", handler(null!)?.ToString());
    public TBuilder Messages(string handler) => this.Set("messages", handler);
    public TBuilder Messages(Func<object, object> handler) => this.Set("messages", handler(null!)?.ToString());
    public TBuilder Initialized(string handler) => this.Set("initialized", handler);
    public TBuilder Initialized(Func<object, object> handler) => this.Set("initialized", handler(null!)?.ToString());
    public TBuilder Dispose(string handler) => this.Set("dispose", handler);
    public TBuilder Dispose(Func<object, object> handler) => this.Set("dispose", handler(null!)?.ToString());
}
public class GridEventBuilder : EventBuilderBase<GridEventBuilder> { public GridEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class TreeListEventBuilder : EventBuilderBase<TreeListEventBuilder> { public TreeListEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class ListViewEventBuilder : EventBuilderBase<ListViewEventBuilder> { public ListViewEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class ListBoxEventBuilder : EventBuilderBase<ListBoxEventBuilder> { public ListBoxEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class ButtonEventBuilder : EventBuilderBase<ButtonEventBuilder> { public ButtonEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class ButtonGroupEventBuilder : EventBuilderBase<ButtonGroupEventBuilder> { public ButtonGroupEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class CheckBoxEventBuilder : EventBuilderBase<CheckBoxEventBuilder> { public CheckBoxEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class ChipListEventBuilder : EventBuilderBase<ChipListEventBuilder> { public ChipListEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class ComboBoxEventBuilder : EventBuilderBase<ComboBoxEventBuilder> { public ComboBoxEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class ContextMenuEventBuilder : EventBuilderBase<ContextMenuEventBuilder> { public ContextMenuEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class DatePickerEventBuilder : EventBuilderBase<DatePickerEventBuilder> { public DatePickerEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class DateTimePickerEventBuilder : EventBuilderBase<DateTimePickerEventBuilder> { public DateTimePickerEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class DiagramEventBuilder : EventBuilderBase<DiagramEventBuilder> { public DiagramEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class DropDownListEventBuilder : EventBuilderBase<DropDownListEventBuilder> { public DropDownListEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class DropDownTreeEventBuilder : EventBuilderBase<DropDownTreeEventBuilder> { public DropDownTreeEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class EditorEventBuilder : EventBuilderBase<EditorEventBuilder> { public EditorEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class MultiSelectEventBuilder : EventBuilderBase<MultiSelectEventBuilder> { public MultiSelectEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class NumericTextBoxEventBuilder : EventBuilderBase<NumericTextBoxEventBuilder> { public NumericTextBoxEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class PagerEventBuilder : EventBuilderBase<PagerEventBuilder> { public PagerEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class PanelBarEventBuilder : EventBuilderBase<PanelBarEventBuilder> { public PanelBarEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class ProgressBarEventBuilder : EventBuilderBase<ProgressBarEventBuilder> { public ProgressBarEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class RadioButtonEventBuilder : EventBuilderBase<RadioButtonEventBuilder> { public RadioButtonEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class SchedulerEventBuilder : EventBuilderBase<SchedulerEventBuilder> { public SchedulerEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class StepperEventBuilder : EventBuilderBase<StepperEventBuilder> { public StepperEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class TabStripEventBuilder : EventBuilderBase<TabStripEventBuilder> { public TabStripEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class TaskBoardEventBuilder : EventBuilderBase<TaskBoardEventBuilder> { public TaskBoardEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class TextAreaEventBuilder : EventBuilderBase<TextAreaEventBuilder> { public TextAreaEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class TextBoxEventBuilder : EventBuilderBase<TextBoxEventBuilder> { public TextBoxEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class TimelineEventBuilder : EventBuilderBase<TimelineEventBuilder> { public TimelineEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class ToolBarEventBuilder : EventBuilderBase<ToolBarEventBuilder> { public ToolBarEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class TooltipEventBuilder : EventBuilderBase<TooltipEventBuilder> { public TooltipEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class TreeViewEventBuilder : EventBuilderBase<TreeViewEventBuilder> { public TreeViewEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class UploadEventBuilder : EventBuilderBase<UploadEventBuilder> { public UploadEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class AIPromptEventBuilder : EventBuilderBase<AIPromptEventBuilder> { public AIPromptEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class AutoCompleteEventBuilder : EventBuilderBase<AutoCompleteEventBuilder> { public AutoCompleteEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class NotificationEventBuilder : EventBuilderBase<NotificationEventBuilder> { public NotificationEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class WindowEventBuilder : EventBuilderBase<WindowEventBuilder> { public WindowEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class DataSourceEventBuilder : EventBuilderBase<DataSourceEventBuilder> { public DataSourceEventBuilder(IDictionary<string, object?> options) : base(options) { } }
public class SwitchEventBuilder : EventBuilderBase<SwitchEventBuilder> { public SwitchEventBuilder(IDictionary<string, object?> options) : base(options) { } }
