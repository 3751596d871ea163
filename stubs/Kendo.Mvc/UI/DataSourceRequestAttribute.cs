// Stands in for Kendo.Mvc.UI.DataSourceRequestAttribute (Telerik UI for ASP.NET Core).
using Microsoft.AspNetCore.Mvc;

namespace Kendo.Mvc.UI;

/// <summary>
/// Marks an action parameter that is bound from the grid's query string or form
/// (page, pageSize, sort, filter, group, aggregate).
/// </summary>
[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public class DataSourceRequestAttribute : ModelBinderAttribute
{
    public DataSourceRequestAttribute()
        : base(typeof(DataSourceRequestModelBinder))
    {
    }
}
