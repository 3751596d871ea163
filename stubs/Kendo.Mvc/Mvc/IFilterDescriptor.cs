// Stands in for Kendo.Mvc.IFilterDescriptor (Telerik UI for ASP.NET Core).
using System.Linq.Expressions;

namespace Kendo.Mvc;

/// <summary>
/// A filter that can turn itself into a boolean expression over the row parameter.
/// </summary>
public interface IFilterDescriptor
{
    Expression CreateFilterExpression(Expression instance);
}
