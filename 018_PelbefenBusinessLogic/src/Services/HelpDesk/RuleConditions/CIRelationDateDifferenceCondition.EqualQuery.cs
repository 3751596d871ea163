/*
 * Narrows a query of configuration-item relations to those whose date gap between two date
 * attributes, or between one attribute and the current UTC time, equals a threshold in days, hours
 * or minutes. Each attribute value is found on the relation by its definition id. The chosen case
 * depends on which operands the left argument fills in, and it adds one Where clause to the query
 * it is given.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public partial class CIRelationDateDifferenceCondition : CIRelationCondition, ISubjectCondition
    {
        private IQueryable<ConfigurationItemRelationEF> GetDateDifferenceEqualConditionQuery(IQueryable<ConfigurationItemRelationEF> query, DateDifferenceConditionParams _params, AttributeDefinition leftAttribute, AttributeDefinition rightAttribute)
        {
            // The strict greater-than checks against this value drop rows whose attribute holds
            // DateTime.MinValue.
            var minDate = DateTime.MinValue.AddDays(1); // days added to avoid overflow
            // difference between attributes
            if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // Reads as left minus right equals threshold, rewritten as left equals right plus
                // threshold. For "day" both sides are cut to their dates, so left at 18:00 on day
                // D and right at 09:00 on day D-3 match a threshold of 3. "hour" compares full
                // timestamps, so the minutes and seconds must line up exactly too. Any unit other
                // than "day" or "hour" is treated as minutes.
                query = query.Where(x => x.AttributeValues.FirstOrDefault((y) => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value)!.DateTimeValue!.Value > minDate
                    && x.AttributeValues.FirstOrDefault((y) => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value)!.DateTimeValue!.Value > minDate
                    && (_params.RightArgument.TimeUnit == "day"
                        ? x.AttributeValues.FirstOrDefault((x) => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value)!.DateTimeValue!.Value.Date == x.AttributeValues.FirstOrDefault((x) => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value)!.DateTimeValue!.Value.Date.AddDays((double)_params.RightArgument.ThresholdValue)
                        : _params.RightArgument.TimeUnit == "hour"
                            ? x.AttributeValues.FirstOrDefault((x) => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value)!.DateTimeValue!.Value == x.AttributeValues.FirstOrDefault((x) => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value)!.DateTimeValue!.Value.AddHours((double)_params.RightArgument.ThresholdValue)
                            : x.AttributeValues.FirstOrDefault((x) => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value)!.DateTimeValue!.Value == x.AttributeValues.FirstOrDefault((x) => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value)!.DateTimeValue!.Value.AddMinutes((double)_params.RightArgument.ThresholdValue)));
            }

            else
            {
                // Applies when the right operand is the current time.
                if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeDateTimeNow)
                {    // left attribute - now
                    // The current time is read once, when the query is built, not for each row.
                    // The filter needs left minus now to equal the threshold, so left is compared
                    // with now plus the threshold.
                    var nowPlusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue);
                    query = query.Where(x => x.AttributeValues.FirstOrDefault((y) => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value)!.DateTimeValue!.Value > minDate
                                        && ((_params.RightArgument.TimeUnit == "day" ? x.AttributeValues.FirstOrDefault((x) => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value)!.DateTimeValue!.Value.Date : x.AttributeValues.FirstOrDefault((x) => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value)!.DateTimeValue!.Value) == nowPlusTimeShift));
                }
                else if (_params.LeftArgument.LeftSubstractionAttributeDateTimeNow && _params.LeftArgument.RightSubstractionAttributeId != null)
                {    // right attribute - now
                    // Here now minus right must equal the threshold, so right is compared with now
                    // minus the threshold, which is why the threshold is negated.
                    var nowMinusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, -_params.RightArgument.ThresholdValue);
                    // For "day" only the attribute's date part is compared. Other units compare
                    // the full value, so a row matches only if it equals the shifted time exactly.
                    query = query.Where(x => x.AttributeValues.FirstOrDefault((y) => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value)!.DateTimeValue!.Value > minDate
                                        && ((_params.RightArgument.TimeUnit == "day" ? x.AttributeValues.FirstOrDefault((x) => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value)!.DateTimeValue!.Value.Date : x.AttributeValues.FirstOrDefault((x) => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value)!.DateTimeValue!.Value) == nowMinusTimeShift));
                }
            }
            // If the arguments fit none of the three cases, such as both operands set to now, the
            // query comes back unfiltered.
            return query;
        }
    }
}
