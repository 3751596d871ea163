namespace Pelbefen.Web.Console.Helpers;

/// <summary>
/// One value of a multi-select filter, serialised as {"Id": value} so the filter reader can
/// collect the ids into a comma-separated list.
/// </summary>
public class FilterValueWrapper<T>
{
    public FilterValueWrapper(T id)
    {
        Id = id;
    }

    public T Id { get; set; }
}
