using Pelbefen.Utilities.Kendos;
using Kendo.Mvc;
using static Pelbefen.Utilities.Kendos.KendoFilterFactory;

namespace Pelbefen.Web.Console.Helpers;

public static class KendoFilterFactory
{
    /// <summary>
    /// Returns filter descriptor IFilterDescriptor in Kendo F9 specifying member equal to any of the given values
    /// </summary>
    /// <typeparam name="T">Type of the values</typeparam>
    /// <param name="member">Name of the property</param>
    /// <param name="elements">Array of values</param>
    /// <returns>IFilterDescriptor</returns>
    public static IFilterDescriptor? EqualToAnyOfValues<T>(string member, IEnumerable<T?> elements)
    {
        // An empty sequence gives null rather than an empty composite; callers must handle null.
        // The sequence is enumerated several times, so a lazy query runs once per pass.
        if (elements.Count() == 0) return null;
        // A single value yields a plain descriptor, not a one-item composite.
        if (elements.Count() == 1) return new FilterDescriptor(member, FilterOperator.IsEqualTo, elements.First());

        var filters = new CompositeFilterDescriptor
        {
            LogicalOperator = FilterCompositionLogicalOperator.Or
        };
        foreach (var value in elements)
        {
            filters.FilterDescriptors.Add(new FilterDescriptor(member, FilterOperator.IsEqualTo, value));
        }

        return filters;
    }

    /// <summary>
    /// Converts an IFilterDescriptor object into string compliabt with PelbefenWebApiClient GetDataSource methods
    /// </summary>
    /// <param name="descriptor">Object of IFilterDescriptor to convert into Url.</param>
    /// <returns></returns>
    public static string ToUrl(this IFilterDescriptor descriptor)
    {
        // Unknown descriptor types become an empty string, which the composite overload drops.
        return descriptor switch
        {
            FilterDescriptor fd => ToUrl(fd),
            CompositeFilterDescriptor cfd => ToUrl(cfd),
            _ => string.Empty
        };
    }

    /// <summary>
    /// Converts an IFilterDescriptor object into string compliabt with PelbefenWebApiClient GetDataSource methods
    /// </summary>
    /// <param name="descriptor">Object of FilterDescriptor to convert into Url.</param>
    /// <returns></returns>
    static string ToUrl(FilterDescriptor descriptor)
    {
        var opSymbol = MapPelbefenToKendoOperator(descriptor.Operator);
        // A null value emits only member and operator, e.g. "Name~isnull" style, with no quoted
        // value.
        if (descriptor.Value is null)
            return $"{descriptor.Member}~{opSymbol}";

        // The value is written with ToString inside single quotes and is not escaped or
        // URL-encoded; e.g. Id, eq, 5 gives "Id~eq~'5'" if the mapped symbol is "eq".
        return $"{descriptor.Member}~{opSymbol}~'{descriptor.Value}'";
    }

    /// <summary>
    /// Converts an IFilterDescriptor object into string compliabt with PelbefenWebApiClient GetDataSource methods
    /// </summary>
    /// <param name="descriptor">Object of CompositeFilterDescriptor to convert into Url.</param>
    /// <returns></returns>
    static string ToUrl(CompositeFilterDescriptor descriptor)
    {
        string logicalOp = descriptor.LogicalOperator == FilterCompositionLogicalOperator.And
                            ? "and"
                            : "or";

        // Nested composites recurse, and their output is parenthesised so mixed and/or
        // nesting keeps its grouping.
        var urlParts = descriptor.FilterDescriptors
                                 .Select(f => { var s = ToUrl(f); return f is CompositeFilterDescriptor && s.Length > 0 ? $"({s})" : s; })
                                 .Where(x => !string.IsNullOrEmpty(x))
                                 .ToList();

        // E.g. two parts "A~eq~'1'" and "B~eq~'2'" joined with or give "A~eq~'1'~or~B~eq~'2'".
        return string.Join($"~{logicalOp}~", urlParts);
    }

    /// <summary>
    /// Builds a filter descriptor object for multi-select and returns IFilterDescriptor object.
    /// Multi-select is not be used by default.
    /// </summary>
    /// <typeparam name="T">Type of the value used in <param name="elements"></typeparam>
    /// <param name="member">Name of propery</param>
    /// <param name="op">Logical operation to perform</param>
    /// <param name="elements">List of values</param>
    /// <param name="isMultiSelect">Specifies whether the filter uses multi selection</param>
    /// <returns><see cref="IFilterDescriptor"/> object generated from the input </returns>
    public static IFilterDescriptor? Build<T>(string member, FilterOperator op, IEnumerable<T?> elements, bool isMultiSelect = false)
    {
        if (elements.Count() == 0) return null;
        // With one element isMultiSelect is ignored and the value is passed through as is.
        if (elements.Count() == 1) return new FilterDescriptor(member, op, elements.First());
        var filter = new CompositeFilterDescriptor
        {
            LogicalOperator = FilterCompositionLogicalOperator.Or
        };

        // Without multi-select each value gets its own descriptor, all combined with Or.
        if (isMultiSelect == false)
            foreach (var value in elements)
                filter.FilterDescriptors.Add(new FilterDescriptor(member, op, value));
        else
        {
            object? fd = null;

            // Guid values are wrapped one by one as strings; other types are joined into a single
            // comma-separated string, e.g. 1,2,3 gives "1,2,3".
            if (typeof(T) == typeof(Guid))
            {
                var a = new List<object>();
                foreach (var value in elements)
                {
                    a.Add(new FilterValueWrapper<string>(value.ToString()));
                }

                fd = a;
            }
            else
            {
                fd = string.Join(",", elements);
            }

            // In multi-select mode the composite holds exactly one descriptor carrying all values.
            filter.FilterDescriptors.Add(new FilterDescriptor(member, op, fd));
        }

        return filter;
    }

}
