// Stands in for Kendo.Mvc.UI.TreeDataSourceResult (Telerik UI for ASP.NET Core).
using System.Collections;
using Kendo.Mvc.Infrastructure;

namespace Kendo.Mvc.UI;

/// <summary>
/// Flat rows for a tree list, which builds the hierarchy from each row's id and parent id.
/// AggregateResults are keyed by parent id ("" for the root level).
/// </summary>
public class TreeDataSourceResult
{
    public IEnumerable Data { get; set; }

    public object Errors { get; set; }

    public Dictionary<string, IEnumerable<AggregateResult>> AggregateResults { get; set; }
}
