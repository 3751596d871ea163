/*
 * Narrows a query of configuration item relations to those where the difference between two date
 * attributes, or between one date attribute and the current UTC time, is not equal to a threshold
 * in days, hours or minutes. The method picks one of three filters depending on which sides of the
 * subtraction are set. It appends a Where clause to the query it receives and returns it for the
 * caller to compose further, so nothing runs until the query is enumerated.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Entities.Models;
using System;
using System.Linq;
using System.Linq.Dynamic.Core;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public partial class CIRelationDateDifferenceCondition : CIRelationCondition, ISubjectCondition
    {

        /// <summary>
        /// Tests "left minus right != threshold" by rewriting it as "left != right + threshold", so
        /// the shift is applied to one side and no subtraction is needed inside the expression.
        /// </summary>
        private IQueryable<ConfigurationItemRelationEF> GetDateDifferenceNotEqualConditionQuery(IQueryable<ConfigurationItemRelationEF> query, DateDifferenceConditionParams _params, Pelbefen.Domain.Entities.CMDB.Attributes.AttributeDefinition leftAttribute, Pelbefen.Domain.Entities.CMDB.Attributes.AttributeDefinition rightAttribute)
        {
            // Values at or before this point count as unset, and each branch filters them out
            // before comparing.
            var minDate = DateTime.MinValue.AddDays(1);

            if(_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // Both operands are attributes here. For "day" only calendar dates are compared,
                // so with a threshold of 3 and right on day D, a relation is dropped only when
                // left falls on D+3. For "hour" and "minute" whole timestamps are compared, so
                // with right at 10:00 and a threshold of 2 hours, only a left of exactly 12:00 is
                // dropped.
                query = query.Where(x =>
                        x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value > minDate &&
                        x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value > minDate &&
                        (_params.RightArgument.TimeUnit == "day" && x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value.Date != x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value.Date.AddDays((double)_params.RightArgument.ThresholdValue) ||
                         _params.RightArgument.TimeUnit == "hour" && x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value != x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value.AddHours((double)_params.RightArgument.ThresholdValue) ||
                         _params.RightArgument.TimeUnit == "minute" && x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value != x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value.AddMinutes((double)_params.RightArgument.ThresholdValue))
                    );
            }
            else if(_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeDateTimeNow)
            {
                // "Left minus now != threshold" becomes "left != now + threshold", so the shift is
                // computed once from the current UTC time, outside the expression.
                var nowPlusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue);

                query = query.Where(x => x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value > minDate &&
                        (_params.RightArgument.TimeUnit == "day" && x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value.Date != nowPlusTimeShift ||
                         _params.RightArgument.TimeUnit == "hour" && x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value != nowPlusTimeShift ||
                         _params.RightArgument.TimeUnit == "minute" && x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value != nowPlusTimeShift)
                    );
            }

            else if(_params.LeftArgument.LeftSubstractionAttributeDateTimeNow && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // "Now minus right != threshold" becomes "right != now - threshold", which is why
                // the threshold is negated here.
                var nowMinusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, -_params.RightArgument.ThresholdValue);

                // A time unit other than the three listed makes the parenthesised test false, so
                // in that case every relation is excluded, just as in the other two branches.
                query = query.Where(x => x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value > minDate &&
                        (_params.RightArgument.TimeUnit == "day" && x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value.Date != nowMinusTimeShift ||
                         _params.RightArgument.TimeUnit == "hour" && x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value != nowMinusTimeShift ||
                         _params.RightArgument.TimeUnit == "minute" && x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value != nowMinusTimeShift)
                    );
            }



            // When no branch matches, for instance when neither side names an attribute, the query
            // is returned unfiltered.
            return query;
        }
    }
}
