// Stands in for Kendo.Mvc.UI.DataSourceRequest (Telerik UI for ASP.NET Core).
namespace Kendo.Mvc.UI;

/// <summary>
/// What a grid asks for: the page (1-based) and its size, sorts, filters, groups and aggregates.
/// A PageSize of 0 means no paging.
/// </summary>
public class DataSourceRequest
{
    public DataSourceRequest()
    {
        Page = 1;
        Aggregates = new List<AggregateDescriptor>();
    }

    public int Page { get; set; }

    public int PageSize { get; set; }

    public int? Skip { get; set; }

    public int? Take { get; set; }

    public IList<SortDescriptor> Sorts { get; set; }

    public IList<IFilterDescriptor> Filters { get; set; }

    public IList<GroupDescriptor> Groups { get; set; }

    public IList<AggregateDescriptor> Aggregates { get; set; }

    public bool GroupPaging { get; set; }

    public bool IncludeSubGroupCount { get; set; }
}
