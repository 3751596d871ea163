/*
 * Compares a numeric custom attribute of an issue's reporter organization against a fixed
 * threshold, using one of five comparison operators. The value comes from the issue object in
 * memory when the Id equals Guid.Empty. Otherwise it is read from the repositories through the
 * reporter organization id, and a missing value makes the check false.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Organizations;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueReporterOrganizationNumericCondition : IssueCondition, ISubjectCondition
    {

        /// <summary>
        /// Right-hand operand of every comparison, supplied by NumericConditionParams.
        /// </summary>
        public double thresholdValue { get; private set; }
        private Guid? leftOperandAttributeId;
        private readonly DAOContext context;

        public IssueReporterOrganizationNumericCondition(Issue issue, NumericConditionParams _params, DAOContext context) 
            : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.thresholdValue = _params.ThresholdValue;
            this.leftOperandAttributeId = _params.LeftOperandAttriuteId;
            this.context = context;
        }

        /// <summary>
        /// Blocks the calling thread until the asynchronous check finishes.
        /// </summary>
        public bool CheckCondition() => CheckConditionAsync().GetAwaiter().GetResult();

        public async Task<bool> CheckConditionAsync()
        {
            if (!leftOperandAttributeId.HasValue) return false;

            double? customValue = null;
            if (issue.Id == Guid.Empty)
            {
                // Takes the first attribute value with the matching id; if that entry has no
                // NumericValue, the result stays null.
                customValue = issue.ReporterOrganization?.AttributeValues?
                    .FirstOrDefault(a => a.AttributeId == leftOperandAttributeId)?.NumericValue;
            }
            else
            {
                var reporterOrgId = await context.IssueRepository.GetIssueReporterOrganizationId(issue.Id);
                if (reporterOrgId.HasValue)
                    customValue = await context.OrganizationsRepository
                        .GetOrganizationCustomNumericAttributeValue(reporterOrgId.Value, leftOperandAttributeId.Value);
            }

            // A null value returns false for every operator, so an organization without the
            // attribute never satisfies the condition.
            if (customValue.HasValue)
            {
                // Example: threshold 10 and value 10 give true for >=, <= and =, and false for >
                // and <; unrecognized operators fall through to false.
                if (_operator == ">")
                    return customValue > thresholdValue;
                if (_operator == "<")
                    return customValue < thresholdValue;
                if (_operator == ">=")
                    return customValue >= thresholdValue;
                if (_operator == "<=")
                    return customValue <= thresholdValue;
                // Exact double equality, so values that differ only by rounding do not match.
                if (_operator == "=")
                    return customValue == thresholdValue;
            }

            return false;
        }

        public override IQueryable<Pelbefen.DataAccess.Entities.Models.IssueEF> GetDataQueryOnTrue(IQueryable<Pelbefen.DataAccess.Entities.Models.IssueEF> q)
        {
            throw new NotImplementedException();
        }

        public override IQueryable<Pelbefen.DataAccess.Entities.Models.IssueEF> GetDataQueryOnFalse(IQueryable<Pelbefen.DataAccess.Entities.Models.IssueEF> q)
        {
            throw new NotImplementedException();
        }

    }
}
