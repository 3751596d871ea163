/*
 * Supplies, for each kind of filter field, a map from operator key to display label. Every entry
 * follows one pattern: with no localizer the English text is used, and otherwise the localizer is
 * asked for that same text prefixed with "HF ". Each call builds a new dictionary, so a caller can
 * change its result without affecting other callers.
 */
using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Models.Common
{
    public static class FilterOperators
    {
        /// <summary>
        /// Returns 26 entries: the two null checks, equality and the inclusive bounds, then
        /// keywords for days and periods such as "last7" or "currentQuarter".
        /// </summary>
        public static Dictionary<string, string> GetDateOperators(IStringLocalizer? localizer)
        {
            // Dictionary.Add throws on a repeated key, so keys must be distinct within one method.
            // The same key can reappear in another method with a different label; for example,
            // "gte" reads "Is after or equal to" here but "Is greater than or equal to" in
            // GetNumberOperators.
            Dictionary<string, string> dateOperators = new Dictionary<string, string>();
            dateOperators.Add("isnull", localizer == null ? "Is null" : localizer["HF Is null"].Value);
            dateOperators.Add("isnotnull", localizer == null ? "Is not null" : localizer["HF Is not null"].Value);
            dateOperators.Add("eq", localizer == null ? "Is equal to" : localizer["HF Is equal to"].Value);
            dateOperators.Add("gte", localizer == null ? "Is after or equal to" : localizer["HF Is after or equal to"].Value);
            dateOperators.Add("lte", localizer == null ? "Is before or equal to" : localizer["HF Is before or equal to"].Value);

            // From here on the keys name periods relative to the current date. This class builds
            // only their labels and does no date arithmetic.
            dateOperators.Add("yesterday", localizer == null ? "Yesterday" : localizer["HF Yesterday"].Value);
            dateOperators.Add("today", localizer == null ? "Today" : localizer["HF Today"].Value);
            dateOperators.Add("tomorrow", localizer == null ? "Tomorrow" : localizer["HF Tomorrow"].Value);

            dateOperators.Add("last7", localizer == null ? "Last 7 days" : localizer["HF Last 7 days"].Value);
            dateOperators.Add("last14", localizer == null ? "Last 14 days" : localizer["HF Last 14 days"].Value);
            dateOperators.Add("last30", localizer == null ? "Last 30 days" : localizer["HF Last 30 days"].Value);
            dateOperators.Add("next3", localizer == null ? "Next 3 days" : localizer["HF Next 3 days"].Value);
            dateOperators.Add("next7", localizer == null ? "Next 7 days" : localizer["HF Next 7 days"].Value);
            dateOperators.Add("next14", localizer == null ? "Next 14 days" : localizer["HF Next 14 days"].Value);
            dateOperators.Add("next30", localizer == null ? "Next 30 days" : localizer["HF Next 30 days"].Value);
            dateOperators.Add("currentYear", localizer == null ? "Current year" : localizer["HF Current year"].Value);
            dateOperators.Add("lastYear", localizer == null ? "Last year" : localizer["HF Last year"].Value);
            dateOperators.Add("currentQuarter", localizer == null ? "Current quarter" : localizer["HF Current quarter"].Value);
            // The resource key is always "HF " plus the fallback text, so editing a fallback label
            // also changes which resource is looked up.
            dateOperators.Add("previousQuarterStartDate", localizer == null ? "Beggining of the previous quarter" : localizer["HF Beggining of the previous quarter"].Value);
            dateOperators.Add("previousQuarterEndDate", localizer == null ? "End of the previous quarter" : localizer["HF End of the previous quarter"].Value);
            dateOperators.Add("currentMonth", localizer == null ? "Current month" : localizer["HF Current month"].Value);
            dateOperators.Add("previousMonthStartDate", localizer == null ? "Beggining of the previous month" : localizer["HF Beggining of the previous month"].Value);
            dateOperators.Add("previousMonthEndDate", localizer == null ? "End of the previous month" : localizer["HF End of the previous month"].Value);
            dateOperators.Add("currentWeek", localizer == null ? "Current week" : localizer["HF Current week"].Value);
            dateOperators.Add("previousWeekStartDate", localizer == null ? "Beggining of the previous week" : localizer["HF Beggining of the previous week"].Value);
            dateOperators.Add("previousWeekEndDate", localizer == null ? "End of the previous week" : localizer["HF End of the previous week"].Value);

            return dateOperators;
        }

        /// <summary>
        /// Time fields get only the strict comparisons gt and lt, unlike the inclusive gte and lte
        /// used for dates and numbers.
        /// </summary>
        public static Dictionary<string, string> GetTimeOperators(IStringLocalizer? localizer)
        {
            Dictionary<string, string> timeOperators = new Dictionary<string, string>();
            timeOperators.Add("gt", localizer == null ? "Is greater than" : localizer["HF Is greater than"].Value);
            timeOperators.Add("lt", localizer == null ? "Is less than" : localizer["HF Is less than"].Value);

            return timeOperators;
        }

        /// <summary>
        /// Drop-down fields offer the two null checks plus eq and neq, with isnotnull listed before
        /// isnull, the reverse of the date map.
        /// </summary>
        public static Dictionary<string, string> GetDropDownOperators(IStringLocalizer? localizer)
        {
            Dictionary<string, string> dropDownOperators = new Dictionary<string, string>();
            dropDownOperators.Add("isnotnull", localizer == null ? "Is not null" : localizer["HF Is not null"].Value);
            dropDownOperators.Add("isnull", localizer == null ? "Is null" : localizer["HF Is null"].Value);
            dropDownOperators.Add("eq", localizer == null ? "Is equal to" : localizer["HF Is equal to"].Value);
            dropDownOperators.Add("neq", localizer == null ? "Is not equal to" : localizer["HF Is not equal to"].Value);

            return dropDownOperators;
        }

        /// <summary>
        /// Multi-select fields reuse the string operators unchanged, so they get exactly contains
        /// and doesnotcontain, and any change to GetStringOperators changes both.
        /// </summary>
        public static Dictionary<string, string> GetMultiSelectOperators(IStringLocalizer? localizer)
        {
            Dictionary<string, string> stringOperators = GetStringOperators(localizer);

            return stringOperators;
        }

        /// <summary>
        /// Drop-down tree fields combine the two null checks with the two containment operators,
        /// four entries in all.
        /// </summary>
        public static Dictionary<string, string> GetDropDownTreeOperators(IStringLocalizer? localizer)
        {
            Dictionary<string, string> stringOperators = new Dictionary<string, string>();
            stringOperators.Add("isnotnull", localizer == null ? "Is not null" : localizer["HF Is not null"].Value);
            stringOperators.Add("isnull", localizer == null ? "Is null" : localizer["HF Is null"].Value);
            stringOperators.Add("contains", localizer == null ? "Contains" : localizer["HF Contains"].Value);
            stringOperators.Add("doesnotcontain", localizer == null ? "Does not contain" : localizer["HF Does not contain"].Value);

            return stringOperators;
        }

        /// <summary>
        /// Two entries only: isnotnull, then isnull.
        /// </summary>
        public static Dictionary<string, string> GetNullOperators(IStringLocalizer? localizer)
        {
            Dictionary<string, string> operators = new Dictionary<string, string>();
            operators.Add("isnotnull", localizer == null ? "Is not null" : localizer["HF Is not null"].Value);
            operators.Add("isnull", localizer == null ? "Is null" : localizer["HF Is null"].Value);

            return operators;
        }

        /// <summary>
        /// Offers only contains and doesnotcontain; strings get no equality operator here.
        /// </summary>
        public static Dictionary<string, string> GetStringOperators(IStringLocalizer? localizer)
        {
            Dictionary<string, string> stringOperators = new Dictionary<string, string>();
            stringOperators.Add("contains", localizer == null ? "Contains" : localizer["HF Contains"].Value);
            stringOperators.Add("doesnotcontain", localizer == null ? "Does not contain" : localizer["HF Does not contain"].Value);

            return stringOperators;
        }

        /// <summary>
        /// Bit fields get the single eq operator, labelled the same way as the numeric one.
        /// </summary>
        public static Dictionary<string, string> GetBitOperators(IStringLocalizer? localizer)
        {
            Dictionary<string, string> numberOperators = new Dictionary<string, string>();
            numberOperators.Add("eq", localizer == null ? "Is equal to" : localizer["HF Is equal to"].Value);

            return numberOperators;
        }

        /// <summary>
        /// Numbers get eq and the inclusive bounds gte and lte. With a localizer, their labels come
        /// from "HF Is greater than or equal to" and "HF Is less than or equal to", not from the
        /// date wording used for the same keys.
        /// </summary>
        public static Dictionary<string, string> GetNumberOperators(IStringLocalizer? localizer)
        {
            Dictionary<string, string> numberOperators = new Dictionary<string, string>();
            numberOperators.Add("eq", localizer == null ? "Is equal to" : localizer["HF Is equal to"].Value);
            numberOperators.Add("gte", localizer == null ? "Is greater than or equal to" : localizer["HF Is greater than or equal to"].Value);
            numberOperators.Add("lte", localizer == null ? "Is less than or equal to" : localizer["HF Is less than or equal to"].Value);

            return numberOperators;
        }
    }
}
