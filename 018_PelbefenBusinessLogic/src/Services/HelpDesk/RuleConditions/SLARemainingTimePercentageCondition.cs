/*
 * Decides whether an issue's running response or resolution SLA has more or less than a threshold
 * percentage of its time left, either for one loaded issue or as a filter over an issue query. The
 * left operand string picks the SLA kind and the operator string picks the direction.
 * CheckConditionAsync reads elapsed and total seconds through the issue repository, while the two
 * query methods express the same test as elapsed-to-duration ratios.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Pelbefen.Shared.DataFilters;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class SLARemainingTimePercentageCondition : IssueCondition, ISubjectCondition
    {
        /// <summary>
        /// Percentage of remaining SLA time to compare against; CheckConditionAsync uses it as is,
        /// but the query methods clamp it to 0..100.
        /// </summary>
        public int thresholdValue { get; private set; }
        public SLADefinitionAction SLAType
        {

            // Any left operand containing "Response" maps to Response; every other value maps to
            // Resolve.
            get => leftOperandValue.Contains("Response") ? SLADefinitionAction.Response : SLADefinitionAction.Resolve;
        }
        /// <summary>
        /// Only "&gt;" becomes AboveValue; any other operator string becomes LessThanValue, and
        /// that is what the query methods and GetIssueSLAFilter use.
        /// </summary>
        protected IssueSlaFilterSign Operator { get => _operator.ToUpper() == ">" ? IssueSlaFilterSign.AboveValue : IssueSlaFilterSign.LessThanValue; }

        public SLARemainingTimePercentageCondition(Issue issue, SLARemainingTimePercentageConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            thresholdValue = _params.ThresholdValue;
            this.context = context;
        }
        DAOContext context;

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            var issueHasSla = await context.IssueRepository.AnySLA(issue.Id);
            // Issues without any SLA fail before the left operand is inspected.
            if (!issueHasSla) return false;

            IssueSLA? sla = null;
            if (leftOperandValue.Contains("IssueSLA.Response.RemainingTime.Percents"))
            {
                sla = await context.IssueRepository.GetIssueSLAResponseElapsedTimeAndDuration(issue.Id);
            }
            else if (leftOperandValue.Contains("IssueSLA.Resolution.RemainingTime.Percents"))
            {
                sla = await context.IssueRepository.GetIssueSLAResolutionElapsedTimeAndDuration(issue.Id);
            }
            // Reached when the left operand names neither SLA kind or the repository returns no
            // SLA of that kind.
            if (sla == null) return false;

            // The int cast truncates toward zero: with duration 3600 and elapsed 1000, 2600/3600 =
            // 0.722 gives 72. Elapsed time beyond the duration gives a negative value.
            var slaRemainingPercentage = (int)(((sla.DurationInSeconds - sla.ElapsedTimeInSeconds) * 1.0) / sla.DurationInSeconds * 100);
            if (_operator.ToUpper() == ">")
            {
                return (slaRemainingPercentage > thresholdValue);
            }
            return _operator.ToUpper() == "<" ? (slaRemainingPercentage < thresholdValue) : false;
        }
        /// <summary>
        /// Packages the threshold and the sign from Operator as a percent-unit filter, with no
        /// clamping.
        /// </summary>
        public IssueSlaFilter GetIssueSLAFilter()
        {
            return new IssueSlaFilter
            {
                Value = (double)thresholdValue,
                Sign = Operator,
                Unit = IssueSlaFilterUnit.Percent
            };
        }

        /// <summary>
        /// A remaining percentage below threshold T is rewritten as elapsed/duration above
        /// completion = (100 - T) / 100. With T = 25, completion is 0.75, and "&lt;" keeps issues
        /// with a running SLA more than 75% elapsed.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            if (leftOperandValue.Contains("IssueSLA.Response.RemainingTime.Percents"))
            {
                // Clamping keeps completion within 0..1: a threshold of 150 becomes 100 and gives
                // completion 0.
                var completion = (100 - Math.Clamp(thresholdValue, 0, 100)) * 0.01;
                if (this.Operator == IssueSlaFilterSign.LessThanValue)
                {
                    // Only SLAs with no StopDate count, and the Any lets an issue pass when at
                    // least one such SLA qualifies.
                    q = q.Where(c => c.IssueSLA.Any(x => (int)x.SLADefinition.SLAAction == (int)SLADefinitionAction.Response && x.StopDate == null && x.ElapsedTimeInSeconds * 1.0 / (x.DurationInSeconds * 1.0) > completion));
                }
                else // Above value
                {
                    q = q.Where(c => c.IssueSLA.Any(x => (int)x.SLADefinition.SLAAction == (int)SLADefinitionAction.Response && x.StopDate == null && x.ElapsedTimeInSeconds * 1.0 / (x.DurationInSeconds * 1.0) < completion));
                }
            }
            else if (leftOperandValue.Contains("IssueSLA.Resolution.RemainingTime.Percents"))
            {
                var completion = (100 - Math.Clamp(thresholdValue, 0, 100)) * 0.01;
                if (this.Operator == IssueSlaFilterSign.LessThanValue)
                {
                    q = q.Where(c => c.IssueSLA.Any(x => (int)x.SLADefinition.SLAAction == (int)SLADefinitionAction.Resolve && x.StopDate == null && x.ElapsedTimeInSeconds * 1.0 / (x.DurationInSeconds * 1.0) > completion));
                }
                else // Above value
                {
                    q = q.Where(c => c.IssueSLA.Any(x => (int)x.SLADefinition.SLAAction == (int)SLADefinitionAction.Resolve && x.StopDate == null && x.ElapsedTimeInSeconds * 1.0 / (x.DurationInSeconds * 1.0) < completion));
                }
            }
            // A left operand naming neither kind returns the query unfiltered.
            return q;
        }

        /// <summary>
        /// Uses the inclusive opposite of each comparison in GetDataQueryOnTrue, so a ratio exactly
        /// at completion lands here. Issues with no running SLA of the named kind match neither
        /// method.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            if (leftOperandValue.Contains("IssueSLA.Response.RemainingTime.Percents"))
            {
                var completion = (100 - Math.Clamp(thresholdValue, 0, 100)) * 0.01;
                if (this.Operator == IssueSlaFilterSign.LessThanValue)
                {
                    q = q.Where(c => c.IssueSLA.Any(x => (int)x.SLADefinition.SLAAction == (int)SLADefinitionAction.Response && x.StopDate == null && x.ElapsedTimeInSeconds * 1.0 / (x.DurationInSeconds * 1.0) <= completion));
                }
                else // Above value
                {
                    q = q.Where(c => c.IssueSLA.Any(x => (int)x.SLADefinition.SLAAction == (int)SLADefinitionAction.Response && x.StopDate == null && x.ElapsedTimeInSeconds * 1.0 / (x.DurationInSeconds * 1.0) >= completion));
                }
            }
            else if (leftOperandValue.Contains("IssueSLA.Resolution.RemainingTime.Percents"))
            {
                var completion = (100 - Math.Clamp(thresholdValue, 0, 100)) * 0.01;
                if (this.Operator == IssueSlaFilterSign.LessThanValue)
                {
                    q = q.Where(c => c.IssueSLA.Any(x => (int)x.SLADefinition.SLAAction == (int)SLADefinitionAction.Resolve && x.StopDate == null && x.ElapsedTimeInSeconds * 1.0 / (x.DurationInSeconds * 1.0) <= completion));
                }
                else // Above value
                {
                    q = q.Where(c => c.IssueSLA.Any(x => (int)x.SLADefinition.SLAAction == (int)SLADefinitionAction.Resolve && x.StopDate == null && x.ElapsedTimeInSeconds * 1.0 / (x.DurationInSeconds * 1.0) >= completion));
                }
            }
            return q;
        }
    }
}
