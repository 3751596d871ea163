// Stands in for Kendo.Mvc.SortDescriptor (Telerik UI for ASP.NET Core).
namespace Kendo.Mvc;

/// <summary>
/// Sort by one member. Query-string form: "Member-asc" or "Member-desc".
/// </summary>
public class SortDescriptor : IDescriptor
{
    public SortDescriptor()
        : this(null, ListSortDirection.Ascending)
    {
    }

    public SortDescriptor(string member, ListSortDirection order)
    {
        Member = member;
        SortDirection = order;
    }

    public string Member { get; set; }

    public ListSortDirection SortDirection { get; set; }

    public void Deserialize(string source)
    {
        // The direction follows the last dash, so a member name may itself hold dashes.
        var separator = source.LastIndexOf('-');
        if (separator < 0)
        {
            Member = source;
            SortDirection = ListSortDirection.Ascending;
            return;
        }

        Member = source.Substring(0, separator);
        SortDirection = string.Equals(source.Substring(separator + 1), "desc", StringComparison.OrdinalIgnoreCase)
            ? ListSortDirection.Descending
            : ListSortDirection.Ascending;
    }
}
