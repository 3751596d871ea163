/*
 * Narrows a queryable set of configuration item relations to those where the difference between
 * two date attributes, or between one date attribute and the current UTC time, is at most a
 * threshold in days, hours or minutes. Which sides of the left argument are set picks one of three
 * filter shapes. Each shape adds a Where clause to the query and hands it back without running it.
 */
using System;
using System.Linq;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Entities.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public partial class CIRelationDateDifferenceCondition : CIRelationCondition, ISubjectCondition
    {
        /// <summary>
        /// Each branch rewrites "left minus right &lt;= threshold" by moving the threshold to one
        /// side, so no date subtraction appears inside the query expression.
        /// </summary>
        private IQueryable<ConfigurationItemRelationEF> GetDateDifferenceLessOrEqualConditionQuery(IQueryable<ConfigurationItemRelationEF> query, DateDifferenceConditionParams _params, AttributeDefinition leftAttribute, AttributeDefinition rightAttribute)
        {
            // Every branch requires values above one day after DateTime.MinValue, so default or
            // placeholder dates at or below that never satisfy the comparison.
            var minDate = DateTime.MinValue.AddDays(1);

            // Both sides are attributes, so both values must pass the minDate check before they
            // are compared.
            if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // "day" compares calendar dates only, "hour" compares full timestamps, and any
                // other unit falls through to minutes. For example, with days and threshold 3, a
                // left date on the 10th and a right date on the 8th give 10 <= 8 + 3 = 11, so the
                // relation passes; a left date on the 12th fails.
                query = query.Where(x =>
                    x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value > minDate &&
                    x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value > minDate &&
                    (
                        _params.RightArgument.TimeUnit == "day" ? x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value.Date <= x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value.Date.AddDays((double)_params.RightArgument.ThresholdValue!) :
                        _params.RightArgument.TimeUnit == "hour" ? x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value <= x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value.AddHours((double)_params.RightArgument.ThresholdValue!) :
                        x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value <= x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value.AddMinutes((double)_params.RightArgument.ThresholdValue!)
                    )
                );
            }
            else if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeDateTimeNow)
            {

                // "Left minus now <= threshold" becomes "left <= now shifted by threshold". The
                // bound is computed once outside the expression, so the query sees it as a fixed
                // value; for days only the date part of the left attribute is compared.
                var nowPlusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue);
                query = query.Where(x =>
                   x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value > minDate &&
                   (
                        _params.RightArgument.TimeUnit == "day" ? x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value.Date :
                        x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value
                   ) <= nowPlusTimeShift
               );
            }
            else if (_params.LeftArgument.LeftSubstractionAttributeDateTimeNow && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // "Now minus right <= threshold" becomes "right >= now shifted back by threshold",
                // so the threshold is negated before the call; a threshold of 2 is passed as -2.
                var nowMinusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, -_params.RightArgument.ThresholdValue);
                query = query.Where(x =>
                   x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value > minDate &&
                   (
                        _params.RightArgument.TimeUnit == "day" ? x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value.Date :
                        x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value
                   ) >= nowMinusTimeShift
               );
            }

            // Any other combination of left-argument settings, such as both sides unset, returns
            // the query without an added filter.
            return query;
        }
    }
}
