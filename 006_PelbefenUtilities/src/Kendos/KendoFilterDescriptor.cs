/*
 * Describes either one filter condition or, when Filters has entries, a group of conditions, and
 * renders it as a short "Field: value" summary. A group recurses into its children and joins them
 * with commas, so nested groups come out as one flat list.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Pelbefen.Utilities.Kendos;

public class KendoFilterDescriptor
{
    public string? Field { get; set; }
    public string? Operator { get; set; }
    public object? Value { get; set; }
    public string? Logic { get; set; } // "and" / "or"
    public List<KendoFilterDescriptor>? Filters { get; set; }

    [JsonIgnore] 
    public bool IsGroup => Filters != null && Filters.Count > 0;

    public override string ToString() => ToSimpleString(this);


    public static string ToSimpleString(KendoFilterDescriptor descriptor)
    {
        if (descriptor.IsGroup)
        {
            return string.Join(", ", descriptor.Filters.Select(ToSimpleString));
        }

        // A null Value, or a string Value that is empty or whitespace, falls back to Operator, so
        // Field "Name", Operator "isnull", Value "" renders as "Name: isnull".
        string? value = descriptor.Value != null && (descriptor.Value is not string strVal || !string.IsNullOrWhiteSpace(strVal))
            ? descriptor.Value.ToString()
            : descriptor.Operator;

        return $"{descriptor.Field}: {value}";
    }
};
