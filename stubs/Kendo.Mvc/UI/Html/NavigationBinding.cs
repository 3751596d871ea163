// Stands in for the navigation bindings of Telerik UI for ASP.NET Core (Kendo.Mvc.UI.Fluent
// NavigationBindingFactory / NavigationBindingBuilder): BindTo(data, mappings) turns a tree of
// objects into the widget's item models, one binding per data type.
using System.Collections;

namespace Kendo.Mvc.UI.Fluent;

public class NavigationBindingFactory<TItem> where TItem : new()
{
    private readonly Dictionary<Type, Func<object, (TItem Item, IEnumerable? Children)>> bindings = new();

    public NavigationBindingFactory<TItem> For<TData>(Action<NavigationBindingBuilder<TItem, TData>> configurator)
    {
        var builder = new NavigationBindingBuilder<TItem, TData>();
        configurator(builder);
        bindings[typeof(TData)] = value => builder.Bind((TData)value);
        return this;
    }

    /// <summary>Maps each object by the binding of its own type (or a base type), children first-level down.</summary>
    public List<TItem> Build(IEnumerable? data, Func<TItem, List<TItem>> itemsOf)
    {
        var result = new List<TItem>();
        if (data is null) return result;
        foreach (var value in data)
        {
            if (value is null) continue;
            var binding = FindBinding(value.GetType());
            if (binding is null) continue;
            var (item, children) = binding(value);
            itemsOf(item).AddRange(Build(children, itemsOf));
            result.Add(item);
        }
        return result;
    }

    private Func<object, (TItem, IEnumerable?)>? FindBinding(Type type)
    {
        for (var t = type; t is not null; t = t.BaseType)
            if (bindings.TryGetValue(t, out var binding)) return binding;
        return bindings.FirstOrDefault(b => b.Key.IsAssignableFrom(type)).Value;
    }
}

public class NavigationBindingBuilder<TItem, TData> where TItem : new()
{
    private Action<TItem, TData>? itemDataBound;
    private Func<TData, IEnumerable>? children;

    public NavigationBindingBuilder<TItem, TData> ItemDataBound(Action<TItem, TData> action) { itemDataBound = action; return this; }
    public NavigationBindingBuilder<TItem, TData> Children(Func<TData, IEnumerable> selector) { children = selector; return this; }

    internal (TItem, IEnumerable?) Bind(TData value)
    {
        var item = new TItem();
        itemDataBound?.Invoke(item, value);
        return (item, children?.Invoke(value));
    }
}
