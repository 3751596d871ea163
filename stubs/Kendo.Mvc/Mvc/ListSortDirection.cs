// Stands in for Kendo.Mvc.ListSortDirection (Telerik UI for ASP.NET Core).
namespace Kendo.Mvc;

public enum ListSortDirection
{
    Ascending = 0,
    Descending = 1
}
