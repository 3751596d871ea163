/*
 * Reads an issue's workflow, relation and resumption data for the help-desk repository, and hands
 * out the next issue auto-number. Most lookups filter one issue's rows, order them by a date and
 * take the last one, so "last" means the latest by CreatedDate or ProcessingDate. The two
 * action-name lookups share a private naming helper. The four configuration-item lookups extend
 * one composable query builder. Empty Guids read back are mapped to null so callers test for a
 * single absent value. Only the auto-number method writes: it saves a counter row in the
 * Configuration table.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Resolves who must handle the newest workflow action on the issue. A named person wins,
        /// then every member of the named user group, then every service-desk agent. If no action
        /// exists or none of these is set, an empty list comes back.
        /// </summary>
        public async Task<IEnumerable<Guid>> GetLastAddedWorkflowStageActionToBeProcessedByIds(Guid issueId)
        {
            // Sorting ascending and taking the last row picks the action with the latest
            // CreatedDate; LastOrDefaultAsync yields null when the issue has no actions.
            var lastAddedActionStage = await _context.IssueWorkflowStageAction.Where(x => x.IssueId == issueId).OrderBy(x => x.CreatedDate).LastOrDefaultAsync();
            var personIds = new List<Guid>();
            if (lastAddedActionStage != null)
            {
                if(lastAddedActionStage.ToBeProcessById.HasValue)
                    return new List<Guid>
                    { 
                        lastAddedActionStage.ToBeProcessById.Value 
                    };

                // Only reached when no single person is set, so a group assignment never overrides
                // an explicit person.
                if (lastAddedActionStage.ToBeProcessByAnyMemberOfUserGroupId.HasValue)
                {
                    return await _context.UserGroupMember.Where(x => x.UserGroupId == lastAddedActionStage.ToBeProcessByAnyMemberOfUserGroupId.Value)
                                                                    .Select(x => x.PersonId)
                                                                    .ToListAsync();
                }

                // Fallback after person and group: the list can be large, since it includes every
                // person flagged as a service-desk agent.
                if (lastAddedActionStage.ToBeProcessByAnyAgent)
                {
                    return await _context.Person.Where(x => x.IsAgentServiceDesk)
                                                                    .Select(x => x.Id)
                                                                    .ToListAsync();
                }
            }
            
            return personIds;
        }

        

        public async Task<string> GetLastAddedWorkflowStageActionName(Guid issueId)
        {
            // Both name lookups pass a possibly null action id; the helper returns null for it, so
            // an issue without actions gives a null name rather than an error.
            var lastAddedActionStage = await _context.IssueWorkflowStageAction.Where(x => x.IssueId == issueId).OrderBy(x => x.CreatedDate).LastOrDefaultAsync();
            var result = await GetWorkflowStageActionName(lastAddedActionStage?.WorkflowStageActionId);
            return result;
        }

        public async Task<string> GetLastProcessedWorkflowStageActionName(Guid issueId)
        {
            // Differs from the previous lookup only in ordering by ProcessingDate, so it names the
            // action most recently processed rather than the one most recently added.
            var lastAddedActionStage = await _context.IssueWorkflowStageAction.Where(x => x.IssueId == issueId).OrderBy(x => x.ProcessingDate).LastOrDefaultAsync();
            var result = await GetWorkflowStageActionName(lastAddedActionStage?.WorkflowStageActionId);
            return result;
        }

        // An action is named by the workflow node that holds it, in the user's language.
        private async Task<string> GetWorkflowStageActionName(Guid? stageActionId) => stageActionId == null ? null
            : await _context.WorkflowNode.Where(x => x.StageActionId == stageActionId)
                .Select(x => x.Name.Entries.Where(e => e.LanguageCode == _context.UserLanguage).Select(e => e.Text).FirstOrDefault() ?? x.NameOld)
                .FirstOrDefaultAsync();

        public async Task<Guid?> GetLastProcessedWorkflowStageActionId(Guid issueId)
        {
            // Projects only the action id of the row with the latest ProcessingDate; with no rows
            // the id is null.
            var actionId = await _context.IssueWorkflowStageAction.Where(x => x.IssueId == issueId).OrderBy(x => x.ProcessingDate).Select(x => x.WorkflowStageActionId).LastOrDefaultAsync();

            // The id is returned only if some node connection has it as its child node's stage
            // action; otherwise FirstOrDefaultAsync gives the default, which callers receive as
            // null.
            var lastProcessedWorkflowStageActionId = await _context.WorkflowNodeConnection.Where(x => x.ChildNode.StageActionId.HasValue && x.ChildNode.StageActionId == actionId)
                                                                                          .Select(x => x.ChildNode.StageActionId.Value).FirstOrDefaultAsync();
            return lastProcessedWorkflowStageActionId;
        }

        public async Task<Guid?> GetLastAssignedAssetId(Guid issueId)
        {
            // Only relations that carry an asset count, so a newer relation to a person or
            // organization does not hide an older asset link.
            var assetId = await _context.IssueRelation.Where(x => x.IssueId == issueId && x.AssetId.HasValue)
                                                    .OrderBy(x => x.CreatedDate)
                                                    .Select(x => x.AssetId)
                                                    .LastOrDefaultAsync();
            // A stored empty Guid is treated the same as no asset and returned as null.
            return assetId == Guid.Empty ? null : assetId;
        }

        public async Task<Guid?> GetLastAssignedServiceCompanyId(Guid issueId)
        {
            var organizationID = OrganizationRelationContextCode.ServiceCompany;
            // Restricts to organization relations whose context system code is the service-company
            // code, then takes the newest by CreatedDate; other organization roles are ignored.
            var assetId = await _context.IssueRelation.Where(x => x.IssueId == issueId && x.OrganizationId.HasValue && x.IssueRelationContext.SystemCode == organizationID)
                                                      .OrderBy(x => x.CreatedDate)
                                                      .Select(x => x.OrganizationId)
                                                      .LastOrDefaultAsync();
            return assetId == Guid.Empty ? null : assetId;
        }

        public async Task<List<Guid>> GetPersonsFromAttribute(Guid issueId, Guid attributeId)
        {
            // Returns people linked through the given attribute, oldest first. There is no
            // de-duplication, so a person linked twice appears twice.
            return await _context.IssueRelation.Where(x => x.IssueId == issueId && x.AttributeId == attributeId && x.PersonId.HasValue)
                                                                        .OrderBy(x => x.CreatedDate)
                                                                        .Select(x => x.PersonId.Value)
                                                                        .ToListAsync();
        }

        /// <summary>
        /// Builds, but does not run, the base query of configuration-item relations for an issue;
        /// callers add ordering and projection. A null attributeId keeps items under every
        /// attribute.
        /// </summary>
        IQueryable<IssueRelationEF> GetAssignedConfigurationItemsQuery(Guid issueId, Guid? attributeId = null)
        {
            var configurations = _context.IssueRelation.Where(x => x.IssueId == issueId && x.ConfigurationItemId.HasValue);
            if (attributeId.HasValue)
                configurations = configurations.Where(x => x.AttributeId == attributeId.Value);
            return configurations;
        }

        public async Task<string?> GetLastAssignedConfigurationItemName(Guid issueId, Guid? attributeId = null)
        {
            // Newest item name by CreatedDate, or null when the issue has no matching item.
            return await GetAssignedConfigurationItemsQuery(issueId, attributeId).OrderBy(x => x.CreatedDate)
                                                                        .Select(x => x.ConfigurationItem.Name)
                                                                        .LastOrDefaultAsync();
        }

        public async Task<string?> GetLastAssignedConfigurationItemDisplayValue(Guid issueId, Guid? attributeId = null)
        {
            return await GetAssignedConfigurationItemsQuery(issueId, attributeId).OrderBy(x => x.CreatedDate)
                                                                        .Select(x => x.ConfigurationItem.DisplayValue)
                                                                        .LastOrDefaultAsync();
        }

        /// <summary>
        /// All matching item names in CreatedDate order; an issue without items yields an empty
        /// list, not null.
        /// </summary>
        public async Task<List<string>> GetAssignedConfigurationItemNames(Guid issueId, Guid? attributeId = null)
        {
            return await GetAssignedConfigurationItemsQuery(issueId, attributeId).OrderBy(x => x.CreatedDate)
                                                                        .Select(x => x.ConfigurationItem.Name)
                                                                        .ToListAsync();
        }
        public async Task<List<string>> GetAssignedConfigurationItemDisplayValues(Guid issueId, Guid? attributeId = null)
        {
            return await GetAssignedConfigurationItemsQuery(issueId, attributeId).OrderBy(x => x.CreatedDate)
                                                                        .Select(x => x.ConfigurationItem.DisplayValue)
                                                                        .ToListAsync();
        }

        public async Task<string> GetIssueResumingName(Guid issueId)
        {

            // Yields null both when the issue does not exist and when it has no resumer, and both
            // cases return an empty string below.
            var resumingById = await _context.Issue.Where(x => x.Id == issueId)
                                                    .Select(x => x.ResumedById)
                                                    .FirstOrDefaultAsync();
            if (resumingById.HasValue && resumingById != Guid.Empty)
            {
                // The formatting of the name comes from QueryGetPersonFullName.
                return await QueryGetPersonFullName(resumingById);
            }
            return string.Empty;
        }

        public async Task<string> GetIssueResumingEmail(Guid issueId)
        {
            var resumingById = await _context.Issue.Where(x => x.Id == issueId)
                                                    .Select(x => x.ResumedById)
                                                    .FirstOrDefaultAsync();
            if (resumingById.HasValue && resumingById != Guid.Empty)
            {
                // Takes the first non-empty email among the person's contact relations; with none,
                // FirstOrDefaultAsync returns null, unlike the empty string used when there is no
                // resumer.
                return await _context.ContactRelation.Where(x => x.PersonId.HasValue && x.PersonId == resumingById && !string.IsNullOrEmpty(x.Contact.EmailAddress))
                    .Select(x => x.Contact.EmailAddress).
                    FirstOrDefaultAsync();
            }
            return string.Empty;
        }

        
        public async Task<Guid?> GetIssueWorkflowId(Guid issueId)
        {
            var id = await _context.Issue.Where(x => x.Id == issueId)
                                                    .Select(x => x.WorkflowId)
                                                    .FirstOrDefaultAsync();
            // Both a missing issue and an empty stored Guid become null.
            return id == Guid.Empty ? null : id;
        }

        public async Task<Guid?> GetIssueWorkflowStageId(Guid issueId)
        {
            var id = await _context.Issue.Where(x => x.Id == issueId)
                                                    .Select(x => x.WorkflowStageId)
                                                    .FirstOrDefaultAsync();
            return id == Guid.Empty ? null : id;
        }

        public async Task<bool?> GetIssueWorkflowIsIssueServiceByWorkflowStageActions(Guid issueId)
        {
            // Issues without a workflow are filtered out, so for them, as for a missing issue,
            // FirstOrDefaultAsync returns the projected type's default.
            var isIssueServiceByWorkflowStageActions = await _context.Issue
                                                                .Where(x => x.Id == issueId && x.Workflow != null)
                                                                .Select(x => x.Workflow!.IsIssueServiceByWorkflowStageActions)
                                                                .FirstOrDefaultAsync();
            return isIssueServiceByWorkflowStageActions;
        }


        /// <summary>
        /// Returns the next number from a per-key counter stored as text. For example, a stored
        /// value "41" is saved as "42" and 42 is returned. An absent key creates the row with "1"
        /// and returns 1.
        /// </summary>
        public async Task<int> GetLastIssueAutoNumberWithIncrement(string key = null!)
        {
            if(key == null)
                key = ConfigurationKey.LastIssueAutoNumber; // Default key for last issue auto number

            // Fetch the existing configuration entry
            var config = await _context.Configuration.FirstOrDefaultAsync(x => x.Key == key);

            // Two callers creating a missing key at the same moment would each add a row; only the
            // retry loop below handles conflicts, and only for updates.
            if (config == null)
            {
                // Initialize if it doesn't even exist
                await _context.Configuration.AddAsync(new ConfigurationEF {
                    Id = Guid.NewGuid(), DralaDexId = _context.DralaDexId, Key = key, Value = "1"
                });
                await _context.SaveChangesAsync();
                return 1;
            }

            // Convert.ToInt32 throws on non-numeric text, so the stored value must stay a plain
            // integer.
            int lastNumber = Convert.ToInt32(config.Value);
            int attemps = 0;
            // Up to 10 save attempts. After a conflict the entity is reloaded, so the next attempt
            // increments the value that is currently stored.
            while (attemps < 10)
            {
                try
                {
                    // Attempt to save; a concurrency conflict is retried
                    config.Value = (++lastNumber).ToString();
                    // If this save reports a concurrency conflict, control goes to the catch, and
                    // lastNumber has already been advanced past the rejected value.
                    await _context.SaveChangesAsync();

                    return lastNumber;
                }
                catch (DbUpdateConcurrencyException)
                {
                    attemps++;
                    if (attemps >= 10)
                        throw;
                    // Reloading replaces the local value with the stored one. For example, if
                    // another caller saved "43", lastNumber becomes 43 and the next attempt writes
                    // "44".
                    await _context.Entry(config).ReloadAsync();
                    lastNumber = Convert.ToInt32(config.Value);
                }
            }
            
            // Not reached in practice: the tenth concurrency failure is rethrown above.
            return lastNumber;
        }
    }
}
