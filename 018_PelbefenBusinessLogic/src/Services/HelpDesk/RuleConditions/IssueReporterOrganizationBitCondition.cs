/*
 * Compares a yes/no custom attribute of the issue's reporter organization with a configured
 * boolean. For an issue whose Id is the default Guid, it reads the attribute from the organization
 * object attached to the issue. Otherwise it loads the organization id and then the attribute
 * value through the repositories. A missing attribute id, organization or value gives false
 * whatever the configured boolean.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Organizations;
using System.Linq;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueReporterOrganizationBitCondition : IssueCondition, ISubjectCondition
    {
        private Guid? leftOperandAttributeId;
        private readonly DAOContext context;
        public bool value { get; private set; }

        public IssueReporterOrganizationBitCondition(Issue issue, BooleanConditionParams _params, DAOContext context) :
            base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.value = _params.Value;
            this.leftOperandAttributeId = _params.LeftOperandAttriuteId;
            this.context = context;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// In case when ReporterOrganization is set to realy bind value attribute of CI you need to set BitValue on Issue entity before saving it in database.
        /// </summary>
        public async Task<bool> CheckConditionAsync()
        {
            // Without an attribute to read there is nothing to compare.
            if (!leftOperandAttributeId.HasValue)
            {
                return false;
            }
            
            if (issue.Id == default(Guid))
            {
                // Any null along this chain makes the left side null, and null == value is false
                // for both true and false. So an unset bit never matches; for example, value false
                // with no attribute entry gives false.
                return issue.ReporterOrganization?.AttributeValues?.FirstOrDefault(a => a.AttributeId == leftOperandAttributeId)?.BitValue == value;
            }
            else
            {
                Guid? reporterOrganizationId = await context.IssueRepository.GetIssueReporterOrganizationId(issue.Id);
                if (!reporterOrganizationId.HasValue)
                {
                    return false;
                }

                bool? reporterOrganizationBitValue =
                    await context.OrganizationsRepository.GetOrganizationCustomBitAttributeValue(reporterOrganizationId.Value, leftOperandAttributeId.Value);

                // A null from the repository compares false against value in the same way.
                return reporterOrganizationBitValue == value;
            }
        }
    }
}
