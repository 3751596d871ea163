/*
 * Narrows a query of configuration item relations to those where the difference between two date
 * attributes, or between one attribute and the current UTC time, is less than a threshold in days,
 * hours or minutes. The single method picks one of three shapes from which operands are set and
 * builds a single Where expression for that shape. The expression is left for the query provider
 * to translate, so it only combines values and calls inside the lambda.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using System;
using System.Linq;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.Utilities;
using System.Linq.Expressions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public partial class CIRelationDateDifferenceCondition
    {
        /// <summary>
        /// Returns the query unchanged when no branch matches, for example when both operands are
        /// "now" or the left operand is missing.
        /// </summary>
        private IQueryable<ConfigurationItemRelationEF> GetDateDifferenceLessConditionQuery(IQueryable<ConfigurationItemRelationEF> query,
            DateDifferenceConditionParams _params, AttributeDefinition leftAttribute, AttributeDefinition rightAttribute)
        {
            // Only values later than this date pass, so a relation whose date equals
            // DateTime.MinValue or falls within the following day is excluded.
            var minDate = DateTime.MinValue.AddDays(1);
            // Both operands are attributes, so left minus right below the threshold is tested as
            // left below right plus the threshold.
            if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // For "day" both dates drop their time first: left 2nd 23:00, right 1st 01:00,
                // threshold 1 gives 2nd < 2nd, so no match. Any unit other than "day" or "hour" is
                // treated as minutes.
                query = query.Where(x => x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value > minDate 
                && x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value > minDate 
                && (_params.RightArgument.TimeUnit == "day"
                    ? x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value.Date
                        < x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value.Date.AddDays(_params.RightArgument.ThresholdValue)
                    : _params.RightArgument.TimeUnit == "hour"
                    ? x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value
                        < x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value.AddHours(_params.RightArgument.ThresholdValue)
                    : x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value
                        < x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value.AddMinutes(_params.RightArgument.ThresholdValue)
                ));
            }
            else if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeDateTimeNow)
            {
                // The boundary is computed once in memory before the query runs, so every row is
                // compared with the same instant.
                var nowPlusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue);

                // For "day" only the attribute's date part is compared with the boundary.
                query = query.Where(x => x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value > minDate
                && (_params.RightArgument.TimeUnit == "day"
                    ? x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value.Date
                        < nowPlusTimeShift
                    : x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue.Value
                        < nowPlusTimeShift
                ));
            }
            else if (_params.LeftArgument.LeftSubstractionAttributeDateTimeNow)
            {
                // With "now" on the left and no right attribute, nothing is filtered.
                if (_params.LeftArgument.RightSubstractionAttributeId != null)
                {
                    // Now minus right below the threshold becomes right after now minus the
                    // threshold, hence the negated value.
                    var nowMinusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, -_params.RightArgument.ThresholdValue);

                    query = query.Where(x => x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value > minDate && 
                    (_params.RightArgument.TimeUnit == "day"
                        ? x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value.Date
                            > nowMinusTimeShift
                        : x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue.Value
                            > nowMinusTimeShift
                    ));
                }
            }
            // Each branch has added at most one Where, so the filters stay composable with any
            // earlier ones.
            return query;
        }
    }
}
