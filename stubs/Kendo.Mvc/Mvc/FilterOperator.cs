// Stands in for Kendo.Mvc.FilterOperator (Telerik UI for ASP.NET Core).
// Numbers follow the original enum; StartsWith/EndsWith/IsNullOrEmpty/IsNotNullOrEmpty are the
// operators the grid filter menus send in the query string.
namespace Kendo.Mvc;

public enum FilterOperator
{
    IsLessThan = 0,
    IsLessThanOrEqualTo = 1,
    IsEqualTo = 2,
    IsNotEqualTo = 3,
    IsGreaterThanOrEqualTo = 4,
    IsGreaterThan = 5,
    StartsWith = 6,
    EndsWith = 7,
    Contains = 8,
    DoesNotContain = 10,
    IsNull = 11,
    IsNotNull = 12,
    IsEmpty = 13,
    IsNotEmpty = 14,
    IsNullOrEmpty = 15,
    IsNotNullOrEmpty = 16
}
