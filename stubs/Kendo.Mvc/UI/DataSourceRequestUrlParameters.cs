// Stands in for Kendo.Mvc.UI.DataSourceRequestUrlParameters (Telerik UI for ASP.NET Core):
// the query-string keys a grid sends.
namespace Kendo.Mvc.UI;

public static class DataSourceRequestUrlParameters
{
    public const string Page = "page";
    public const string PageSize = "pageSize";
    public const string Sort = "sort";
    public const string Filter = "filter";
    public const string Group = "group";
    public const string Aggregates = "aggregate";
    public const string GroupPaging = "groupPaging";
    public const string IncludeSubGroupCount = "includeSubGroupCount";
    public const string Skip = "skip";
    public const string Take = "take";
}
