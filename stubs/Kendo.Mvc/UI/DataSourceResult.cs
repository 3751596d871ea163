// Stands in for Kendo.Mvc.UI.DataSourceResult (Telerik UI for ASP.NET Core).
using System.Collections;
using Kendo.Mvc.Infrastructure;

namespace Kendo.Mvc.UI;

/// <summary>
/// One page of rows (or of groups, when the request groups) with the total row count after
/// filtering. Property names are the ones the grid's aspnetmvc-ajax schema reads.
/// </summary>
public class DataSourceResult
{
    public IEnumerable Data { get; set; }

    public int Total { get; set; }

    public IEnumerable<AggregateResult> AggregateResults { get; set; }

    public object Errors { get; set; }
}
