/*
 * String codes for filter comparison operators, including relative date ranges, plus a check of
 * whether an operator belongs to a fixed custom set. GetPelbefenCustom lazily yields that set of
 * twenty codes, and IsCustom tests membership against it by running that iterator.
 */
using System.Collections.Generic;
using System.Linq;
namespace Pelbefen.Shared.DataFilters
{
    public static class PelbefenFilterOperators
    {
        public const string IsNull = "isnull";
        public const string IsNotNull = "isnotnull";
        public const string Eq = "eq";
        public const string Neq = "neq";
        public const string Gt = "gt";
        public const string Gte = "gte";
        public const string Lt = "lt";
        public const string Lte = "lte";
        public const string Contains = "contains";
        public const string DoesNotContain = "doesnotcontain";
        public const string Yesterday = "yesterday";
        public const string Today = "today";
        public const string Tomorrow = "tomorrow";
        public const string Last7 = "last7";
        public const string Last14 = "last14";
        public const string Last30 = "last30";
        public const string Next3 = "next3";
        public const string Next7 = "next7";
        public const string Next14 = "next14";
        public const string Next30 = "next30";
        public const string CurrentYear = "currentYear";
        public const string LastYear = "lastYear";
        public const string CurrentQuarter = "currentQuarter";
        public const string PreviousQuarterStartDate = "previousQuarterStartDate";
        public const string PreviousQuarterEndDate = "previousQuarterEndDate";
        public const string CurrentMonth = "currentMonth";
        public const string PreviousMonthStartDate = "previousMonthStartDate";
        public const string PreviousMonthEndDate = "previousMonthEndDate";
        public const string CurrentWeek = "currentWeek";
        public const string PreviousWeekStartDate = "previousWeekStartDate";
        public const string PreviousWeekEndDate = "previousWeekEndDate";
        /// <summary>
        /// This is an iterator, so the sequence is rebuilt on each enumeration. Its twenty values
        /// come in declaration order from Today to PreviousWeekEndDate, and the comparison
        /// operators from IsNull to DoesNotContain are not among them.
        /// </summary>
        public static IEnumerable<string> GetPelbefenCustom()
        {

            yield return Today;
            yield return Tomorrow;
            yield return Last7;
            yield return Last14;
            yield return Last30;
            yield return Next3;
            yield return Next7;
            yield return Next14;
            yield return Next30;
            yield return CurrentYear;
            yield return LastYear;
            yield return CurrentQuarter;
            yield return PreviousQuarterStartDate;
            yield return PreviousQuarterEndDate;
            yield return CurrentMonth;
            yield return PreviousMonthStartDate;
            yield return PreviousMonthEndDate;
            yield return CurrentWeek;
            yield return PreviousWeekStartDate;
            yield return PreviousWeekEndDate;

        }
        /// <summary>
        /// Runs a linear, case-sensitive ordinal match over the custom list. For example, "last7"
        /// and "currentYear" give true, while "CurrentYear", "eq" and null give false.
        /// </summary>
        public static bool IsCustom(string @operator)
        {
            return GetPelbefenCustom().Contains(@operator);
        }
    }
}
