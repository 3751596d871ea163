// Stands in for FastReport.Data.Dictionary: the data sources of a report.
namespace FastReport.Data;

public class Dictionary
{
    public DataSourceCollection DataSources { get; } = new();
}

public class DataSourceCollection : List<DataSourceBase>
{
    public DataSourceBase FindByAlias(string alias) => Find(x => string.Equals(x.Alias, alias, StringComparison.OrdinalIgnoreCase));
}
