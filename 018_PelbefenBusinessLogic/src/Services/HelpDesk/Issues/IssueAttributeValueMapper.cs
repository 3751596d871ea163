/*
 * Turns a stored issue attribute value, given as a GUID string, into display text. The id is
 * parsed first. For a known system attribute code, the matching repository on the shared context
 * supplies a name. If that gives nothing and the attribute is tied to a dictionary, the
 * dictionary's values are loaded and the one with the same id is picked.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Shared;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Issues
{
    public class IssueAttributeValueMapper
    {
        /// <summary>
        /// Every lookup, repository or dictionary, goes through this one context.
        /// </summary>
        private DAOContext context;

        public IssueAttributeValueMapper(DAOContext context)
        {
            this.context = context;
        }

        public async Task<string?> GetAttributeValueText(AttributeDefinition attribute, string valueId)
        {
            // A value that is not a GUID returns null at once, with no database call.
            if (!Guid.TryParse(valueId, out var parsedId))
                return null;

            // A missing code becomes the default SystemAttributeCode value rather than null, so
            // the switch always has a value to compare.
            var code = attribute.SystemAttributeCode.GetValueOrDefault();

            // Only the first arm whose guard matches is awaited, so at most one repository query
            // runs. Several codes share a lookup: reporter and service recipient both resolve
            // person names. Unlisted codes give null.
            var staticResult = code switch
            {
                _ when code == SystemAttributeCode.IssueCategory =>
                    await context.IssueCategoryRepository.GetCategoryName(parsedId),

                _ when code == SystemAttributeCode.IssueStatus =>
                    await context.IssueStatusRepository.GetIssueStatusName(parsedId),

                _ when code == SystemAttributeCode.IssuePriority =>
                    await context.IssuePriorityRepository.GetPriorityName(parsedId),

                _ when code == SystemAttributeCode.IssueUrgency =>
                    await context.IssueUrgencyRepository.GetUrgencyName(parsedId),

                _ when code == SystemAttributeCode.IssueImpact =>
                    await context.IssueImpactRepository.GetImpactName(parsedId),

                _ when code == SystemAttributeCode.IssueReporter =>
                    await context.PersonDAORepository.GetPersonFullName(parsedId),

                _ when code == SystemAttributeCode.IssueDocuments =>
                    await context.DocumentRepository.GetDocumentNumberOrName(parsedId),

                _ when code == SystemAttributeCode.IssueCostCenters =>
                    await context.CostCenterRepository.GetCostCenterName(parsedId),

                _ when code == SystemAttributeCode.IssueServiceCompanies =>
                    await context.OrganizationsRepository.GetOrganizationName(parsedId),

                _ when code == SystemAttributeCode.IssueReporterOrganization =>
                    await context.OrganizationsRepository.GetOrganizationName(parsedId),

                _ when code == SystemAttributeCode.IssueAttachments =>
                    await context.FileRepositoryDAORepository.GetFileName(parsedId),

                _ when code == SystemAttributeCode.IssueAssigneeGroup =>
                    await context.UserGroupRepository.GetUserGroupName(parsedId),

                _ when code == SystemAttributeCode.IssueObserverGroup =>
                    await context.UserGroupRepository.GetUserGroupName(parsedId),

                _ when code == SystemAttributeCode.IssueServiceRecipient =>
                    await context.PersonDAORepository.GetPersonFullName(parsedId),

                _ when code == SystemAttributeCode.IssueWorkLogType =>
                    await context.WorkLogTypeRepository.GetFullPathNameTranslated(parsedId),

                _ when code == SystemAttributeCode.IssueAuthorAgent =>
                    await context.AgentRepository.GetAgentNameToIssueHistory(parsedId),

                _ => null
            };

            // A null result from an unlisted code, or from a repository that found no row, falls
            // through to the dictionary lookup.
            if (staticResult != null)
                return staticResult;

            // Fallback – dictionary lookup
            if (attribute.DictionaryDefinitionId.HasValue)
            {
                // Values are loaded with the definition so the search below has entries to scan.
                var dictDef = await context.DictionaryDefinitionRepository
                                           .GetAsync(attribute.DictionaryDefinitionId.Value, new DataQuery().AddWith("Values"));

                // Only the first item of Data is searched, and a null anywhere in the chain yields
                // null.
                return dictDef?.Data.FirstOrDefault()?.Values?.FirstOrDefault(x => x.Id == parsedId)?.Value;
            }

            // Neither a system lookup nor a dictionary resolved the id.
            return null;
        }
    }
}
