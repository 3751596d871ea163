using System.Collections.Generic;
using System.Linq;
using Kendo.Mvc.UI;
using Pelbefen.Shared.DataFilters;

namespace Pelbefen.Utilities.DataQueries;

/// <summary>
/// Read options passed down to the repositories: the grid request (paging, sorting, filtering),
/// the names of related data to include, e.g. "Asset.LocationStructure", and the view's custom
/// data filters.
/// </summary>
public class DataQuery
{
    public DataSourceRequest DataSourceRequest { get; set; }

    public List<string> With { get; set; }

    /// <summary>
    /// Custom view filters as sent in repeated "customFilters" query parameters, each shaped
    /// "(key, value)", e.g. "(AssetDataFilter, {...})".
    /// </summary>
    public List<string> CustomFilters { get; set; }

    /// <summary>
    /// Adds an include name once and returns this query, so calls can be chained.
    /// </summary>
    public DataQuery AddWith(string with)
    {
        With ??= new List<string>();

        if (!With.Contains(with))
        {
            With.Add(with);
        }

        return this;
    }

    /// <summary>
    /// The custom filters read from CustomFilters, each shaped "(key, value)" or "[key, value]". The key
    /// ends at the first comma, so the value may hold commas; entries without a comma are skipped.
    /// </summary>
    public List<DataFilter> GetDataFilters()
    {
        var result = new List<DataFilter>();

        foreach (var entry in CustomFilters ?? Enumerable.Empty<string>())
        {
            var text = entry?.Trim() ?? string.Empty;
            if ((text.StartsWith("(") && text.EndsWith(")")) || (text.StartsWith("[") && text.EndsWith("]")))
            {
                text = text.Substring(1, text.Length - 2);
            }

            var comma = text.IndexOf(',');
            if (comma < 0)
            {
                continue;
            }

            result.Add(DataFilter.CreateFromKeyValue(text.Substring(0, comma).Trim(), text.Substring(comma + 1).Trim()));
        }

        return result;
    }
}
