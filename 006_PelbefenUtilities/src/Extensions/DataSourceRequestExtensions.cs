/*
 * Searches, removes and rewrites Kendo filter and sort descriptors inside a DataSourceRequest.
 * Filters form a tree in which CompositeFilterDescriptor groups hold leaves and further groups, so
 * the lookup and remove methods walk it depth-first. At each level they check the leaf
 * FilterDescriptors and descend into every composite. GetFilterByName and UpdateFilterName build
 * on GetDescriptorsByName, and the three Remove variants all delegate to RemoveDescriptors with
 * different predicates. The ChangeType methods convert the values of descriptors found this way in
 * place, while the sort helpers work on a flat list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kendo.Mvc;
using Kendo.Mvc.UI;


namespace Pelbefen.Utilities.Extensions
{
    /// <summary>
    /// Contains extensions methods for KendoUI
    /// </summary>
    public static class DataSourceRequestExtensions
    {
        /// <summary>
        /// Gets the first filtering rule in the filters collection with the specified name.
        /// </summary>
        /// <param name="request">The request where the filter is searched.</param>
        /// <param name="name">The name of the filter.</param>
        /// <returns>The <see cref="FilterDescriptor"/> if found.</returns>
        public static FilterDescriptor GetFilterByName(this DataSourceRequest request, string name)
        {
            // A null request or null Filters gives null instead of throwing, so callers must check
            // the result.
            var filters = request?.Filters?.GetDescriptorsByName(name);

            // The first match follows list order with groups searched in place. For [group{A}, A],
            // the A inside the group is returned, not the later top-level one.
            return filters?.FirstOrDefault();
        }

        /// <summary>
        /// Gets the filter descriptors with the specified name in the filters collection with the specified name.
        /// </summary>
        /// <param name="filters">The filters where the filter is searched.</param>
        /// <param name="name">The name of the filter.</param>
        /// <returns>The <see cref="FilterDescriptor" /> where count is 0 or more.</returns>
        public static IEnumerable<FilterDescriptor> GetDescriptorsByName(this IList<IFilterDescriptor> filters, string name)
        {
            // Null input yields an empty sequence, not null; since this is an iterator, the check
            // runs only when the result is enumerated.
            if (filters == null)
            {
                yield break;
            }

            foreach (var filter in filters)
            {
                if (filter is FilterDescriptor filterDescriptor)
                {
                    // The comparison is ordinal and case-sensitive, so "name" does not match
                    // "Name".
                    if (filterDescriptor?.Member == name)
                    {
                        yield return filterDescriptor;
                    }
                }
                else if (filter is CompositeFilterDescriptor compositeFilter && compositeFilter.FilterDescriptors != null)
                {
                    // Each nested group is searched by this same method and its matches are
                    // yielded where the group sits, so the results keep tree order.
                    var newFilters = compositeFilter.FilterDescriptors.ToList()
                        .GetDescriptorsByName(name).ToList();

                    foreach (var inner in newFilters)
                    {
                        yield return inner;
                    }
                }
            }
        }
        /// <summary>
        /// Like GetDescriptorsByName, but the value must also match under object.Equals, so types
        /// must agree: an int 5 does not equal a long 5 or the string "5".
        /// </summary>
        public static IEnumerable<FilterDescriptor> GetDescriptorsByNameAndValue(this IList<IFilterDescriptor> filters, string name, object value)
        {
            if (filters == null)
            {
                yield break;
            }

            foreach (var filter in filters)
            {
                if (filter is FilterDescriptor filterDescriptor)
                {
                    if (filterDescriptor?.Member == name && Equals(filterDescriptor.Value, value))
                    {
                        yield return filterDescriptor;
                    }
                }
                else if (filter is CompositeFilterDescriptor compositeFilter && compositeFilter.FilterDescriptors != null)
                {
                    var newFilters = compositeFilter.FilterDescriptors.ToList()
                        .GetDescriptorsByNameAndValue(name, value).ToList();

                    foreach (var inner in newFilters)
                    {
                        yield return inner;
                    }
                }
            }
        }

        public static IEnumerable<FilterDescriptor> RemoveDescriptorsByNameAndOperator(this IList<IFilterDescriptor> filters, string name, FilterOperator filterOperator)
        {
            return filters.RemoveDescriptors(descriptor => descriptor.Member == name && descriptor.Operator == filterOperator);
        }

        public static IEnumerable<FilterDescriptor> RemoveDescriptorsByName(this IList<IFilterDescriptor> filters, string name)
        {
            return filters.RemoveDescriptors(descriptor => descriptor.Member == name);
        }

        public static IEnumerable<FilterDescriptor> RemoveDescriptorsStartingWith(this IList<IFilterDescriptor> filters, string name)
        {
            // StartsWith(string) compares using the current culture, not ordinally.
            return filters.RemoveDescriptors(descriptor => descriptor.Member.StartsWith(name));
        }

        /// <summary>
        /// Being an iterator, this removes nothing until the returned sequence is enumerated; if a
        /// caller ignores the result, the filters stay as they were. Matches inside groups are
        /// removed and yielded first, and then top-level matches are removed and yielded.
        /// </summary>
        public static IEnumerable<FilterDescriptor> RemoveDescriptors(this IList<IFilterDescriptor> filters, Func<FilterDescriptor, bool> selectedDelegate)
        {
            // Top-level matches are copied into a list first, because removing from filters while
            // OfType is still enumerating it would break that enumeration.
            var toRemove = filters.OfType<FilterDescriptor>().Where(selectedDelegate).ToList();

            foreach (var inner in filters.OfType<CompositeFilterDescriptor>().Select(composite => composite.FilterDescriptors.RemoveDescriptors(selectedDelegate)).SelectMany(desc => desc))
            {
                yield return inner;
            }

            // Top-level removal happens only after the groups have been processed; groups that
            // become empty stay in the list.
            toRemove.ForEach(f => filters.Remove(f));

            foreach (var rem in toRemove)
            {
                yield return rem;
            }
        }

        /// <summary>
        /// Only the first matching descriptor is renamed, and any others with the old name keep it.
        /// A null request, or no match, changes nothing.
        /// </summary>
        public static void UpdateFilterName(this DataSourceRequest request, string previosName, string newName)
        {
            FilterDescriptor fDesc = request.GetFilterByName(previosName);

            if (fDesc != null)
            {
                fDesc.Member = newName;
            }
        }

        public static void ChangeType<T>(this FilterDescriptor descriptor)
        {
            if (descriptor.Value == null)
            {
                return;
            }

            // Convert.ChangeType does the work, so the string "42" with T = int becomes the int
            // 42; a value that cannot be converted throws.
            descriptor.Value = Convert.ChangeType(descriptor.Value, typeof(T));
        }

        public static void ChangeTypes<T>(this IEnumerable<FilterDescriptor> descriptors)
        {
            if (descriptors == null)
            {
                return;
            }

            foreach (var f in descriptors)
            {
                f.ChangeType<T>();
            }
        }

        /// <summary>
        /// The factory receives each non-null value and its result replaces that value; null values
        /// are skipped, as in ChangeType.
        /// </summary>
        public static void ChangeTypes<T>(this IEnumerable<FilterDescriptor> descriptors, Func<object, T> factory)
        {
            if (descriptors == null)
            {
                return;
            }

            foreach (var f in descriptors)
            {
                if (f.Value != null)
                {
                    f.Value = factory.Invoke(f.Value);
                }
            }
        }

        public static SortDescriptor RemoveSortByName(this IList<SortDescriptor> sorts, string name)
        {
            // Only the first sort with exactly this member name is removed and returned; null is
            // returned when none matches.
            SortDescriptor sort = sorts.FirstOrDefault(s => s.Member == name);

            if (sort != null)
            {
                sorts.Remove(sort);
            }

            return sort;
        }

        public static List<SortDescriptor> RemoveSortsStartingWith(this IList<SortDescriptor> sorts, string name)
        {
            // Matches are collected first so the source list can be changed inside the loop;
            // StartsWith here uses the current culture.
            List<SortDescriptor> toRemove = sorts.Where(s => s.Member.StartsWith(name)).ToList();

            if (toRemove != null)
            {
                foreach (var sort in toRemove)
                {
                    sorts.Remove(sort);
                }
            }

            return toRemove;
        }
    }
}
