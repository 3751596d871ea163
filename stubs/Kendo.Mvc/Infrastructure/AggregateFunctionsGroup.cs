// Stands in for Kendo.Mvc.Infrastructure.AggregateFunctionsGroup (Telerik UI for ASP.NET Core).
using System.Collections;

namespace Kendo.Mvc.Infrastructure;

/// <summary>
/// One group of a grouped result. Items holds the subgroups when HasSubgroups is true, else the
/// rows. Aggregates maps member to function name to value, e.g. { "Price": { "Sum": 42 } }.
/// </summary>
public class AggregateFunctionsGroup
{
    public object Key { get; set; }

    public string Member { get; set; }

    public bool HasSubgroups { get; set; }

    public IEnumerable Items { get; set; }

    public Dictionary<string, Dictionary<string, object>> Aggregates { get; set; } = new();
}
