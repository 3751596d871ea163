/*
 * Decides whether a help-desk issue's service companies match a configured list of organization
 * ids, both for a single issue in memory and as a filter over the issue table. For an unsaved
 * issue the ids come from the issue object itself, and for a saved one they are read back through
 * the issue repository. The operator and the left-operand text pick the branch in every evaluation
 * path, and the not-assigned flag takes precedence over both.
 */
using System.Linq.Expressions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueServiceCompanyCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;

        /// <summary>
        /// Ids compared against the issue's service company ids; taken as-is from the params with
        /// no null check here.
        /// </summary>
        public List<Guid> organizationIds { get; set; }
        /// <summary>
        /// When set, the operator and the id list are ignored and the condition means the issue has
        /// no service company.
        /// </summary>
        private bool isNotAssigned { get; set; }

        public IssueServiceCompanyCondition(Issue issue, IssueServiceCompanyConditionParams _params, DAOContext context)
            : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            organizationIds = _params.OrganizationIds;
            isNotAssigned = _params.IsNotAssigned;
            this.context = context;
        }

        public bool CheckCondition()
        {
            // Blocks on the async check so synchronous callers get the same result.
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Checks if the condition is true
        /// </summary>
        /// <returns>bool value which indicates if the condition is true</returns>
        public async Task<bool> CheckConditionAsync()
        {
            List<Guid>? issueServiceCompanyIds = null;
            //Always need calling the service in case of issue editting because the service company from the result of this service has not updated yet (updated at checking condition later)
            if (issue.Id == default)
            {
                // A default Id means the issue is not saved yet, so its own collection is the only
                // source; a null collection leaves the list null.
                issueServiceCompanyIds = issue.ServiceCompanies?.Select(x => x.Id).ToList();
            }
            else //Issue has existed
            {
                issueServiceCompanyIds = await context.IssueRepository.GetServiceCompanyIds(issue.Id);
            }

            if (isNotAssigned)
            {
                // A null list and an empty list both count as not assigned.
                return issueServiceCompanyIds == null || issueServiceCompanyIds.Count == 0;
            }
            // With no service company neither IN nor NOT IN can hold, so NOT IN is false here too.
            if (issueServiceCompanyIds == null || issueServiceCompanyIds.Count == 0)
                return false;

            // The left operand is matched by substring, and any text matching neither form falls
            // through to false.
            if (leftOperandValue.Contains("IssueServiceCompanies.Any.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    // True when the lists share at least one id; for example, issue ids [A, B]
                    // against list [B, C] gives true.
                    return organizationIds.Any(x => issueServiceCompanyIds.Contains(x));
                }
                else if (_operator.ToUpper() == "NOT IN")
                {
                    return !organizationIds.Any(x => issueServiceCompanyIds.Contains(x));
                }
            }
            else if (leftOperandValue.Contains("IssueServiceCompanies.LastAssigned.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    // Only the final element in the returned order is compared; for example, issue
                    // ids [A, B] against list [A] gives false for IN.
                    return organizationIds.Contains(issueServiceCompanyIds.Last());
                }
                else if (_operator.ToUpper() == "NOT IN")
                {
                    return !organizationIds.Contains(issueServiceCompanyIds.Last());
                }
            }

            // Reached for any other operator; ToUpper makes the operator match case-insensitive.
            return false;
        }


        /// <summary>
        /// Only the not-assigned and Any.Id forms narrow q, and the LastAssigned form or an unknown
        /// operator returns q unchanged.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            var _serviceCompanyContextCode = OrganizationRelationContextCode.ServiceCompany;
            if (isNotAssigned)
            {
                var subcontractorCode = OrganizationTypeCode.Subcontractor;
                // Drops any issue with a relation to an organization of subcontractor type,
                // whatever that relation's context code.
                q = q.Where(x => !x.IssueRelationIssue.Any(x => x.OrganizationId != null && x.Organization.OrganizationType.SystemCode == subcontractorCode));
            }
            else if (leftOperandValue.Contains("IssueServiceCompanies.Any.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    // A relation counts only when it has an organization, the service company
                    // context, and an id in the list.
                    q = q.Where(c => c.IssueRelationIssue.Any(r => r.OrganizationId != null && r.IssueRelationContext.SystemCode == _serviceCompanyContextCode && organizationIds.Contains(r.OrganizationId.Value)));
                }
                else if (_operator.ToUpper() == "NOT IN")
                {
                    // Keeps tickets with at least one service company and none from the list,
                    // matching the in-memory check.
                    q = q.Where(c => c.IssueRelationIssue.Any(r => r.OrganizationId != null && r.IssueRelationContext.SystemCode == _serviceCompanyContextCode) && !c.IssueRelationIssue.Any(r => r.OrganizationId != null && r.IssueRelationContext.SystemCode == _serviceCompanyContextCode && organizationIds.Contains(r.OrganizationId.Value)));
                }
            }

            return q;
        }

        /// <summary>
        /// Builds the database form of a false result, using the inverse of each filter in
        /// GetDataQueryOnTrue.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            var _serviceCompanyContextCode = OrganizationRelationContextCode.ServiceCompany;
            if (isNotAssigned)
            {
                var subcontractorCode = OrganizationTypeCode.Subcontractor;
                // Inverse of the not-assigned filter: keeps issues with at least one
                // subcontractor-type relation.
                q = q.Where(x => x.IssueRelationIssue.Any(x => x.OrganizationId != null && x.Organization.OrganizationType.SystemCode == subcontractorCode));
            }
            else if (leftOperandValue.Contains("IssueServiceCompanies.Any.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    // Keeps issues that have a service company but none from the list.
                    q = q.Where(c => c.IssueRelationIssue.Any(r => r.OrganizationId != null && r.IssueRelationContext.SystemCode == _serviceCompanyContextCode) && !c.IssueRelationIssue.Any(r => r.OrganizationId != null && r.IssueRelationContext.SystemCode == _serviceCompanyContextCode && organizationIds.Contains(r.OrganizationId.Value)));
                }
                else if (_operator.ToUpper() == "NOT IN")
                {
                    // Keeps issues with at least one service company from the list.
                    q = q.Where(c => c.IssueRelationIssue.Any(r => r.OrganizationId != null && r.IssueRelationContext.SystemCode == _serviceCompanyContextCode && organizationIds.Contains(r.OrganizationId.Value)));
                }
            }

            return q;
        }
    }
}
