/*
 * Narrows a query of configuration item relations to those where the difference between two dates
 * reaches at least a threshold, measured in days, hours or minutes. Each date comes either from a
 * datetime attribute value looked up by definition id or from the current UTC time. The filter is
 * composed onto the incoming IQueryable and returned.
 */
using System.Data;

using AutoMapper;
using AutoMapper.Execution;

using MediatR;

using Microsoft.AspNetCore.Http.Features;
using Newtonsoft.Json;

using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.CMDB.Attributes;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    /// <summary>
    /// Uslov nad razlikom dva datuma. Leva strana uslova je:
    /// - ili dva atributa datetime tipa,
    /// - ili jedan atribut i vrednost NOW
    /// Razlika mora dostici vrednost u zadatim timeunits:
    /// - day
    /// - hour
    /// - minute
    /// Threshold predstavlja vrednost koju razlika mora dostici (razlika mora biti veca ili jednaka threshold value).
    /// </summary>
    public partial class CIRelationDateDifferenceCondition : CIRelationCondition, ISubjectCondition
    {
        /// <summary>
        /// The branch is picked from which ids and NOW flags are set in the left argument, checked
        /// in the order shown. Two attribute ids take precedence over either NOW combination.
        /// </summary>
        private IQueryable<ConfigurationItemRelationEF> GetDateDifferenceGreaterOrEqualConditionQuery(IQueryable<ConfigurationItemRelationEF> query, DateDifferenceConditionParams _params, AttributeDefinition leftAttribute, AttributeDefinition rightAttribute)
        {
            // Each date taken from an attribute must be strictly later than this, so a value equal
            // to DateTime.MinValue, or within its first day, never matches.
            var minDate = DateTime.MinValue.AddDays(1);

            // nijedna vrednost je NOW
            // oba atributa su datetime kategorije
            if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // Left minus right is at least the threshold exactly when left is at least right
                // plus the threshold. For "day", only date parts are compared: right at 08:00 on
                // day 1 and left at 07:00 on day 4 with threshold 3 passes, because day 4 is at
                // least day 1 plus 3, although under 72 hours have elapsed. Any unit other than
                // "day" or "hour" is treated as minutes.
                query = query.Where(x =>
                x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue!.Value > minDate &&
                x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue!.Value > minDate &&
                (_params.RightArgument.TimeUnit == "day" ?

                    x.AttributeValues.FirstOrDefault(x=>x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue!.Value.Date >= x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue!.Value.Date.AddDays((double)_params.RightArgument.ThresholdValue) :

                    _params.RightArgument.TimeUnit == "hour" ?

                    x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue!.Value >= x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue!.Value.AddHours((double)_params.RightArgument.ThresholdValue) :

                    x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue!.Value >= x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue!.Value.AddMinutes((double)_params.RightArgument.ThresholdValue)));
            }
            // Prva je promenljiva, druga je NOW
            // Prva vrsi oduzimanje, druga je Datetime
            else if (_params.LeftArgument.LeftSubstractionAttributeId != null && _params.LeftArgument.RightSubstractionAttributeDateTimeNow == true)
            {
                // Attribute minus NOW is at least the threshold when the attribute is at least NOW
                // plus the threshold. The shifted time is computed once, so the query compares
                // against a fixed value.
                var nowPlusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue);

                // For "day", the attribute's date part is compared. For other units, the full
                // timestamp is compared.
                query = query.Where(x =>
                x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue!.Value > minDate &&
                (_params.RightArgument.TimeUnit == "day" ?
                    x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue!.Value.Date :
                    x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue!.Value) >= nowPlusTimeShift
                );
            }
            // Prva je NOW, druga je varijabla
            // Prva vrsi oduzimanje, druga je Datetime
            else if (_params.LeftArgument.LeftSubstractionAttributeDateTimeNow == true && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // NOW minus attribute is at least the threshold when the attribute is at most NOW
                // minus the threshold, so the negated threshold is passed.
                var nowMinusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, -_params.RightArgument.ThresholdValue);

                // This mirrors the previous branch with "<=": for "day", the attribute's date part
                // is compared against the shifted time.
                query = query.Where(x =>
                x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue!.Value > minDate &&
                (_params.RightArgument.TimeUnit == "day" ?
                    x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue!.Value.Date :
                    x.AttributeValues.FirstOrDefault(x => x.DefinitionId == _params.LeftArgument.RightSubstractionAttributeId.Value).DateTimeValue!.Value) <= nowMinusTimeShift
                );
            }

            // If no branch matched, the query is returned without a date filter.
            return query;
        }
    }
}
