// Stands in for Z.BulkOperations.BulkOperation<T> (Z.EntityFramework.Extensions): the options of a
// bulk insert that the project sets.
namespace Z.BulkOperations;

public class BulkOperation<T> where T : class
{
    /// <summary>Insert the related entities reachable from each row as well.</summary>
    public bool IncludeGraph { get; set; }

    /// <summary>Per-type settings of a graph insert; only read when IncludeGraph is on.</summary>
    public Action<object>? IncludeGraphOperationBuilder { get; set; }

    /// <summary>The graph node the operation starts at; only read when IncludeGraph is on.</summary>
    public object? IncludeGraphNode { get; set; }

    /// <summary>Rows saved per round trip; 0 saves all of them at once.</summary>
    public int DefaultBatchSize { get; set; }

    /// <summary>Command timeout in seconds for the operation; 0 keeps the context's own.</summary>
    public int BatchTimeout { get; set; }

    /// <summary>Save the rows in the order given.</summary>
    public bool PreserveInsertOrder { get; set; }

    /// <summary>Read generated key values back into the rows.</summary>
    public bool SetOutputIdentity { get; set; }

    /// <summary>Skip rows whose key is already stored.</summary>
    public bool InsertIfNotExists { get; set; }

    /// <summary>Properties left out of the insert, so the database supplies their values.</summary>
    public List<string> irgnoreColumns { get; } = new();
}
