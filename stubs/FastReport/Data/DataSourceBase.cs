// Stands in for FastReport.Data.DataSourceBase: a named data source registered in a report.
using System.Collections;

namespace FastReport.Data;

/// <summary>
/// Concrete, unlike FastReport's abstract DataSourceBase, which derives from Column.
/// </summary>
public class DataSourceBase
{
    internal DataSourceBase(string name, IEnumerable rows, Type elementType, int maxNestingLevel)
    {
        Name = name;
        Alias = name;
        Rows = rows;
        ElementType = elementType;
        MaxNestingLevel = maxNestingLevel;
    }

    public string Name { get; set; }

    public string Alias { get; set; }

    public bool Enabled { get; set; }

    internal IEnumerable Rows { get; }

    internal Type ElementType { get; }

    internal int MaxNestingLevel { get; }
}
