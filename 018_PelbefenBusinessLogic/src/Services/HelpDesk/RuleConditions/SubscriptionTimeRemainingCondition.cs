/*
 * Tests how much subscription time is left for the organization that reported an issue, either as
 * an absolute number of minutes or hours or as a percentage of the subscription limit. The params
 * class reads the threshold and unit from the JSON right operand. The condition loads the
 * reporter's organization and its subscription billing record, converts both sides to seconds and
 * compares them with the operator. It can be evaluated only per issue, not as a query.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared.Organization;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class SubscriptionTimeRemainingConditionParams : ConditionParams
    {
        public int ThresholdValue { get; set; }
        public string TimeUnit { get; set; }

        public SubscriptionTimeRemainingConditionParams() { }
        public SubscriptionTimeRemainingConditionParams(ConditionParams c) : base(c)
        {
            // Deserializes the right operand JSON into this same type and copies only
            // ThresholdValue and TimeUnit; the remaining fields are left to base(c).
            var settings = JsonConvert.DeserializeObject<SubscriptionTimeRemainingConditionParams>(c.RightOperandValue);
            this.ThresholdValue = settings.ThresholdValue;
            this.TimeUnit = settings.TimeUnit;
        }
    }
    public class SubscriptionTimeRemainingCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext _context;
        public SubscriptionTimeRemainingConditionParams _params { get; private set; }
        public SubscriptionTimeRemainingCondition(
           Issue issue,
           SubscriptionTimeRemainingConditionParams _params,
           DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this._context = context;
            this._params = _params;
        }



        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }
        public async Task<bool> CheckConditionAsync()
        {
            var reporterOrgId = await this._context.IssueRepository.GetIssueReporterOrganizationId(this.issue.Id);
            // An issue whose reporter has no organization fails the condition.
            if (reporterOrgId == null) return false;
            var orgBillingService = new OrganizationBillingService(this._context);
            var _orgBilling = await orgBillingService.GetFirstOrganizationBillingByKind(reporterOrgId.Value, OrganizationContractBillingKind.Subscription);

            // Minute counts times 60 give seconds, the unit both time thresholds are converted to
            // below.
            var remaining = _orgBilling.SubscriptionHoursRemainingInLimitInMinutes * 60;
            var limit = _orgBilling.SubscriptionHoursLimitInMinutes * 60;

            // Unit names and operators are matched exactly, case included; an unknown unit falls
            // through to false.
            if (_params.TimeUnit == "TIMEMINUTES" || _params.TimeUnit == "TIMEHOURS")
            {
                int thresholdSeconds = 0;
                if (_params.TimeUnit == "TIMEMINUTES")
                {
                    thresholdSeconds = _params.ThresholdValue * 60;
                }
                else if (_params.TimeUnit == "TIMEHOURS")
                {
                    // For example, a threshold of 2 hours is 7200 seconds; with 90 minutes (5400
                    // seconds) remaining, "<" is true.
                    thresholdSeconds = (_params.ThresholdValue * 60 * 60);
                }
                return _params.Operator switch
                {
                    ">" => remaining > thresholdSeconds,
                    "<" => remaining < thresholdSeconds,
                    _ => false
                };
            }
            else if (_params.TimeUnit == "PERCENTAGE")
            {
                if (limit <= 0) return false; // Prevent division by zero
                // Remaining divided by limit: 30 of 120 minutes gives 25.0, which is compared to
                // the threshold without rounding.
                var percentage = ((double)remaining / (double)limit) * 100.0;
                return _params.Operator switch
                {
                    ">" => percentage > _params.ThresholdValue,
                    "<" => percentage < _params.ThresholdValue,
                    _ => false
                };

            }
            return false;
        }

        /// <summary>
        /// Both query methods throw for this condition, so it must be evaluated through
        /// CheckCondition for each issue.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            throw new NotSupportedException();
        }

        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            throw new NotSupportedException();
        }
    }
}
