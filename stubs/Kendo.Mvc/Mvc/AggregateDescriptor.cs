// Stands in for Kendo.Mvc.AggregateDescriptor (Telerik UI for ASP.NET Core).
namespace Kendo.Mvc;

/// <summary>
/// Aggregates asked for one member. Query-string form: "Member-sum", "Member-sum,count" or
/// "Member-sum-count".
/// </summary>
public class AggregateDescriptor : IDescriptor
{
    public string Member { get; set; }

    public IList<AggregateFunction> Aggregates { get; } = new List<AggregateFunction>();

    public void Deserialize(string source)
    {
        var parts = source.Split('-');
        Member = parts[0];

        foreach (var name in parts.Skip(1).SelectMany(p => p.Split(',', StringSplitOptions.RemoveEmptyEntries)))
        {
            var methodName = name.Trim().ToLowerInvariant() switch
            {
                "count" => "Count",
                "sum" => "Sum",
                "average" or "avg" => "Average",
                "min" => "Min",
                "max" => "Max",
                _ => throw new FormatException($"Unknown aggregate function '{name}'.")
            };
            Aggregates.Add(new AggregateFunction(methodName, Member));
        }
    }
}
