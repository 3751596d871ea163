// Stands in for Kendo.Mvc.AggregateFunction and its Count/Sum/Average/Min/Max kinds
// (Telerik UI for ASP.NET Core).
namespace Kendo.Mvc;

/// <summary>
/// One aggregate over SourceField. AggregateMethodName is "Count", "Sum", "Average", "Min" or
/// "Max".
/// </summary>
public class AggregateFunction
{
    public AggregateFunction(string aggregateMethodName, string sourceField)
    {
        AggregateMethodName = aggregateMethodName;
        SourceField = sourceField;
    }

    public string AggregateMethodName { get; }

    public string SourceField { get; }
}
