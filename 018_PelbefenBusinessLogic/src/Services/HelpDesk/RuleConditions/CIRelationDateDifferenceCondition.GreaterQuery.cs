/*
 * Narrows a query of configuration item relations to those where the difference between two date
 * values is greater than a threshold measured in days, hours or minutes. Each date is either a
 * relation attribute value, looked up by definition id, or the current UTC time. The three
 * supported pairings each add one Where filter to the query, which is still translated and run as
 * a single query.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using System.Linq.Expressions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public partial class CIRelationDateDifferenceCondition : CIRelationCondition, ISubjectCondition
    {

        private IQueryable<ConfigurationItemRelationEF> GetDateDifferenceGreaterConditionQuery(
         IQueryable<ConfigurationItemRelationEF> query,
         DateDifferenceConditionParams _params,
         AttributeDefinition leftAttribute,
         AttributeDefinition rightAttribute)
        {
            // Each date that is read must be later than one day after DateTime.MinValue, so a
            // minimum or default date does not count as a set value.
            DateTime minDate = DateTime.MinValue.AddDays(1);

            // Both sides are attributes: the left date must be later than the right date plus the
            // threshold. For "day" only the calendar dates are compared, and any other unit
            // besides "hour" is treated as minutes. Example: with a threshold of 3 days, a left
            // date on the 10th and a right date on the 5th pass because 10 is greater than 5 + 3 =
            // 8.
            if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                query = query.Where(x =>
                (x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId!.Value).DateTimeValue!.Value > minDate &&
                x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId!.Value).DateTimeValue!.Value > minDate) &&
                (_params.RightArgument.TimeUnit == "day"
                        ? x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId!.Value).DateTimeValue!.Value.Date
                            > x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId!.Value).DateTimeValue!.Value.Date.AddDays((double)_params.RightArgument.ThresholdValue)
                        : _params.RightArgument.TimeUnit == "hour"
                            ? x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId!.Value).DateTimeValue!.Value
                                > x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId!.Value).DateTimeValue!.Value.AddHours((double)_params.RightArgument.ThresholdValue)
                            : x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId!.Value).DateTimeValue!.Value
                                > x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId!.Value).DateTimeValue!.Value.AddMinutes((double)_params.RightArgument.ThresholdValue)));
            }
            else if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeDateTimeNow)
            {
                // Left attribute minus now is greater than the threshold exactly when the left
                // date is greater than now plus the threshold. That shifted time is computed once,
                // before the filter, so every row is compared against the same value.
                var nowPlusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue);

                query = query.Where(x =>
                (x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId!.Value).DateTimeValue!.Value > minDate) &&
                ((_params.RightArgument.TimeUnit == "day"
                        ? x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId!.Value).DateTimeValue!.Value.Date
                        : x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId!.Value).DateTimeValue!.Value)
                            > nowPlusTimeShift));
            }
            else if (_params.LeftArgument.LeftSubstractionAttributeDateTimeNow && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // Now minus the right attribute is greater than the threshold exactly when the
                // right date is less than now minus the threshold, which is why the threshold is
                // negated here.
                var nowMinusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, -_params.RightArgument.ThresholdValue);
                query = query.Where(x => (x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId!.Value).DateTimeValue!.Value > minDate) &&
                ((_params.RightArgument.TimeUnit == "day"
                ? x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId!.Value).DateTimeValue!.Value.Date
                : x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId!.Value).DateTimeValue!.Value) < nowMinusTimeShift));
            }

            // If neither both attribute ids nor a current-time flag with an attribute id are set,
            // no filter is added and the query comes back unchanged.
            return query;
        }
    }
}
