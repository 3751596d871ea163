// Stands in for Kendo.Mvc.GroupDescriptor (Telerik UI for ASP.NET Core).
namespace Kendo.Mvc;

/// <summary>
/// Group by one member; groups are ordered by SortDirection. Query-string form: "Member-asc".
/// </summary>
public class GroupDescriptor : SortDescriptor
{
}
