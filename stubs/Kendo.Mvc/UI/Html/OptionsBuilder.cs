// Stands in for the nested configuration builders of Telerik UI for ASP.NET Core: each records
// the options it is given into a dictionary that the widget writes out with its HTML.
namespace Kendo.Mvc.UI.Fluent;

public abstract class OptionsBuilder<TBuilder> where TBuilder : OptionsBuilder<TBuilder>
{
    protected OptionsBuilder(IDictionary<string, object?> options)
    {
        this.Options = options;
    }

    public IDictionary<string, object?> Options { get; }

    protected TBuilder Set(string key, object? value)
    {
        this.Options[key] = value;
        return (TBuilder)this;
    }

    protected TBuilder Configure<TChild>(string key, Func<IDictionary<string, object?>, TChild> create, Action<TChild> configure)
    {
        if (this.Options.TryGetValue(key, out var existing) is false || existing is not IDictionary<string, object?> childOptions)
        {
            childOptions = new Dictionary<string, object?>();
            this.Options[key] = childOptions;
        }
        configure(create(childOptions));
        return (TBuilder)this;
    }

    protected TBuilder AddTo(string key, object? item)
    {
        if (this.Options.TryGetValue(key, out var existing) is false || existing is not List<object?> list)
        {
            list = new List<object?>();
            this.Options[key] = list;
        }
        list.Add(item);
        return (TBuilder)this;
    }

    internal static IDictionary<string, object?> ChildOf(IDictionary<string, object?> options, string key)
    {
        if (options.TryGetValue(key, out var existing) is false || existing is not IDictionary<string, object?> child)
        {
            child = new Dictionary<string, object?>();
            options[key] = child;
        }
        return child;
    }

    internal static List<object?> ListOf(IDictionary<string, object?> options, string key)
    {
        if (options.TryGetValue(key, out var existing) is false || existing is not List<object?> list)
        {
            list = new List<object?>();
            options[key] = list;
        }
        return list;
    }
}

/// <summary>
/// Event builder: every event handler is recorded by its client-side function name.
/// </summary>
public class EventBuilder : OptionsBuilder<EventBuilder>
{
    public EventBuilder(IDictionary<string, object?> options) : base(options) { }

    public EventBuilder Handler(string eventName, string handler) => this.Set(eventName, handler);
}
