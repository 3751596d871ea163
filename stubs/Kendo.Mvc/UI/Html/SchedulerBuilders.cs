// Stands in for the typed Scheduler builders of Telerik UI for ASP.NET Core (Kendo.Mvc.UI.Fluent
// SchedulerBuilder<T>, SchedulerEditableSettingsBuilder, SchedulerResourceFactory<T>,
// SchedulerViewFactory): every call records its option for the plain-HTML render.
namespace Kendo.Mvc.UI.Fluent;

public class SchedulerBuilder<T> : WidgetBuilderBase<Widget, SchedulerBuilder<T>> where T : class
{
    public SchedulerBuilder(Widget component) : base(component) { }
    public SchedulerBuilder<T> Date(DateTime value) => this.Set("date", value);
    public SchedulerBuilder<T> Editable(bool value = true) => this.Set("editable", value);
    public SchedulerBuilder<T> Editable(Action<SchedulerEditableSettingsBuilder> configurator) => this.Configure("editable", o => new SchedulerEditableSettingsBuilder(o), configurator);
    public SchedulerBuilder<T> EventTemplateId(string value) => this.Set("eventTemplateId", value);
    public SchedulerBuilder<T> EventTemplate(string value) => this.Set("eventTemplate", value);
    public SchedulerBuilder<T> Events(Action<SchedulerEventBuilder> configurator) => this.Configure("events", o => new SchedulerEventBuilder(o), configurator);
    public SchedulerBuilder<T> Resources(Action<SchedulerResourceFactory<T>> configurator) => this.Configure("resources", o => new SchedulerResourceFactory<T>(o), configurator);
    public SchedulerBuilder<T> Views(Action<SchedulerViewFactory> configurator) => this.Configure("views", o => new SchedulerViewFactory(o), configurator);
    public SchedulerBuilder<T> StartTime(DateTime value) => this.Set("startTime", value);
    public SchedulerBuilder<T> EndTime(DateTime value) => this.Set("endTime", value);
    public SchedulerBuilder<T> Height(int value) => this.Set("height", value);
    public SchedulerBuilder<T> Timezone(string value) => this.Set("timezone", value);
    public SchedulerBuilder<T> DataSource(Action<DataSourceBuilder<T>> configurator) => this.Configure("dataSource", o => new DataSourceBuilder<T>(o), configurator);
    public SchedulerBuilder<T> Selectable(bool value = true) => this.Set("selectable", value);
    public SchedulerBuilder<T> AllDaySlot(bool value = true) => this.Set("allDaySlot", value);
    public SchedulerBuilder<T> Footer(bool value = true) => this.Set("footer", value);
}

public class SchedulerEditableSettingsBuilder : OptionsBuilder<SchedulerEditableSettingsBuilder>
{
    public SchedulerEditableSettingsBuilder(IDictionary<string, object?> options) : base(options) { }
    public SchedulerEditableSettingsBuilder Create(bool value = true) => this.Set("create", value);
    public SchedulerEditableSettingsBuilder Update(bool value = true) => this.Set("update", value);
    public SchedulerEditableSettingsBuilder Destroy(bool value = true) => this.Set("destroy", value);
    public SchedulerEditableSettingsBuilder Move(bool value = true) => this.Set("move", value);
    public SchedulerEditableSettingsBuilder Resize(bool value = true) => this.Set("resize", value);
}

public class SchedulerResourceFactory<T> : OptionsBuilder<SchedulerResourceFactory<T>> where T : class
{
    public SchedulerResourceFactory(IDictionary<string, object?> options) : base(options) { }

    /// <summary>One resource bound to the event field the expression names.</summary>
    public SchedulerResourceBuilder Add<TValue>(System.Linq.Expressions.Expression<Func<T, TValue>> expression)
    {
        var items = this.Options.TryGetValue("items", out var existing) && existing is List<IDictionary<string, object?>> list ? list : new List<IDictionary<string, object?>>();
        this.Options["items"] = items;
        var resource = new Dictionary<string, object?> { ["field"] = ExpressionName.Of(expression) };
        items.Add(resource);
        return new SchedulerResourceBuilder(resource);
    }
}

public class SchedulerResourceBuilder : OptionsBuilder<SchedulerResourceBuilder>
{
    public SchedulerResourceBuilder(IDictionary<string, object?> options) : base(options) { }
    public SchedulerResourceBuilder Name(string value) => this.Set("name", value);
    public SchedulerResourceBuilder Title(string value) => this.Set("title", value);
    public SchedulerResourceBuilder Multiple(bool value = true) => this.Set("multiple", value);
    public SchedulerResourceBuilder DataTextField(string value) => this.Set("dataTextField", value);
    public SchedulerResourceBuilder DataValueField(string value) => this.Set("dataValueField", value);
    public SchedulerResourceBuilder DataColorField(string value) => this.Set("dataColorField", value);
    public SchedulerResourceBuilder BindTo(System.Collections.IEnumerable data) => this.Set("dataSource", data);
    public SchedulerResourceBuilder DataSource(Action<DataSourceBuilder<object>> configurator) => this.Configure("dataSource", o => new DataSourceBuilder<object>(o), configurator);
}

public class SchedulerViewFactory : OptionsBuilder<SchedulerViewFactory>
{
    public SchedulerViewFactory(IDictionary<string, object?> options) : base(options) { }
    public SchedulerViewBuilder DayView(Action<SchedulerViewBuilder>? configurator = null) => this.View("day", configurator);
    public SchedulerViewBuilder WeekView(Action<SchedulerViewBuilder>? configurator = null) => this.View("week", configurator);
    public SchedulerViewBuilder WorkWeekView(Action<SchedulerViewBuilder>? configurator = null) => this.View("workWeek", configurator);
    public SchedulerViewBuilder MonthView(Action<SchedulerViewBuilder>? configurator = null) => this.View("month", configurator);
    public SchedulerViewBuilder AgendaView(Action<SchedulerViewBuilder>? configurator = null) => this.View("agenda", configurator);

    private SchedulerViewBuilder View(string type, Action<SchedulerViewBuilder>? configurator)
    {
        var items = this.Options.TryGetValue("items", out var existing) && existing is List<IDictionary<string, object?>> list ? list : new List<IDictionary<string, object?>>();
        this.Options["items"] = items;
        var view = new Dictionary<string, object?> { ["type"] = type };
        items.Add(view);
        var builder = new SchedulerViewBuilder(view);
        configurator?.Invoke(builder);
        return builder;
    }
}

public class SchedulerViewBuilder : OptionsBuilder<SchedulerViewBuilder>
{
    public SchedulerViewBuilder(IDictionary<string, object?> options) : base(options) { }
    public SchedulerViewBuilder Selected(bool value = true) => this.Set("selected", value);
    public SchedulerViewBuilder EventHeight(object value) => this.Set("eventHeight", value);
    public SchedulerViewBuilder AdaptiveSlotHeight(bool value = true) => this.Set("adaptiveSlotHeight", value);
    public SchedulerViewBuilder EventSpacing(int value) => this.Set("eventSpacing", value);
    public SchedulerViewBuilder EventsPerDay(int value) => this.Set("eventsPerDay", value);
    public SchedulerViewBuilder Title(string value) => this.Set("title", value);
}
