// Stands in for Kendo.Mvc.Infrastructure.AggregateResult (Telerik UI for ASP.NET Core).
namespace Kendo.Mvc.Infrastructure;

/// <summary>
/// One computed aggregate: e.g. Member "Price", AggregateMethodName "Sum", Value 42.
/// </summary>
public class AggregateResult
{
    public AggregateResult(object value, string member, string aggregateMethodName)
    {
        Value = value;
        Member = member;
        AggregateMethodName = aggregateMethodName;
    }

    public object Value { get; }

    public string Member { get; }

    public string AggregateMethodName { get; }
}
