// Stands in for Kendo.Mvc.Infrastructure.FilterDescriptorFactory (Telerik UI for ASP.NET Core):
// reads the grid's filter string, e.g. "Name~contains~'ab'~and~(Age~gt~5~or~Age~lt~2)".
using System.Globalization;
using System.Text;

namespace Kendo.Mvc.Infrastructure;

public static class FilterDescriptorFactory
{
    /// <summary>
    /// Gives a list holding the one root descriptor (a composite when the string joins
    /// conditions), or an empty list for empty input. "and" binds tighter than "or". Values:
    /// 'text' ('' escapes a quote), numbers (double), true/false, null, datetime'yyyy-MM-ddTHH-mm-ss'.
    /// </summary>
    public static IList<IFilterDescriptor> Create(string input)
    {
        var result = new List<IFilterDescriptor>();
        if (string.IsNullOrWhiteSpace(input))
        {
            return result;
        }

        result.Add(new Parser(input.Trim()).Parse());
        return result;
    }

    private sealed class Parser
    {
        private static readonly Dictionary<string, FilterOperator> Operators = new(StringComparer.OrdinalIgnoreCase)
        {
            ["eq"] = FilterOperator.IsEqualTo,
            ["neq"] = FilterOperator.IsNotEqualTo,
            ["ne"] = FilterOperator.IsNotEqualTo,
            ["lt"] = FilterOperator.IsLessThan,
            ["lte"] = FilterOperator.IsLessThanOrEqualTo,
            ["le"] = FilterOperator.IsLessThanOrEqualTo,
            ["gt"] = FilterOperator.IsGreaterThan,
            ["gte"] = FilterOperator.IsGreaterThanOrEqualTo,
            ["ge"] = FilterOperator.IsGreaterThanOrEqualTo,
            ["startswith"] = FilterOperator.StartsWith,
            ["endswith"] = FilterOperator.EndsWith,
            ["contains"] = FilterOperator.Contains,
            ["doesnotcontain"] = FilterOperator.DoesNotContain,
            ["isnull"] = FilterOperator.IsNull,
            ["isnotnull"] = FilterOperator.IsNotNull,
            ["isempty"] = FilterOperator.IsEmpty,
            ["isnotempty"] = FilterOperator.IsNotEmpty,
            ["isnullorempty"] = FilterOperator.IsNullOrEmpty,
            ["isnotnullorempty"] = FilterOperator.IsNotNullOrEmpty,
        };

        /// <summary>
        /// The relative periods the console's date filter offers (Pelbefen's PelbefenFilterOperators),
        /// read as the comparison with a date that Pelbefen's KendoFilterFactory gives them.
        /// </summary>
        private static readonly Dictionary<string, Func<(FilterOperator, DateTime)>> RelativeDates = new(StringComparer.Ordinal)
        {
            ["yesterday"] = () => (FilterOperator.IsEqualTo, DateTime.Now.AddDays(-1)),
            ["today"] = () => (FilterOperator.IsEqualTo, DateTime.Now),
            ["tomorrow"] = () => (FilterOperator.IsEqualTo, DateTime.Now.AddDays(1)),
            ["last7"] = () => (FilterOperator.IsGreaterThanOrEqualTo, DateTime.Now.AddDays(-7)),
            ["last14"] = () => (FilterOperator.IsGreaterThanOrEqualTo, DateTime.Now.AddDays(-14)),
            ["last30"] = () => (FilterOperator.IsGreaterThanOrEqualTo, DateTime.Now.AddDays(-30)),
            ["next3"] = () => (FilterOperator.IsGreaterThanOrEqualTo, DateTime.Now.AddDays(3)),
            ["next7"] = () => (FilterOperator.IsGreaterThanOrEqualTo, DateTime.Now.AddDays(7)),
            ["next14"] = () => (FilterOperator.IsGreaterThanOrEqualTo, DateTime.Now.AddDays(14)),
            ["next30"] = () => (FilterOperator.IsGreaterThanOrEqualTo, DateTime.Now.AddDays(30)),
            ["currentYear"] = () => (FilterOperator.IsGreaterThanOrEqualTo, DateTime.Now.AddDays(1 - DateTime.Now.DayOfYear)),
            ["lastYear"] = () => (FilterOperator.IsLessThanOrEqualTo, new DateTime(DateTime.Now.Year, 1, 1)),
            ["currentQuarter"] = () => (FilterOperator.IsGreaterThanOrEqualTo, QuarterStart(0)),
            ["previousQuarterStartDate"] = () => (FilterOperator.IsGreaterThanOrEqualTo, QuarterStart(-3)),
            ["previousQuarterEndDate"] = () => (FilterOperator.IsLessThanOrEqualTo, QuarterStart(0).AddDays(-1)),
            ["currentMonth"] = () => (FilterOperator.IsGreaterThanOrEqualTo, DateTime.Now.AddDays(1 - DateTime.Now.Day)),
            ["previousMonthStartDate"] = () => (FilterOperator.IsGreaterThanOrEqualTo, DateTime.Now.AddDays(1 - DateTime.Now.Day).AddMonths(-1)),
            ["previousMonthEndDate"] = () => (FilterOperator.IsLessThanOrEqualTo, DateTime.Now.AddDays(-DateTime.Now.Day)),
            ["currentWeek"] = () => (FilterOperator.IsGreaterThanOrEqualTo, DateTime.Now.AddDays(-DaysSinceMonday())),
            ["previousWeekStartDate"] = () => (FilterOperator.IsGreaterThanOrEqualTo, DateTime.Now.AddDays(-DaysSinceMonday() - 7)),
            ["previousWeekEndDate"] = () => (FilterOperator.IsLessThanOrEqualTo, DateTime.Now.AddDays(-DaysSinceMonday() - 1)),
        };

        private static int DaysSinceMonday() => ((int)DateTime.Now.DayOfWeek + 6) % 7;

        private static DateTime QuarterStart(int months)
            => new DateTime(DateTime.Now.Year, (DateTime.Now.Month - 1) / 3 * 3 + 1, 1).AddMonths(months).Add(DateTime.Now.TimeOfDay);

        private readonly string text;
        private int position;

        public Parser(string text)
        {
            this.text = text;
        }

        public IFilterDescriptor Parse()
        {
            var result = ParseChain("or", FilterCompositionLogicalOperator.Or, ParseAnd);
            if (position < text.Length)
            {
                throw Error("unexpected text");
            }

            return result;
        }

        private IFilterDescriptor ParseAnd() => ParseChain("and", FilterCompositionLogicalOperator.And, ParsePrimary);

        private IFilterDescriptor ParseChain(string word, FilterCompositionLogicalOperator logicalOperator, Func<IFilterDescriptor> next)
        {
            var first = next();
            CompositeFilterDescriptor composite = null;

            while (TryConsume("~" + word + "~"))
            {
                if (composite == null)
                {
                    composite = new CompositeFilterDescriptor { LogicalOperator = logicalOperator };
                    composite.FilterDescriptors.Add(first);
                }

                composite.FilterDescriptors.Add(next());
            }

            return (IFilterDescriptor)composite ?? first;
        }

        private IFilterDescriptor ParsePrimary()
        {
            if (TryConsume("("))
            {
                var inner = ParseChain("or", FilterCompositionLogicalOperator.Or, ParseAnd);
                if (!TryConsume(")"))
                {
                    throw Error("missing ')'");
                }

                return inner;
            }

            var member = ReadUntil('~');
            if (member.Length == 0 || !TryConsume("~"))
            {
                throw Error("expected 'member~operator'");
            }

            var operatorToken = ReadWhile(c => c != '~' && c != ')');
            // Kendo's own filter parser has no relative-period operators such as today or last7.
            // Here each one becomes a single comparison against a date taken from DateTime.Now
            // when the string is parsed, time of day included. For example, "Created~today"
            // becomes Created equal to the current moment, not equal to a date.
            if (RelativeDates.TryGetValue(operatorToken, out var relativeDate))
            {
                // A relative period of the date filter: its placeholder value is read and dropped.
                if (!AtLogicalOperatorOrEnd() && TryConsume("~"))
                {
                    ReadValue();
                }

                var (relativeOperator, date) = relativeDate();
                return new FilterDescriptor(member, relativeOperator, date);
            }

            if (!Operators.TryGetValue(operatorToken, out var filterOperator))
            {
                throw Error($"unknown operator '{operatorToken}'");
            }

            object value = null;
            if (AtLogicalOperatorOrEnd())
            {
                // "Member~isnull" or "Member~eq" with no value.
            }
            else if (TakesNoValue(filterOperator))
            {
                // The client still appends a placeholder or the stored value: "Member~isnull~null",
                // "~undefined", "~''" or "Member~isnotnull~0"; it is read and dropped.
                if (!AtLogicalOperatorOrEnd() && TryConsume("~"))
                {
                    ReadValue();
                }
            }
            else
            {
                TryConsume("~");
                value = ReadValue();
            }

            return new FilterDescriptor(member, filterOperator, value);
        }

        private static bool TakesNoValue(FilterOperator filterOperator) => filterOperator is
            FilterOperator.IsNull or FilterOperator.IsNotNull or FilterOperator.IsEmpty or
            FilterOperator.IsNotEmpty or FilterOperator.IsNullOrEmpty or FilterOperator.IsNotNullOrEmpty;

        private bool AtLogicalOperatorOrEnd()
        {
            return position >= text.Length
                || text[position] == ')'
                || StartsWithAt("~and~")
                || StartsWithAt("~or~");
        }

        private object ReadValue()
        {
            if (position < text.Length && text[position] == '\'')
            {
                return ReadQuoted();
            }

            if (StartsWithAt("datetime'"))
            {
                position += "datetime".Length;
                return ParseDate(ReadQuoted());
            }

            var token = ReadWhile(c => c != '~' && c != ')');
            if (token.Equals("null", StringComparison.OrdinalIgnoreCase) || token.Equals("undefined", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            if (bool.TryParse(token, out var boolean))
            {
                return boolean;
            }

            if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
            {
                return number;
            }

            return token;
        }

        private string ReadQuoted()
        {
            position++; // opening quote
            var builder = new StringBuilder();
            while (position < text.Length)
            {
                var c = text[position++];
                if (c == '\'')
                {
                    if (position < text.Length && text[position] == '\'')
                    {
                        builder.Append('\'');
                        position++;
                        continue;
                    }

                    return builder.ToString();
                }

                builder.Append(c);
            }

            throw Error("unterminated string");
        }

        private DateTime ParseDate(string value)
        {
            string[] formats = { "yyyy-MM-ddTHH-mm-ss", "yyyy-MM-ddTHH-mm-ss.fff", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd" };
            if (DateTime.TryParseExact(value, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                || DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date))
            {
                return date;
            }

            throw Error($"invalid date '{value}'");
        }

        private string ReadUntil(char stop) => ReadWhile(c => c != stop);

        private string ReadWhile(Func<char, bool> predicate)
        {
            var start = position;
            while (position < text.Length && predicate(text[position]))
            {
                position++;
            }

            return text.Substring(start, position - start);
        }

        private bool StartsWithAt(string token) =>
            string.Compare(text, position, token, 0, token.Length, StringComparison.OrdinalIgnoreCase) == 0
            && position + token.Length <= text.Length;

        private bool TryConsume(string token, bool requireBoundary = false)
        {
            if (!StartsWithAt(token))
            {
                return false;
            }

            var end = position + token.Length;
            if (requireBoundary && end < text.Length && text[end] != '~' && text[end] != ')')
            {
                return false;
            }

            position = end;
            return true;
        }

        private FormatException Error(string message) =>
            new($"Invalid filter '{text}' at {position}: {message}.");
    }
}
