/*
 * Decides whether the calling user may read or write a single business object by testing it
 * against the data access levels that the user's conditional groups grant for that object's type.
 * IsAccessibleAsync does the work. It builds a cache key from the type, id, required level and
 * user id, and returns a cached answer when one exists. Otherwise it fetches the access levels for
 * the type and asks the type's repository whether the object satisfies each level's accessible
 * specification. The issue overload, the list check and the knowledge base destination check all
 * go through it, so they share its ten-second per-user cache. Asset and issue checks may also load
 * manager-subordinate maps, and issue checks first resolve relation context ids and the caller's
 * group memberships.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.PersonAbsences;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Specifications.Absences;
using Pelbefen.Domain.Specifications.Assets;
using Pelbefen.Domain.Specifications.ConfigurationItems;
using Pelbefen.Domain.Specifications.DatabaseConnections;
using Pelbefen.Domain.Specifications.DomainControllers;
using Pelbefen.Domain.Specifications.Issues;
using Pelbefen.Domain.Specifications.KnowledgeBases;
using Pelbefen.Domain.Specifications.NetworkDefinitions;
using Pelbefen.Domain.Specifications.Persons;
using Pelbefen.Domain.Specifications.Organizations;
using Pelbefen.Domain.Specifications.OrganizationalStructures;
using Pelbefen.Domain.Specifications.RuleDefinitions;
using Pelbefen.Domain.Specifications.WidgetDefinitions;
using Pelbefen.Domain.Specifications.WorkLogs;
using Pelbefen.Domain.Specifications.CRUContracts;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Core.Services
{
    /// <summary>
    /// Service to check for data permissions for the calling User
    /// </summary>
    public class DataPermissionService(ICallingUserService userService, UserConditionalGroupService conditionalGroupService, DAOContext context, IMemoryCache memoryCache)
    {
        /// <summary>
        /// Determines whether the current caller may write to the target article and/or selected category.
        /// KnowledgeBase write covers editing and category reassignment; category write covers publish/unpublish.
        /// </summary>
        /// <param name="knowledgeBaseId">The target knowledge base identifier.</param>
        /// <param name="categoryId">The optional target category identifier.</param>
        /// <returns><c>true</c> when all provided destinations are writable by the caller; otherwise <c>false</c>.</returns>
        public async Task<bool> CanWriteKnowledgeBaseDestinationAsync(Guid? knowledgeBaseId, Guid? categoryId)
        {
            // A missing knowledge base id fails at once. Otherwise the id must pass the
            // KnowledgeBasePost write check, which accepts either a knowledge base id or a post id
            // with that value.
            if (!knowledgeBaseId.HasValue || !await IsAccessibleAsync(BusinessObjectType.KnowledgeBasePost, knowledgeBaseId.Value, AccessLevel.Write))
            {
                return false;
            }

            // The knowledge base is already known to be writable here, so with no category given
            // there is nothing more to test.
            if (!categoryId.HasValue)
            {
                return true;
            }

            // The category is loaded only to compare its knowledge base with the target. An
            // unknown category id gives null, and the check below then returns false.
            var category = (await context.KnowledgeBaseCategoryRepository.GetAsync(categoryId.Value)).Data.FirstOrDefault();
            // The category must belong to the same knowledge base and must itself be writable.
            // Short-circuiting skips the category access query when either earlier condition
            // fails, so a category of another knowledge base is refused even if the caller could
            // write it.
            return category != null
                && category.KnowledgeBaseId == knowledgeBaseId.Value
                && await IsAccessibleAsync(BusinessObjectType.KnowledgeBaseCategory, categoryId.Value, AccessLevel.Write);
        }

        /// <summary>
        /// Checks whether an issue is accessible for the current calling user
        /// </summary>
        public Task<bool> IsAccessibleAsync(Issue issue, AccessLevel requiredAccessLevel = AccessLevel.Read)
        {
            // Only the issue id is used, so the issue must not be null; its other fields play no
            // part in the decision.
            return IsAccessibleAsync(BusinessObjectType.Issue, issue.Id, requiredAccessLevel);
        }

        /// <summary>
        /// Checks whether all given business objects are accessible for the current calling user
        /// </summary>
        public async Task<bool> AreAccessibleAsync(BusinessObjectType subjectType, List<Guid> subjectIds, AccessLevel requiredAccessLevel)
        {
            // Ids are checked one at a time in list order, and the loop stops at the first
            // inaccessible one, so later ids are never queried. An empty list yields true. Each
            // call reads and fills the shared cache.
            foreach (var subjectId in subjectIds)
            {
                var isAccessible = await IsAccessibleAsync(subjectType, subjectId, requiredAccessLevel);

                if (!isAccessible)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks whether a business object is accessible for the current calling user
        /// </summary>
        public async Task<bool> IsAccessibleAsync(BusinessObjectType subjectType, Guid subjectId, AccessLevel requiredAccessLevel = AccessLevel.Read)
        {
            // The key holds the calling user id, so users never share entries; for example
            // "Issue_<id>_Write_<userId>". Read and Write checks on the same object get separate
            // entries. The key is built from the id as passed in, before the asset branch may
            // replace it.
            var cacheKey = $"{subjectType}_{subjectId}_{requiredAccessLevel}_{userService.UserId}";

            // A cached answer is returned for up to ten seconds after it was stored, so changes to
            // groups or data may not show until the entry expires.
            if (memoryCache.TryGetValue<bool>(cacheKey, out var hasAccess))
            {
                return hasAccess;
            }

            // Stays null when no access level matches, and a null level becomes false below,
            // whatever level was required.
            AccessLevel? calculatedAccessLevel = null;

            // Every branch follows one pattern. It fetches the caller's access levels for the type
            // and tests the object against each level's specification through the type's
            // repository. It keeps the level of the last match and stops at the first Write match.
            if (subjectType == BusinessObjectType.Asset)
            {
                // If the caller has no asset access levels, the loop body never runs, no existence
                // check happens and the result is false.
                foreach (AssetDataAccessLevel assetDataAccessLevel in await conditionalGroupService.GetAssetDataAccessLevel())
                {
                    Dictionary<Guid, List<Guid>> managerSubordinates = null;

                    // The map is needed only when the level carries subordinate rules. It is built
                    // for the level's user id and handed to the specification through
                    // ManagerSubordinates.
                    if (assetDataAccessLevel.SubordinateAccessLevel?.IsEmpty() == false)
                    {
                        // Only load if we really need it!
                        managerSubordinates = await context.OrganizationPersonRepository.GetAllManagerSubordinateDictionary([assetDataAccessLevel.UserId]);
                    }

                    // Ensure the subject is actually an asset
                    if (!await context.AssetRepository.Exists(subjectId))
                    {
                        // Check if the subject is an agent asset instead
                        var assetId = await GetAssetIdByAgentAssetId(subjectId);

                        // The replacement lasts for the rest of the loop, so on later levels the
                        // existence check passes directly for the resolved asset. The cache key
                        // still holds the original id.
                        if (assetId != null)
                        {
                            // Set the managed asset Id to real asset Id for testing the condition below
                            subjectId = assetId.Value;
                        }
                        else
                        {
                            // An id that is neither an asset nor resolvable through an agent
                            // returns false at once, without storing anything in the cache.
                            return false;
                        }
                    }

                    // The query combines the id with this single level's specification, so a hit
                    // means the asset meets that level's conditions.
                    if (await context.AssetRepository.Any(subjectId, new AssetAccessibleSpecification([assetDataAccessLevel]) { ManagerSubordinates = managerSubordinates }))
                    {
                        // A later match replaces an earlier one. With matches Read then Write the
                        // kept level is Write, and with Write then Read the break below keeps
                        // Write.
                        calculatedAccessLevel = assetDataAccessLevel.AccessLevel;

                        // Without this break, a later match with a lower level would overwrite
                        // Write and could turn a permitted write into a refusal.
                        if (calculatedAccessLevel == AccessLevel.Write)
                        {
                            break;
                        }
                    }
                }
            }

            else if (subjectType == BusinessObjectType.ConfigurationItem)
            {
                // Configuration items follow the same pattern, with no subordinate map and no
                // existence pre-check.
                foreach (ConfigurationItemDataAccessLevel configurationItemDataAccessLevel in await conditionalGroupService.GetConfigurationItemDataAccessLevel())
                {
                    if (await context.ConfigurationItemRepository.Any(subjectId, new ConfigurationItemAccessibleSpecification([configurationItemDataAccessLevel])))
                    {
                        calculatedAccessLevel = configurationItemDataAccessLevel.AccessLevel;

                        if (calculatedAccessLevel == AccessLevel.Write)
                        {
                            break;
                        }
                    }
                }
            }

            else if (subjectType == BusinessObjectType.Document)
            {
                // Documents are matched one level at a time with the document specification. The
                // last match wins, as above.
                foreach (DocumentDataAccessLevel documentDataAccessLevel in await conditionalGroupService.GetDocumentDataAccessLevel())
                {
                    if (await context.DocumentRepository.Any(subjectId, new DocumentAccessibleSpecification([documentDataAccessLevel])))
                    {
                        calculatedAccessLevel = documentDataAccessLevel.AccessLevel;

                        if (calculatedAccessLevel == AccessLevel.Write)
                        {
                            break;
                        }
                    }
                }
            }

            else if (subjectType == BusinessObjectType.KnowledgeBasePost)
            {
                // Knowledge base levels are shared by posts and categories. Here a level matches
                // when the id passes either the knowledge base specification or the post
                // specification, and the post query runs only if the first finds nothing.
                foreach (KnowledgeBaseDataAccessLevel knowledgeBaseAccessLevel in await conditionalGroupService.GetKnowledgeBaseDataAccessLevel())
                {
                    // The same type names a knowledge base (its posts' container) and a post: the id is checked as either.
                    if (await context.KnowledgeBaseRepository.Any(subjectId, new KnowledgeBaseAccessibleSpecification([knowledgeBaseAccessLevel]))
                        || await context.KnowledgeBasePostRepository.Any(subjectId, new KnowledgeBasePostAccessibleSpecification([knowledgeBaseAccessLevel])))
                    {
                        calculatedAccessLevel = knowledgeBaseAccessLevel.AccessLevel;

                        if (calculatedAccessLevel == AccessLevel.Write)
                        {
                            break;
                        }
                    }
                }
            }

            else if (subjectType == BusinessObjectType.KnowledgeBaseCategory)
            {
                // Categories use the same knowledge base access levels, tested through a category
                // specification and the category repository.
                foreach (KnowledgeBaseDataAccessLevel knowledgeBaseAccessLevel in await conditionalGroupService.GetKnowledgeBaseDataAccessLevel())
                {
                    if (await context.KnowledgeBaseCategoryRepository.Any(subjectId, new KnowledgeBaseCategoryAccessibleSpecification([knowledgeBaseAccessLevel])))
                    {
                        calculatedAccessLevel = knowledgeBaseAccessLevel.AccessLevel;

                        if (calculatedAccessLevel == AccessLevel.Write)
                        {
                            break;
                        }
                    }
                }
            }

            else if (subjectType == BusinessObjectType.KnowledgeBasePost)
            {
                foreach (KnowledgeBaseDataAccessLevel knowledgeBaseAccessLevel in await conditionalGroupService.GetKnowledgeBaseDataAccessLevel())
                {
                    if (await context.KnowledgeBasePostRepository.Any(subjectId, new KnowledgeBasePostAccessibleSpecification([knowledgeBaseAccessLevel])))
                    {
                        calculatedAccessLevel = knowledgeBaseAccessLevel.AccessLevel;

                        if (calculatedAccessLevel == AccessLevel.Write)
                        {
                            break;
                        }
                    }
                }
            }

            else if (subjectType == BusinessObjectType.Contact)
            {
                // Contacts are tested one level at a time; the first Write match ends the search.
                foreach (ContactDataAccessLevel contactDataAccessLevel in await conditionalGroupService.GetContactDataAccessLevel())
                {
                    if (await context.ContactRepository.Any(subjectId, new ContactAccessibleSpecification([contactDataAccessLevel])))
                    {
                        calculatedAccessLevel = contactDataAccessLevel.AccessLevel;

                        if (calculatedAccessLevel == AccessLevel.Write)
                        {
                            break;
                        }
                    }
                }
            }

            else if (subjectType == BusinessObjectType.DomainController)
            {
                // Domain controllers follow the same pattern with their own levels and
                // specification.
                foreach (DomainControllerDataAccessLevel domainControllerDataAccessLevel in await conditionalGroupService.GetDomainControllerDataAccessLevel())
                {
                    if (await context.DomainControllerRepository.Any(subjectId, new DomainControllerAccessibleSpecification([domainControllerDataAccessLevel])))
                    {
                        calculatedAccessLevel = domainControllerDataAccessLevel.AccessLevel;

                        if (calculatedAccessLevel == AccessLevel.Write)
                        {
                            break;
                        }
                    }
                }
            }

            else if (subjectType == BusinessObjectType.NetworkDefinition)
            {
                // Network definitions follow the same pattern with their own levels and
                // specification.
                foreach (NetworkDefinitionDataAccessLevel networkDefinitionDataAccessLevel in await conditionalGroupService.GetNetworkDefinitionDataAccessLevel())
                {
                    if (await context.NetworkDefinitionRepository.Any(subjectId, new NetworkDefinitionAccessibleSpecification([networkDefinitionDataAccessLevel])))
                    {
                        calculatedAccessLevel = networkDefinitionDataAccessLevel.AccessLevel;

                        if (calculatedAccessLevel == AccessLevel.Write)
                        {
                            break;
                        }
                    }
                }
            }

            else if (subjectType == BusinessObjectType.DatabaseConnection)
            {
                // Database connections follow the same pattern with their own levels and
                // specification.
                foreach (DatabaseConnectionDataAccessLevel databaseConnectionDataAccessLevel in await conditionalGroupService.GetDatabaseConnectionDataAccessLevel())
                {
                    if (await context.DatabaseConnectionRepository.Any(subjectId, new DatabaseConnectionAccessibleSpecification([databaseConnectionDataAccessLevel])))
                    {
                        calculatedAccessLevel = databaseConnectionDataAccessLevel.AccessLevel;

                        if (calculatedAccessLevel == AccessLevel.Write)
                        {
                            break;
                        }
                    }
                }
            }

            else if (subjectType == BusinessObjectType.Organization)
            {
                // Organizations follow the same pattern with their own levels and specification.
                foreach (OrganizationDataAccessLevel organizationDataAccessLevel in await conditionalGroupService.GetOrganizationDataAccessLevel())
                {
                    if (await context.OrganizationsRepository.Any(subjectId, new OrganizationAccessibleSpecification([organizationDataAccessLevel])))
                    {
                        calculatedAccessLevel = organizationDataAccessLevel.AccessLevel;

                        if (calculatedAccessLevel == AccessLevel.Write)
                        {
                            break;
                        }
                    }
                }
            }

            else if (subjectType == BusinessObjectType.OrganizationalStructure)
            {
                // Organizational structures follow the same pattern with their own levels and
                // specification.
                foreach (OrganizationalStructureDataAccessLevel organizationalStructureDataAccessLevel in await conditionalGroupService.GetOrganizationalStructureDataAccessLevel())
                {
                    if (await context.OrganizationalStructuresRepository.Any(subjectId, new OrganizationalStructureAccessibleSpecification([organizationalStructureDataAccessLevel])))
                    {
                        calculatedAccessLevel = organizationalStructureDataAccessLevel.AccessLevel;

                        if (calculatedAccessLevel == AccessLevel.Write)
                        {
                            break;
                        }
                    }
                }
            }

            else if (subjectType == BusinessObjectType.LocationStructure)
            {
                // Location structures follow the same pattern with their own levels and
                // specification.
                foreach (LocationStructureDataAccessLevel locationStructureDataAccessLevel in await conditionalGroupService.GetLocationStructureDataAccessLevel())
                {
                    if (await context.LocationStructureRepository.Any(subjectId, new LocationStructureAccessibleSpecification([locationStructureDataAccessLevel])))
                    {
                        calculatedAccessLevel = locationStructureDataAccessLevel.AccessLevel;

                        if (calculatedAccessLevel == AccessLevel.Write)
                        {
                            break;
                        }
                    }
                }
            }

            else if (subjectType == BusinessObjectType.WidgetDefinition)
            {
                // Widget definitions follow the same pattern with their own levels and
                // specification.
                foreach (WidgetDefinitionDataAccessLevel widgetDefinitionDataAccessLevel in await conditionalGroupService.GetWidgetDefinitionDataAccessLevel())
                {
                    if (await context.WidgetDefinitionRepository.Any(subjectId, new WidgetDefinitionAccessibleSpecification([widgetDefinitionDataAccessLevel])))
                    {
                        calculatedAccessLevel = widgetDefinitionDataAccessLevel.AccessLevel;

                        if (calculatedAccessLevel == AccessLevel.Write)
                        {
                            break;
                        }
                    }
                }
            }

            else if (subjectType == BusinessObjectType.Absence)
            {
                // Absences are checked through the person absence repository.
                foreach (AbsenceDataAccessLevel absenceDataAccessLevel in await conditionalGroupService.GetAbsenceDataAccessLevel())
                {
                    if (await context.PersonAbsenceRepository.Any(subjectId, new AbsenceAccessibleSpecification([absenceDataAccessLevel])))
                    {
                        calculatedAccessLevel = absenceDataAccessLevel.AccessLevel;

                        if (calculatedAccessLevel == AccessLevel.Write)
                        {
                            break;
                        }
                    }
                }
            }

            else if (subjectType == BusinessObjectType.AbsenceType)
            {
                // Absence types are checked through the person absence type repository, with
                // levels of their own, separate from the absence levels.
                foreach (AbsenceTypeDataAccessLevel absenceTypeDataAccessLevel in await conditionalGroupService.GetAbsenceTypeDataAccessLevel())
                {
                    if (await context.PersonAbsenceTypeRepository.Any(subjectId, new AbsenceTypeAccessibleSpecification([absenceTypeDataAccessLevel])))
                    {
                        calculatedAccessLevel = absenceTypeDataAccessLevel.AccessLevel;

                        if (calculatedAccessLevel == AccessLevel.Write)
                        {
                            break;
                        }
                    }
                }
            }

            else if (subjectType == BusinessObjectType.Issue)
            {
                // The levels are loaded first. The three relation context ids below are looked up
                // by system code before the loop, even when the caller has no issue levels.
                var issueDataAccessLevels = await conditionalGroupService.GetIssueDataAccessLevels();

                var assigneeRelationContextId = await context.IssueRelationContextRepository.GetRelationContextIdBySystemCode(IssuePersonRelationContextCode.Assignee);
                var observerRelationContextId = await context.IssueRelationContextRepository.GetRelationContextIdBySystemCode(IssuePersonRelationContextCode.Observer);
                var observerGroupRelationContextId = await context.IssueRelationContextRepository.GetRelationContextIdBySystemCode(IssueUserGroupRelationContextCode.ObserverGroup);

                // All three ids are needed to build the issue specification. If any is missing,
                // the check ends with an exception naming each missing code, for example "Missing
                // required Issue relation context IDs for: Observer, ObserverGroup." Nothing is
                // cached in that case.
                if (assigneeRelationContextId == null || observerRelationContextId == null || observerGroupRelationContextId == null)
                {
                    var missing = new List<string>();

                    if (assigneeRelationContextId == null)
                    {
                        missing.Add(nameof(IssuePersonRelationContextCode.Assignee));
                    }

                    if (observerRelationContextId == null)
                    {
                        missing.Add(nameof(IssuePersonRelationContextCode.Observer));
                    }

                    if (observerGroupRelationContextId == null)
                    {
                        missing.Add(nameof(IssueUserGroupRelationContextCode.ObserverGroup));
                    }

                    throw new InvalidOperationException($"Missing required Issue relation context IDs for: {string.Join(", ", missing)}.");
                }

                // Loads the caller's person record together with its UserGroupMember relation,
                // without change tracking, once per check rather than once per level.
                var userResult = await context.PersonDAORepository
                    .GetAsNoTrackingAsync(userService.UserId, new Pelbefen.Utilities.DataQueries.DataQuery().AddWith("UserGroupMember"));

                // The result is null when no person is found or the membership collection is null.
                // That null is passed on unchanged to the specification.
                var userGroupIds = userResult.Data.FirstOrDefault()?.UserGroupMember
                    ?.Select(x => x.UserGroupId).ToList();

                foreach (IssueDataAccessLevel issueDataAccessLevel in issueDataAccessLevels)
                {
                    Dictionary<Guid, List<Guid>> managerSubordinates = null;

                    // As in the asset branch, subordinates are loaded only for levels that carry
                    // subordinate rules, keyed by the level's user id.
                    if (issueDataAccessLevel.SubordinateAccessLevel?.IsEmpty() == false)
                    {
                        // Only load if we really need it!
                        managerSubordinates = await context.OrganizationPersonRepository.GetAllManagerSubordinateDictionary([issueDataAccessLevel.UserId]);
                    }

                    // The specification receives this level, the assignee, observer and
                    // observer-group relation context ids, whether the caller is an agent, the
                    // caller's group ids and the optional subordinate map.
                    if (await context.IssueRepository.Any(subjectId, new IssueAccessibleSpecification([issueDataAccessLevel], assigneeRelationContextId.Value, observerRelationContextId.Value, observerGroupRelationContextId.Value, userService.UserIsAgent(), userGroupIds: userGroupIds) { ManagerSubordinates = managerSubordinates }))
                    {
                        calculatedAccessLevel = issueDataAccessLevel.AccessLevel;

                        if (calculatedAccessLevel == AccessLevel.Write)
                        {
                            break;
                        }
                    }
                }
            }

            else if (subjectType == BusinessObjectType.WorkLog)
            {
                // Work logs are checked through the issue work log repository with their own
                // levels.
                foreach (WorkLogDataAccessLevel workLogDataAccessLevel in await conditionalGroupService.GetWorkLogDataAccessLevel())
                {
                    if (await context.IssueWorkLogRepository.Any(subjectId, new WorkLogAccessibleSpecification([workLogDataAccessLevel])))
                    {
                        calculatedAccessLevel = workLogDataAccessLevel.AccessLevel;

                        if (calculatedAccessLevel == AccessLevel.Write)
                        {
                            break;
                        }
                    }
                }
            }

            // Check Person access
            else if (subjectType == BusinessObjectType.Person)
            {
                // Persons are checked through the person repository with the person access levels.
                foreach (PersonDataAccessLevel personDataAccessLevel in await conditionalGroupService.GetPersonDataAccessLevel())
                {
                    if (await context.PersonDAORepository.Any(subjectId, new PersonAccessibleSpecification([personDataAccessLevel])))
                    {
                        calculatedAccessLevel = personDataAccessLevel.AccessLevel;

                        if (calculatedAccessLevel == AccessLevel.Write)
                        {
                            break;
                        }
                    }
                }
            }

            // Check Rule access
            else if (subjectType == BusinessObjectType.Rule)
            {
                // Rule definitions follow the same pattern with their own levels and
                // specification.
                foreach (RuleDefinitionDataAccessLevel ruleDefinitionDataAccessLevel in await conditionalGroupService.GetRuleDefinitionDataAccessLevel())
                {
                    if (await context.RuleDefinitionRepository.Any(subjectId, new RuleDefinitionAccessibleSpecification([ruleDefinitionDataAccessLevel])))
                    {
                        calculatedAccessLevel = ruleDefinitionDataAccessLevel.AccessLevel;

                        if (calculatedAccessLevel == AccessLevel.Write)
                        {
                            break;
                        }
                    }
                }
            }

            // Check CRUContract access
            else if (subjectType == BusinessObjectType.CRUContract)
            {
                // Contracts use levels from GetCRUContractDefinitionDataAccessLevel and are tested
                // through the contract repository.
                foreach (CRUContractDataAccessLevel cRUContractDataAccessLevel in await conditionalGroupService.GetCRUContractDefinitionDataAccessLevel())
                {
                    if (await context.CRUContractRepository.Any(subjectId, new CRUContractAccessibleSpecification([cRUContractDataAccessLevel])))
                    {
                        calculatedAccessLevel = cRUContractDataAccessLevel.AccessLevel;

                        if (calculatedAccessLevel == AccessLevel.Write)
                        {
                            break;
                        }
                    }
                }
            }

            else
            {
                // A type without a branch throws, so callers may pass only the types handled
                // above. Nothing is cached for it.
                throw new NotSupportedException();
            }

            // A value is granted only when some matching access level was found; Read is satisfied
            // by any level, while any other required level must be at most the last matching level.
            // With matches Read then Write, the loop stops on Write and every level passes;
            // with only Read found, a Write request fails.
            bool result = calculatedAccessLevel.HasValue && (requiredAccessLevel == AccessLevel.Read || requiredAccessLevel <= calculatedAccessLevel);

            // Store and return result
            memoryCache.Set(cacheKey, result, TimeSpan.FromSeconds(10));
            // Both true and false are stored under the key before returning. The entry expires ten
            // seconds after being set, whether or not it is read in between.
            return result;
        }

        /// <summary>
        /// Gets asset id that manages the agent with the provided Id
        /// </summary>
        private async Task<Guid?> GetAssetIdByAgentAssetId(Guid id)
        {
            // The given id is first used to find an agent, and that agent's id is then used to
            // find an asset. If either lookup finds nothing, the method returns null.
            var agentId = await context.AgentRepository.GetAgentIdByAssetId(id);
            if (agentId != null)
            {
                var assetId = await context.AssetRepository.GetAssetIdByAgentId(agentId.Value);
                if (assetId != null)
                {
                    return assetId.Value;
                }
            }

            // The default for Guid? is null, which the asset branch treats as not an asset and
            // answers with false.
            return default;
        }
    }
}
