/*
 * Abstract base for rule conditions on organizations. Its constructor accepts only an Organization
 * and exposes it again through a typed view; no query filters are declared here.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common
{
    public abstract class OrganizationCondition : SubjectCondition
    {
        /// <summary>
        /// Null unless the subject is an Organization.
        /// </summary>
        protected Organization? organization => subject as Organization;

        public OrganizationCondition(
            Organization organization,
            string _operator,
            string leftOperandValue) : base(organization, _operator, leftOperandValue)
        {
        }
    }
}
