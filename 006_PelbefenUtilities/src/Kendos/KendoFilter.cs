/*
 * Turns a filter into a comma-separated "Field: value" summary by passing each top-level
 * descriptor to KendoFilterDescriptor.ToSimpleString. Logic does not appear in the text, and a
 * null filter, null list or empty list yields an empty string.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.Utilities.Kendos;

public class KendoFilter
{
    public string Logic { get; set; }
    public List<KendoFilterDescriptor> Filters { get; set; }
    public override string ToString() => ToSimpleString(this);

    public static string ToSimpleString(KendoFilter filter)
    {
        if (filter == null || filter.Filters == null || filter.Filters.Count == 0)
            return string.Empty;

        return string.Join(", ", filter.Filters.Select(f => KendoFilterDescriptor.ToSimpleString(f)));
    }
}
