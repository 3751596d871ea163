/*
 * Turns a Kendo-style filter JSON string into a tree of Kendo.Mvc filter descriptors, and turns
 * such trees back into JSON. Build deserializes the JSON into KendoFilter and places every
 * top-level entry under one composite. CreateFilterDescriptor recurses through groups, expanding
 * relative date keywords into fixed bounds read from the clock at build time, and it flattens list
 * values into comma-separated text. BuildDataQuery wraps the result in a DataQuery. The nested
 * Serialize class walks a descriptor tree the other way, and SelectiveCamelCaseResolver lowercases
 * the JSON property names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kendo.Mvc;
using Kendo.Mvc.UI;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;


namespace Pelbefen.Utilities.Kendos
{
    public class KendoFilterFactory
    {
        /// <summary>
        /// This may be null; it is only used through a null-conditional call, so a null logger just
        /// suppresses the debug output.
        /// </summary>
        private readonly ILogger logger;

        public KendoFilterFactory(ILogger logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// Builds Kendo UI Filters param and returns FilterDesriptorsList
        /// </summary>
        public List<IFilterDescriptor> Build(string filtersJson)
        {
            // Null or empty input gives null rather than an empty list, as does JSON with no
            // filters, so a DataSourceRequest built from it has null Filters.
            if (string.IsNullOrEmpty(filtersJson))
            {
                return null;
            }

            // The raw JSON is logged at Debug level before parsing, so malformed input still shows
            // up in the log.
            logger?.LogDebug($"[KendoFilterFactory] filters:\n{filtersJson}");

            KendoFilter filter = Deserialize(filtersJson);

            // The top-level logic must be exactly "and" to combine with And; any other value,
            // including "AND" or a missing logic, gives Or. Nested groups compare
            // case-insensitively instead.
            CompositeFilterDescriptor mainComposite = new()
            {
                LogicalOperator = (filter.Logic == "and") ? FilterCompositionLogicalOperator.And : FilterCompositionLogicalOperator.Or
            };

            if (filter.Filters == null || filter.Filters.Count == 0)
            {
                return null;
            }

            // Every top-level entry, leaf or group, becomes a child of the single composite, so
            // the returned list holds exactly one element.
            foreach (KendoFilterDescriptor filterDescriptor in filter.Filters)
            {
                IFilterDescriptor descriptor = CreateFilterDescriptor(filterDescriptor);
                mainComposite.FilterDescriptors.Add(descriptor);
            }

            // Direct children of the top composite are normalized again here. Filters inside nested
            // groups are normalized as they are created.
            foreach (FilterDescriptor filterDescriptor in mainComposite.FilterDescriptors.OfType<FilterDescriptor>())
            {
                NormalizeFilterValue(filterDescriptor);
            }
            return new List<IFilterDescriptor> { mainComposite };
        }

        public static KendoFilter Deserialize(string filtersJson)
        {
            // The quoted tokens "lub" and "i" become "or" and "and" wherever they appear in the
            // text before parsing, so a field name or string value equal to either is rewritten as
            // well.
            filtersJson = filtersJson.Replace("\"lub\"", "\"or\"").Replace("\"i\"", "\"and\"");

            return JsonConvert.DeserializeObject<KendoFilter>(filtersJson);
        }

        /// <summary>
        /// Builds a short-lived factory with the given logger and gives the same result as the
        /// instance overload.
        /// </summary>
        public static DataQuery BuildDataQuery(ILogger logger, string filters)
        {
            KendoFilterFactory kendoFiltersFactory = new(logger);
            return new DataQuery()
            {
                DataSourceRequest = new DataSourceRequest { Filters = kendoFiltersFactory.Build(filters) }
            };
        }
        public DataQuery BuildDataQuery(string filters)
        {
            return new DataQuery()
            {
                DataSourceRequest = new DataSourceRequest { Filters = Build(filters) }
            };
        }


        private void NormalizeFilterValue(FilterDescriptor filter)
        {
            // Check if filter.Value is a JArray
            if (filter.Value is JArray jArray)
            {
                // For example, [{"Id":4}, 7, "x"] becomes "4,7": objects contribute their Id,
                // integers contribute their text, and entries of any other token type, such as
                // strings, are dropped.
                var ids = new List<string>();
                foreach (var idEntry in jArray)
                {
                    if (idEntry.Type == JTokenType.Object)
                    {
                        // Extract "Id" from the JObject
                        JToken idToken = idEntry["Id"]; // This works directly with Newtonsoft.Json.Linq
                        if (idToken != null)
                        {
                            ids.Add(idToken.ToString());
                        }
                    }
                    else if (idEntry.Type == JTokenType.Integer)
                    {
                        // Add the integer directly
                        ids.Add(idEntry.ToString());
                    }
                }

                // Replace the filter value with a comma-separated string
                filter.Value = string.Join(",", ids);
                // Once joined, the value is a string, and the next check leaves it alone: string
                // is IEnumerable<char>, and because char is a value type that does not make it
                // IEnumerable<object>. This is also why normalizing a value twice is harmless.
                return;
            }

            // Check if filter.Value is an array of any type
            if (filter.Value is IEnumerable<object> enumerable)
            {
                // Convert array items to a comma-separated string
                filter.Value = string.Join(",", enumerable.Select(x => x.ToString()));
            }
        }

        /// <summary>
        /// Matching is case-insensitive through ToLower. Any operator outside these ten, including
        /// a date keyword that was not expanded earlier, throws NotImplementedException and aborts
        /// the whole Build.
        /// </summary>
        private FilterOperator MapOperator(string op) => op.ToLower() switch
        {
            "isnull" => FilterOperator.IsNull,
            "isnotnull" => FilterOperator.IsNotNull,
            "eq" => FilterOperator.IsEqualTo,
            "neq" => FilterOperator.IsNotEqualTo,
            "lt" => FilterOperator.IsLessThan,
            "lte" => FilterOperator.IsLessThanOrEqualTo,
            "gt" => FilterOperator.IsGreaterThan,
            "gte" => FilterOperator.IsGreaterThanOrEqualTo,
            "contains" => FilterOperator.Contains,
            "doesnotcontain" => FilterOperator.DoesNotContain,
            _ => throw new NotImplementedException($"Operator {op} is not implemented.")
        };

        /// <summary>
        /// This is the inverse of MapOperator for the same ten operators and is used when
        /// serializing; any other FilterOperator value, such as StartsWith, throws.
        /// </summary>
        public static string MapPelbefenToKendoOperator(FilterOperator op) => op switch
        {
            FilterOperator.IsNull => "isnull",
            FilterOperator.IsNotNull => "isnotnull",
            FilterOperator.IsEqualTo => "eq",
            FilterOperator.IsNotEqualTo => "neq",
            FilterOperator.IsLessThan => "lt",
            FilterOperator.IsLessThanOrEqualTo => "lte",
            FilterOperator.IsGreaterThan => "gt",
            FilterOperator.IsGreaterThanOrEqualTo => "gte",
            FilterOperator.Contains => "contains",
            FilterOperator.DoesNotContain => "doesnotcontain",
            _ => throw new NotImplementedException($"Operator {op} is not implemented.")
        };


        private IFilterDescriptor CreateFilterDescriptor(KendoFilterDescriptor f)
        {
            // Groups recurse, so the nesting in the JSON is kept. A group's logic is compared
            // case-insensitively, and anything other than and gives Or.
            if (f.IsGroup)
            {
                CompositeFilterDescriptor composite = new()
                {
                    LogicalOperator = (f.Logic?.ToLower() == "and") ? FilterCompositionLogicalOperator.And : FilterCompositionLogicalOperator.Or
                };

                foreach (var subFilter in f.Filters)
                {
                    composite.FilterDescriptors.Add(CreateFilterDescriptor(subFilter));
                }

                return composite;
            }
            else
            {
                // Day-span keywords are tried first and return a two-bound And group that is not
                // normalized; everything else becomes a single leaf, which is normalized here.
                IFilterDescriptor range = CreateDateRangeDescriptor(f);
                if (range != null)
                {
                    return range;
                }
                FilterDescriptor simple = CreateSimpleFilterDescriptor(f);
                NormalizeFilterValue(simple);
                return simple;
            }
        }

        /// <summary>
        /// Builds a two-bound date range for the keywords that name a span of days, or null. Both
        /// bounds are inclusive (gte and lte), so a whole day ends at its last tick.
        /// </summary>
        private static IFilterDescriptor CreateDateRangeDescriptor(KendoFilterDescriptor f)
        {
            DateTime now = DateTime.Now;
            // Keywords here are matched case-sensitively, unlike standard operators. The next-N
            // spans start at the current moment, while today runs from midnight to one tick before
            // the next midnight (23:59:59.9999999); yesterday and tomorrow shift that window by
            // one day.
            DateTime today = now.Date;
            (DateTime From, DateTime To)? range = f.Operator switch
            {
                "next3" => (now, now.AddDays(3)),
                "next7" => (now, now.AddDays(7)),
                "next14" => (now, now.AddDays(14)),
                "next30" => (now, now.AddDays(30)),
                "yesterday" => (today.AddDays(-1), today.AddTicks(-1)),
                "today" => (today, today.AddDays(1).AddTicks(-1)),
                "tomorrow" => (today.AddDays(1), today.AddDays(2).AddTicks(-1)),
                _ => null
            };

            if (range == null)
            {
                return null;
            }

            // Both leaves use the original field, and their values are DateTime objects rather
            // than strings.
            return new CompositeFilterDescriptor
            {
                LogicalOperator = FilterCompositionLogicalOperator.And,
                FilterDescriptors =
                {
                    new FilterDescriptor { Member = f.Field, Operator = FilterOperator.IsGreaterThanOrEqualTo, Value = range.Value.From },
                    new FilterDescriptor { Member = f.Field, Operator = FilterOperator.IsLessThanOrEqualTo, Value = range.Value.To }
                }
            };
        }

        private FilterDescriptor CreateSimpleFilterDescriptor(KendoFilterDescriptor f)
        {
            // Relative keywords overwrite the incoming descriptor's Operator and Value before
            // mapping, so the KendoFilterDescriptor passed in is changed in place; unrecognized
            // operators pass through unchanged to MapOperator. Each keyword yields only one bound,
            // so a closed period needs its start and end keywords combined in an and group.
            switch (f.Operator)
            {
                case "last7":
                    f.Operator = "gte";
                    // DateTime.Now keeps the time of day, so last7 starts seven days ago at the
                    // current clock time, not at midnight.
                    f.Value = DateTime.Now.AddDays(-7);
                    break;
                case "last14":
                    f.Operator = "gte";
                    f.Value = DateTime.Now.AddDays(-14);
                    break;
                case "last30":
                    f.Operator = "gte";
                    f.Value = DateTime.Now.AddDays(-30);
                    break;
                case "currentMonth":
                    f.Operator = "gte";
                    // Subtracting the current day number and adding 1 lands on the 1st of the
                    // month. For example, on the 15th, AddDays(-15 + 1) gives the 1st at
                    // midnight.
                    f.Value = DateTime.Today.AddDays((-DateTimeExtensions.CurrentDay()) + 1);
                    break;
                case "previousMonthStartDate":
                    f.Operator = "gte";
                    f.Value = DateTimeExtensions.PreviousMonthSetEndDateOfMonth().AddDays(-DateTimeExtensions.PreviousMonth() + 1);
                    break;
                case "previousMonthEndDate":
                    f.Operator = "lte";
                    f.Value = DateTimeExtensions.PreviousMonthSetEndDateOfMonth().AddDays(0);
                    break;
                case "currentWeek":
                    f.Operator = "gte";
                    // Moves back to Monday of the current week, at midnight.
                    f.Value = DateTime.Today.AddDays(-DateTimeExtensions.DaysSinceMonday());
                    break;
                case "previousWeekStartDate":
                    f.Operator = "gte";
                    f.Value = DateTimeExtensions.GetLastWeek().AddDays(-6);
                    break;
                case "previousWeekEndDate":
                    f.Operator = "lte";
                    f.Value = DateTimeExtensions.GetLastWeek().AddDays(0);
                    break;
                case "currentQuarter":
                    f.Operator = "gte";
                    f.Value = DateTime.Today.AddDays(-DateTimeExtensions.GetDaysInCurrentQuarter() + 1);
                    break;
                case "previousQuarterStartDate":
                    f.Operator = "gte";
                    f.Value = DateTimeExtensions.PreviousQuarterEndDate().AddDays(-DateTimeExtensions.PreviousQuarterDays() + 1);
                    break;
                case "previousQuarterEndDate":
                    f.Operator = "lte";
                    f.Value = DateTimeExtensions.PreviousQuarterEndDate().AddDays(0);
                    break;
                case "currentYear":
                    f.Operator = "gte";
                    f.Value = DateTime.Today.AddDays(-(DateTimeExtensions.NumberOfDayInCurrentYear() - 1));
                    break;
                case "lastYear":
                    // Only an upper bound is set, so lastYear matches everything up to that date
                    // with no lower limit.
                    f.Operator = "lte";
                    f.Value = DateTimeExtensions.LastYearStartDate().AddDays(DateTimeExtensions.DaysInLastYear());
                    break;
            }

            // Value is whatever the JSON produced unless a keyword replaced it; list values are
            // flattened afterwards by NormalizeFilterValue in the caller.
            return new FilterDescriptor
            {
                Member = f.Field,
                Operator = MapOperator(f.Operator),
                Value = f.Value
            };
        }


        public static class Serialize
        {
            public static string ToJson(IFilterDescriptor descriptor)
            {
                // Null properties are left out of the output, and the resolver lowercases only the
                // five filter property names.
                return JsonConvert.SerializeObject(ToKendoFilter(descriptor), new JsonSerializerSettings
                {
                    ContractResolver = new SelectiveCamelCaseResolver(),
                    NullValueHandling = NullValueHandling.Ignore
                });
            }

            private static KendoFilter ToKendoFilter(IFilterDescriptor descriptor)
            {
                // A composite becomes the root object directly, while a lone leaf is wrapped in an
                // and root with one child, so the output always has logic and filters at the top
                // level.
                if (descriptor is CompositeFilterDescriptor composite)
                {
                    return new KendoFilter
                    {
                        Logic = composite.LogicalOperator == FilterCompositionLogicalOperator.And ? "and" : "or",
                        Filters = composite.FilterDescriptors.Select(ToKendoFilterDescriptor).ToList()
                    };
                }

                return new KendoFilter
                {
                    Logic = "and",
                    Filters = new List<KendoFilterDescriptor> { ToKendoFilterDescriptor(descriptor) }
                };
            }

            private static KendoFilterDescriptor ToKendoFilterDescriptor(IFilterDescriptor descriptor)
            {
                switch (descriptor)
                {
                    // Nested composites become group entries recursively. Descriptors that came
                    // from keywords serialize with their expanded operator and date, because the
                    // keyword itself no longer exists after Build.
                    case CompositeFilterDescriptor composite:
                        return new KendoFilterDescriptor
                        {
                            Logic = composite.LogicalOperator == FilterCompositionLogicalOperator.And ? "and" : "or",
                            Filters = composite.FilterDescriptors.Select(ToKendoFilterDescriptor).ToList()
                        };
                    case FilterDescriptor filter:
                        return new KendoFilterDescriptor
                        {
                            Field = filter.Member,
                            Operator = MapPelbefenToKendoOperator(filter.Operator),
                            Value = filter.Value
                        };
                    default:
                        // Any IFilterDescriptor other than these two types throws.
                        throw new NotSupportedException("Unknown filter descriptor type");
                }
            }



        }


    }


    public class SelectiveCamelCaseResolver : DefaultContractResolver
    {
        /// <summary>
        /// Only these five C# property names are lowercased; every other property keeps its
        /// declared name.
        /// </summary>
        private static readonly HashSet<string> CamelCaseProps = new()
        {
            "Logic", "Filters", "Field", "Operator", "Value"
        };

        protected override string ResolvePropertyName(string propertyName)
        {
            if (CamelCaseProps.Contains(propertyName))
            {
                // Only the first character changes, so Operator becomes operator and Field becomes
                // field.
                return char.ToLowerInvariant(propertyName[0]) + propertyName[1..];
            }
            return propertyName;
        }
    }
}
