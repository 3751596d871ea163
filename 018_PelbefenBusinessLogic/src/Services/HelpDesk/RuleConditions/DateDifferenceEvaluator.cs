/*
 * Evaluates a date-difference comparison and leaves it to the caller to turn an attribute id into
 * a date. Evaluate picks the two dates and subtracts the right from the left. InUnit converts the
 * span to the chosen unit, and the result is compared with the integer threshold; Truncate is used
 * only by the equality operators. Missing arguments, a missing date or an unknown operator all
 * give false.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    /// <summary>
    /// The shared part of the date-difference conditions: picks the two dates (an attribute value
    /// or now) and compares their difference, in the configured time unit, with the threshold.
    /// </summary>
    internal static class DateDifferenceEvaluator
    {
        public static bool Evaluate(DateDifferenceConditionParams _params, Func<Guid, DateTime?> dateOfAttribute)
        {
            var left = _params.LeftArgument;
            if (left == null || _params.RightArgument == null)
            {
                return false;
            }

            // A side uses the attribute's date when an id is set, otherwise now when its flag is
            // set, otherwise null. The id wins over the flag.
            DateTime? first = left.LeftSubstractionAttributeId.HasValue ? dateOfAttribute(left.LeftSubstractionAttributeId.Value)
                : left.LeftSubstractionAttributeDateTimeNow ? DateTime.Now : null;
            DateTime? second = left.RightSubstractionAttributeId.HasValue ? dateOfAttribute(left.RightSubstractionAttributeId.Value)
                : left.RightSubstractionAttributeDateTimeNow ? DateTime.Now : null;
            if (first == null || second == null)
            {
                return false;
            }

            int threshold = _params.RightArgument.ThresholdValue;
            if (_params.Operator == "=" || _params.Operator == "!=")
            {
                // Equality compares whole units: in days the dates are first truncated to midnight.
                var equal = Math.Truncate(InUnit(Truncate(first.Value, _params.RightArgument.TimeUnit) - Truncate(second.Value, _params.RightArgument.TimeUnit), _params.RightArgument.TimeUnit)) == threshold;
                return _params.Operator == "=" ? equal : !equal;
            }

            // Other operators use the exact fractional span: 1 day 12 hours is 1.5, so "> 1" holds
            // and ">= 2" does not. A left date earlier than the right gives a negative value.
            double difference = InUnit(first.Value - second.Value, _params.RightArgument.TimeUnit);
            return _params.Operator switch
            {
                ">" => difference > threshold,
                "<" => difference < threshold,
                ">=" => difference >= threshold,
                "<=" => difference <= threshold,
                _ => false
            };
        }

        /// <summary>
        /// A null unit counts as day and case is ignored; any unknown unit also falls back to days.
        /// </summary>
        private static double InUnit(TimeSpan span, string timeUnit)
        {
            return (timeUnit ?? "day").ToLowerInvariant() switch
            {
                "minute" or "minutes" => span.TotalMinutes,
                "hour" or "hours" => span.TotalHours,
                "week" or "weeks" => span.TotalDays / 7,
                _ => span.TotalDays
            };
        }

        /// <summary>
        /// Only minute and hour keep part of the time of day; day, week and unknown units cut to
        /// midnight. The input's Kind is kept.
        /// </summary>
        private static DateTime Truncate(DateTime value, string timeUnit)
        {
            return (timeUnit ?? "day").ToLowerInvariant() switch
            {
                "minute" or "minutes" => new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, 0, value.Kind),
                "hour" or "hours" => new DateTime(value.Year, value.Month, value.Day, value.Hour, 0, 0, value.Kind),
                _ => value.Date
            };
        }
    }
}
