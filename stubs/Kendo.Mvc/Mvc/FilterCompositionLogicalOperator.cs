// Stands in for Kendo.Mvc.FilterCompositionLogicalOperator (Telerik UI for ASP.NET Core).
namespace Kendo.Mvc;

public enum FilterCompositionLogicalOperator
{
    And = 0,
    Or = 1
}
