/*
 * Works out which people and user groups a help-desk workflow node should target for one issue,
 * driven by a WorkflowNodePersonParameters set of flags, id lists and semicolon-separated phrase
 * strings. The issue given at construction is the subject of every query. Each enabled option runs
 * its own repository lookups through the shared DAOContext and appends the ids it finds to one
 * list, which is de-duplicated before it is returned. GetPersonIds expands everything into person
 * ids, while GetPersonIdsWithoutUserGroupsAndAllAgentsParams and GetUserGroupIds return direct
 * persons and group ids separately. Helper methods climb manager chains and organizational or
 * location structure parents until they find a match or reach the top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Workflow;

namespace Pelbefen.BusinessLogic.HelpDesk.Services;

/// <summary>
/// Holds the issue and data context that every lookup reads. All query methods are protected, so
/// only derived classes can call them.
/// </summary>
public class IssueWorkflowNodeService
{
    /// <summary>
    /// Shared data context through which every repository query in this class runs. It is not
    /// readonly, so a derived class can replace it after construction.
    /// </summary>
    protected DAOContext context;
    /// <summary>
    /// Passed to each UserGroupService that the mask-based lookups create.
    /// </summary>
    protected readonly ICallingUserService callingUserService;
    /// <summary>
    /// Created in the main constructor over the same DAOContext. It stays null when the
    /// parameterless constructor is used.
    /// </summary>
    protected readonly PersonAbsenceService absenceService;

    /// <summary>
    /// Stored from the main constructor. It is null when the parameterless constructor is used.
    /// </summary>
    protected readonly IServiceProvider serviceProvider;

    /// <summary>
    /// The issue whose Id scopes every query here. Methods read initIssue.Id without a null check,
    /// so this field must be set before any lookup runs.
    /// </summary>
    protected Issue initIssue;
    /// <summary>
    /// Leaves every field unset. Because the lookups dereference context and initIssue, an instance
    /// built this way needs a derived class to fill those protected fields before calling them.
    /// </summary>
    public IssueWorkflowNodeService()
    {

    }

    /// <summary>
    /// Binds the service to one issue and one data context. The absence service is built over the
    /// same context so that all queries share it.
    /// </summary>
    public IssueWorkflowNodeService(Issue issue, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider)
    {
        this.initIssue = issue;
        this.context = context;
        this.callingUserService = callingUserService;
        this.absenceService = new PersonAbsenceService(context);
        this.serviceProvider = serviceProvider;
    }

    /// <summary>
    /// Builds the full set of person ids for the node from the parameters. Each option is checked
    /// on its own and adds its ids to one list. Group-based options are expanded into their
    /// members' ids. Options that find nothing, such as a missing reporter or an empty group, add
    /// nothing and raise no error. The result is de-duplicated, so a person matched by several
    /// options appears once.
    /// </summary>
    protected async Task<List<Guid>> GetPersonIds(WorkflowNodePersonParameters p)
    {
        var result = new List<Guid>();

        // Adds every agent id when the parameters ask for all service desk agents. Other options
        // may add the same ids again, and the final Distinct removes the repeats.
        if (p.AllServiceDeskAgents)
        {
            result.AddRange(await context.PersonDAORepository.GetAllAgentIds());
        }

        // 1. IssueAuthor
        if (p.IssueAuthor)
        {
            // A nullable id means the issue may have no author, and in that case this option
            // contributes nothing.
            Guid? issueAuthorId = await context.IssueRepository.GetIssueAuthorId(initIssue.Id);

            if (issueAuthorId.HasValue)
            {
                result.Add((Guid)issueAuthorId);
            }
        }

        // 2. IssueReporter
        if (p.IssueReporter)
        {

            Guid? issueReporterId = await context.IssueRepository.GetIssueReporterId(initIssue.Id);
            if (issueReporterId.HasValue)
            {
                result.Add((Guid)issueReporterId);
            }
        }

        // 3. IssueAuthorManager

        if (p.IssueAuthorManager)
        {
            // Fetches the author id again rather than reusing the one from the IssueAuthor option,
            // because that option may be switched off.
            Guid? issueAuthorId = await context.IssueRepository.GetIssueAuthorId(this.initIssue.Id);

            if (issueAuthorId.HasValue)
            {
                // Passes no organization id for the author, so the manager lookup is not scoped to
                // an organization, unlike the reporter case below.
                var managerId = await GetManagerId(issueAuthorId.Value, null, p.ManagerRoleIds, p.ManagerJobTitles, p.ManagerHierarchyLevel);

                // GetManagerId already returns null instead of an empty id, so this check only
                // guards the value before adding it.
                if (managerId.HasValue && managerId.Value != Guid.Empty)
                {
                    result.Add((Guid)managerId);
                }
            }
        }

        // 4. IssueReporterManager

        if (p.IssueReporterManager)
        {
            Guid? reporterId = await context.IssueRepository.GetIssueReporterId(initIssue.Id);
            // The reporter's organization id is passed to GetManagerId so that each manager step
            // is looked up within that organization.
            Guid? reporterOrganizationId = await context.IssueRepository.GetIssueReporterOrganizationId(this.initIssue.Id);

            if (reporterId.HasValue)
            {
                var managerId = await GetManagerId(reporterId.Value, reporterOrganizationId, p.ManagerRoleIds, p.ManagerJobTitles, p.ManagerHierarchyLevel);

                if (managerId.HasValue && managerId.Value != Guid.Empty)
                {
                    result.Add((Guid)managerId);
                }
            }
        }

        // 5. IssueReporterUserGroupManager

        if (p.IssueReporterUserGroupManager)
        {
            Guid? reporterUserGroupId = await context.IssueRepository.GetIssueReporterUserGroupId(initIssue.Id);

            if (reporterUserGroupId.HasValue)
            {
                // Adds every manager of the reporter's user group. A null or empty list adds
                // nothing.
                var userGroupManagersList = await context.UserGroupRepository.GetUserGroupManagerIds(reporterUserGroupId.Value);

                if (userGroupManagersList != null && userGroupManagersList.Any())
                {
                    result.AddRange(userGroupManagersList);
                }
            }
        }

        // 6. IssueAssigneePersons

        if (p.IssueAssigneePersons)
        {
            // Adds all persons currently or previously assigned to the issue, as the repository
            // returns them. Duplicates are left for the final Distinct.
            result.AddRange(await context.PersonDAORepository.GetAllAssigneePersonIdsOfIssue(initIssue.Id));
        }

        // 7. IssueLastAssignedPerson

        if (p.IssueLastAssignedPerson)
        {
            Guid? lastAssignedPersonId = await context.PersonDAORepository.GetLastAssignedPersonIdOfIssue(initIssue.Id);

            if (lastAssignedPersonId != null)
            {
                result.Add((Guid)lastAssignedPersonId);
            }
        }

        // 8. IssueAssigneeGroup

        if (p.IssueAssigneeGroup)
        {
            // The assignee group is expanded to its members here, whereas GetUserGroupIds returns
            // the group id itself.
            Guid? issueAssigneeGroupId = await context.IssueRepository.GetIssueAssigneeGroupId(initIssue.Id);
            if (issueAssigneeGroupId.HasValue)
            {
                result.AddRange(await context.PersonDAORepository.GetAllUserGroupMemberIds(issueAssigneeGroupId.Value));
            }
        }

        // 9. IssueObserver
        if (p.IssueObservers)
        {
            // Adds all observer ids of the issue in one call.
            result.AddRange(await context.IssueRepository.GetObserverIds(initIssue.Id));
        }

        // 10. IssueLastAssignedObserver

        if (p.IssueLastAssignedObserver)
        {
            // Only the most recently assigned observer is added, and nothing is added if the issue
            // has none.
            Guid? lastAssignedObserverId = await context.IssueRepository.GetLastAssignedObserverId(initIssue.Id);

            if (lastAssignedObserverId != null)
            {
                result.Add((Guid)lastAssignedObserverId);
            }
        }

        // 11. IssueObserverGroup

        if (p.IssueObserverGroup)
        {
            Guid? issueObserverGroupId = await context.IssueRepository.GetIssueObserverGroupId(initIssue.Id);
            if (issueObserverGroupId.HasValue)
            {
                // The observer group is expanded to its member ids, in the same way as the
                // assignee group.
                result.AddRange(await context.PersonDAORepository.GetAllUserGroupMemberIds(issueObserverGroupId.Value));
            }
        }

        // 12. IssueReporterOrganizationalStructureManager

        if (p.IssueReporterOrganizationalStructureManager)
        {
            // The structure id may be null, and the helper then returns null without querying
            // anything.
            var issueOrgStructId = await context.IssueRepository.GetIssueReporterOrganizationalStructureId(initIssue.Id);
            // Climbs from the reporter's unit toward the root and takes the first unit that names
            // a manager.
            var managerByStructure = await GetOrgStructureManagerId_LookingUpHierarchically(issueOrgStructId);

            if (managerByStructure.HasValue)
            {
                result.Add((Guid)managerByStructure);
            }
        }

        // 13. IssueReporterOrganizationalStructureManagementUserGroup

        if (p.IssueReporterOrganizationalStructureManagementUserGroup)
        {
            var issueOrgStructId = await context.IssueRepository.GetIssueReporterOrganizationalStructureId(initIssue.Id);
            var userGroupByStructure = await GetOrgStructureManagementGroupId_LookingUpHierarchically(issueOrgStructId);
            if (userGroupByStructure.HasValue)
            {
                // The management group found by climbing the structure is replaced by its member
                // ids.
                result.AddRange(await context.PersonDAORepository.GetAllUserGroupMemberIds((Guid)userGroupByStructure));
            }
        }

        // 14. IssueReporterLocationStructureManager

        if (p.IssueReporterLocationStructureManager)
        {
            Guid? locStructureManagerId = null;
            var issueLocStructId = await context.IssueRepository.GetIssueReporterLocationStructureId(initIssue.Id);

            if (issueLocStructId.HasValue)
            {
                // The helper also accepts null, but checking here skips the call when the reporter
                // has no location.
                locStructureManagerId = await GetLocStructureManagerId_LookingUpHierarchically(issueLocStructId.Value);
            }

            if (locStructureManagerId.HasValue)
            {
                result.Add((Guid)locStructureManagerId);
            }
        }

        // 15. IssueReporterLocationStructureManagementUserGroup
        if (p.IssueReporterLocationStructureManagementUserGroup)
        {
            Guid? userGroupId = null;
            var issueLocStructId = await context.IssueRepository.GetIssueReporterLocationStructureId(initIssue.Id);
            if (issueLocStructId.HasValue)
            {
                // Same climb as the location manager above, but it looks for a managing user group
                // instead of a person.
                userGroupId = await GetLocStructureManagementGroupId_LookingUpHierarchically(issueLocStructId.Value);
            }

            if (userGroupId.HasValue)
            {
                result.AddRange(await context.PersonDAORepository.GetAllUserGroupMemberIds((Guid)userGroupId));
            }
        }

        // 16. Members of groups related to the issue reporter organizational structure

        if (p.MembersOfGroupsRelatedToIssueReporterOrganizationalStructure)
        {
            var issueOrgStructId = await context.IssueRepository.GetIssueReporterOrganizationalStructureId(initIssue.Id);

            if (issueOrgStructId.HasValue)
            {
                // A null mask becomes an empty phrase array, which disables name filtering. For
                // example, "Support;;IT" splits into the two phrases "Support" and "IT", because
                // empty entries are removed.
                var relatedGroupsIds = await GetOrgStructureRelatedGroupIds_LookingUpHierarchically(issueOrgStructId, (p.MembersOfGroupsRelatedToIssueReporterOrganizationalStructureMask ?? "").Split(";", StringSplitOptions.RemoveEmptyEntries));
                if (relatedGroupsIds.Any())
                {
                    foreach (var groupId in relatedGroupsIds)
                    {
                        // Expands each related group in turn. A person who belongs to several of
                        // these groups is added once per group until Distinct runs.
                        result.AddRange(await context.PersonDAORepository.GetAllUserGroupMemberIds(groupId));
                    }
                }
            }
        }

        // 17. UserGroupIds

        if (p.UserGroupIds != null && p.UserGroupIds.Count > 0)
        {
            foreach (var groupId in p.UserGroupIds)
            {
                // Explicit group ids from the parameters are expanded to their members without any
                // check that the groups exist.
                result.AddRange(await context.PersonDAORepository.GetAllUserGroupMemberIds(groupId));
            }
        }

        // 18. UserGroupMask

        if (!string.IsNullOrEmpty(p.UserGroupMask))
        {
            // Each non-empty piece between semicolons is treated as a separate mask.
            var masks = (p.UserGroupMask ?? "").Split(";", StringSplitOptions.RemoveEmptyEntries);
            foreach (var mask in masks)
            {
                // A fresh UserGroupService is created for every mask and scoped to this issue's
                // id. Its member ids are appended as they are returned.
                var ids = await new UserGroupService(context, callingUserService).GetMembersOfUserGroupsByMask(this.initIssue.Id, mask);
                result.AddRange(ids);
            }
        }

        // 19. People related to the context of knowledge base post

        if (p.KnowledgeBasePostRelatedPersonContexts != null && p.KnowledgeBasePostRelatedPersonContexts.Any())
        {
            // Each entry selects which people linked to the issue's knowledge base posts should be
            // added.
            foreach (var pc in p.KnowledgeBasePostRelatedPersonContexts)
            {
                Guid? personId = null;

                var cid = pc;
                // Guid.Empty acts as a marker meaning "post authors" rather than the id of a
                // stored relation context.
                if (cid == Guid.Empty)
                {
                    var issueKnowledgeBasePostRelations = (await context.IssueRelationRepository.GetIssueKnowledgeBasePostRelations(this.initIssue.Id)).Data;

                    foreach (var kbpr in issueKnowledgeBasePostRelations)
                    {
                        // A relation without a post id is looked up as Guid.Empty instead of being
                        // skipped.
                        personId = await context.KnowledgeBasePostRepository.GetKnowledgeBasePostAuthorId(kbpr.KnowledgeBasePostId ?? Guid.Empty);
                        if (personId.HasValue)
                        {
                            result.Add((Guid)personId);
                        }
                    }
                    // Moves on to the next context so that an empty id is never looked up as a
                    // context record.
                    continue;
                }

                // Loads the context record to read its system code. If no record exists,
                // FirstOrDefault gives null, none of the branches below match, and this entry adds
                // nothing.
                var personRelationContext = (await context.KnowledgeBasePostRelationContextRepository.GetAsync(pc)).Data.FirstOrDefault();

                // The contributor, editor and reviewer branches each load the issue's post
                // relations again, so one entry can trigger one relation query plus one query per
                // related post.
                if (personRelationContext?.SystemCode == KnowledgeBasePostPersonRelationContextCode.Contributor)
                {
                    var issueKnowledgeBasePostRelations = (await context.IssueRelationRepository.GetIssueKnowledgeBasePostRelations(this.initIssue.Id)).Data;

                    foreach (var kbpr in issueKnowledgeBasePostRelations)
                    {
                        var contributors = await context.KnowledgeBasePostRepository.GetKnowledgeBasePostContributorIds(kbpr.KnowledgeBasePostId ?? Guid.Empty);

                        if (contributors.Any())
                        {
                            result.AddRange(contributors);
                        }
                    }

                    continue;
                }

                if (personRelationContext?.SystemCode == KnowledgeBasePostPersonRelationContextCode.Editor)
                {
                    var issueKnowledgeBasePostRelations = (await context.IssueRelationRepository.GetIssueKnowledgeBasePostRelations(this.initIssue.Id)).Data;

                    foreach (var kbpr in issueKnowledgeBasePostRelations)
                    {
                        var editors = await context.KnowledgeBasePostRepository.GetKnowledgeBasePosEditorIds(kbpr.KnowledgeBasePostId ?? Guid.Empty);

                        if (editors.Any())
                        {
                            result.AddRange(editors);
                        }
                    }

                    continue;
                }

                // This is the last branch, so it needs no continue. A code matching none of the
                // three branches adds nobody.
                if (personRelationContext?.SystemCode == KnowledgeBasePostPersonRelationContextCode.Reviewer)
                {
                    var issueKnowledgeBasePostRelations = (await context.IssueRelationRepository.GetIssueKnowledgeBasePostRelations(this.initIssue.Id)).Data;

                    foreach (var kbpr in issueKnowledgeBasePostRelations)
                    {
                        var reviewers = await context.KnowledgeBasePostRepository.GetKnowledgeBasePostReviewerIds(kbpr.KnowledgeBasePostId ?? Guid.Empty);

                        if (reviewers.Any())
                        {
                            result.AddRange(reviewers);
                        }
                    }
                }
            }
        }

        // 20. PersonIds
        if (p.PersonIds != null && p.PersonIds.Count > 0)
        {
            // Explicit person ids are added as given, with no check that the persons exist or are
            // active.
            result.AddRange(p.PersonIds);
        }

        // 21. List of phrases for searching persons in reporter department`s job titles
        if (!string.IsNullOrEmpty(p.PersonsWithJobTitlesFromReporterDepartment))
        {
            //Searching for the reporter department
            var reporter = await context.IssueRepository.GetIssueReporterId(initIssue.Id);
            // Only the reporter's first department is used. With no reporter, or no department,
            // the string is empty and the whole option is skipped.
            string reporterDepartment = reporter.HasValue ? await context.PersonDAORepository.GetFirstPersonDepartment(reporter.Value) : string.Empty;

            if (!string.IsNullOrEmpty(reporterDepartment))
            {
                // For example, "Head;Lead" runs two searches within the reporter's department, one
                // for each phrase found in job titles.
                var jobTitles = p.PersonsWithJobTitlesFromReporterDepartment.Split(";", StringSplitOptions.RemoveEmptyEntries).ToList();

                foreach (var phrase in jobTitles)
                {
                    var persons = await context.PersonDAORepository.GetPersonIdsByDepartmentAndJobTitleSearchPhrase(reporterDepartment, phrase);
                    //Searching for persons whose job title contains current phrase
                    if (persons != null && persons.Count > 0)
                    {
                        result.AddRange(persons);
                    }
                }
            }
        }

        // 22. List of phrases for searching persons in orgStruct
        if (!string.IsNullOrEmpty(p.PersonsWithJobTitlesFromReporterOrganizationalStructure))
        {
            var jobTitles = p.PersonsWithJobTitlesFromReporterOrganizationalStructure.Split(";", StringSplitOptions.RemoveEmptyEntries).ToList();
            if (jobTitles.Any())
            {
                //Searching for the orgUnitIds.
                var issueReporterId = await context.IssueRepository.GetIssueReporterId(initIssue.Id);
                // Gets every organizational unit the reporter belongs to. With no reporter the
                // list is empty and nothing more is queried.
                List<Guid> orgUnitIds = issueReporterId.HasValue ? await context.PersonDAORepository.GetAllOrganizationalStructureIds(issueReporterId.Value) : new List<Guid>();

                if (orgUnitIds.Any())
                {
                    var completeOrgUnitIds = new List<Guid>();

                    foreach (var unit in orgUnitIds)
                    {
                        // Each unit is expanded to itself and the units below it. Overlapping
                        // subtrees can repeat units in this list, which only repeats ids in the
                        // search input.
                        completeOrgUnitIds.AddRange(await context.OrganizationalStructuresRepository.GetOrgUnitsDownwardAsync(unit));
                    }
                    foreach (var jobTitle in jobTitles)
                    {
                        // Searches all collected units at once, running one query per job title
                        // phrase.
                        var persons = await context.PersonDAORepository.GetPersonIdsInOUsAndJobTitleSearchPhrase(completeOrgUnitIds, jobTitle);

                        if (persons != null && persons.Count > 0)
                        {
                            result.AddRange(persons);
                        }
                    }
                }
            }
        }

        // Removes duplicates across all options before returning.
        return result.Distinct().ToList();
    }

    /// <summary>
    /// Returns only the persons that are named directly or resolved as single people. It uses the
    /// same logic as GetPersonIds, but drops the all-agents option and every option that yields a
    /// user group. Those group options are returned as group ids by GetUserGroupIds.
    /// IssueReporterUserGroupManager is read by neither of these two methods.
    /// </summary>
    protected async Task<List<Guid>> GetPersonIdsWithoutUserGroupsAndAllAgentsParams(WorkflowNodePersonParameters p)
    {
        var result = new List<Guid>();

        // 1. IssueAuthor
        if (p.IssueAuthor)
        {
            Guid? issueAuthorId = await context.IssueRepository.GetIssueAuthorId(this.initIssue.Id);

            if (issueAuthorId.HasValue)
            {
                result.Add((Guid)issueAuthorId);
            }
        }

        // 2. IssueReporter
        if (p.IssueReporter)
        {

            Guid? issueReporterId = await context.IssueRepository.GetIssueReporterId(initIssue.Id);
            if (issueReporterId.HasValue)
            {
                result.Add((Guid)issueReporterId);
            }
        }

        // 3. IssueAuthorManager

        if (p.IssueAuthorManager)
        {
            Guid? issueAuthorId = await context.IssueRepository.GetIssueAuthorId(this.initIssue.Id);

            if (issueAuthorId.HasValue)
            {
                // Same manager resolution as in GetPersonIds: no organization scope for the
                // author, and the role, job title and level filters come from the parameters.
                var managerId = await GetManagerId(issueAuthorId.Value, null, p.ManagerRoleIds, p.ManagerJobTitles, p.ManagerHierarchyLevel);

                if (managerId.HasValue && managerId.Value != Guid.Empty)
                {
                    result.Add((Guid)managerId);
                }
            }
        }

        // 4. IssueReporterManager

        if (p.IssueReporterManager)
        {
            Guid? reporterId = await context.IssueRepository.GetIssueReporterId(initIssue.Id);
            Guid? reporterOrganizationId = await context.IssueRepository.GetIssueReporterOrganizationId(this.initIssue.Id);

            if (reporterId.HasValue)
            {
                // The reporter's organization id scopes each step of the manager chain.
                var managerId = await GetManagerId(reporterId.Value, reporterOrganizationId, p.ManagerRoleIds, p.ManagerJobTitles, p.ManagerHierarchyLevel);

                if (managerId.HasValue && managerId.Value != Guid.Empty)
                {
                    result.Add((Guid)managerId);
                }
            }
        }

        // 5. IssueAssigneePersons

        if (p.IssueAssigneePersons)
        {
            result.AddRange(await context.PersonDAORepository.GetAllAssigneePersonIdsOfIssue(initIssue.Id));
        }

        // 6. IssueLastAssignedPerson

        if (p.IssueLastAssignedPerson)
        {
            Guid? lastAssignedPersonId = await context.PersonDAORepository.GetLastAssignedPersonIdOfIssue(initIssue.Id);

            if (lastAssignedPersonId != null)
            {
                result.Add((Guid)lastAssignedPersonId);
            }
        }

        // 7. IssueObserver
        if (p.IssueObservers)
        {
            result.AddRange(await context.IssueRepository.GetObserverIds(initIssue.Id));
        }

        // 8. IssueLastAssignedObserver

        if (p.IssueLastAssignedObserver)
        {
            Guid? lastAssignedObserverId = await context.IssueRepository.GetLastAssignedObserverId(initIssue.Id);

            if (lastAssignedObserverId != null)
            {
                result.Add((Guid)lastAssignedObserverId);
            }
        }

        // 9. IssueReporterOrganizationalStructureManager

        if (p.IssueReporterOrganizationalStructureManager)
        {
            var issueOrgStructId = await context.IssueRepository.GetIssueReporterOrganizationalStructureId(initIssue.Id);
            // Returns the person who manages the nearest unit at or above the reporter's
            // organizational unit, or null if no unit up to the root has one.
            var managerByStructure = await GetOrgStructureManagerId_LookingUpHierarchically(issueOrgStructId);

            if (managerByStructure.HasValue)
            {
                result.Add((Guid)managerByStructure);
            }
        }

        // 10. IssueReporterLocationStructureManager

        if (p.IssueReporterLocationStructureManager)
        {
            Guid? locStructureManagerId = null;
            var issueLocStructId = await context.IssueRepository.GetIssueReporterLocationStructureId(initIssue.Id);

            if (issueLocStructId.HasValue)
            {
                // Resolved only when the reporter has a location structure.
                locStructureManagerId = await GetLocStructureManagerId_LookingUpHierarchically(issueLocStructId.Value);
            }

            if (locStructureManagerId.HasValue)
            {
                result.Add((Guid)locStructureManagerId);
            }
        }

        // 11. People related to the context of knowledge base post

        if (p.KnowledgeBasePostRelatedPersonContexts != null && p.KnowledgeBasePostRelatedPersonContexts.Any())
        {
            foreach (var pc in p.KnowledgeBasePostRelatedPersonContexts)
            {
                Guid? personId = null;

                var cid = pc;
                // As in GetPersonIds, an empty context id stands for the authors of the issue's
                // related knowledge base posts.
                if (cid == Guid.Empty)
                {
                    var issueKnowledgeBasePostRelations = (await context.IssueRelationRepository.GetIssueKnowledgeBasePostRelations(this.initIssue.Id)).Data;

                    foreach (var kbpr in issueKnowledgeBasePostRelations)
                    {
                        personId = await context.KnowledgeBasePostRepository.GetKnowledgeBasePostAuthorId(kbpr.KnowledgeBasePostId ?? Guid.Empty);
                        if (personId.HasValue)
                        {
                            result.Add((Guid)personId);
                        }
                    }
                    continue;
                }

                // A missing context record matches no system code, so such an entry adds nobody.
                var personRelationContext = (await context.KnowledgeBasePostRelationContextRepository.GetAsync(pc)).Data.FirstOrDefault();

                if (personRelationContext?.SystemCode == KnowledgeBasePostPersonRelationContextCode.Contributor)
                {
                    var issueKnowledgeBasePostRelations = (await context.IssueRelationRepository.GetIssueKnowledgeBasePostRelations(this.initIssue.Id)).Data;

                    foreach (var kbpr in issueKnowledgeBasePostRelations)
                    {
                        var contributors = await context.KnowledgeBasePostRepository.GetKnowledgeBasePostContributorIds(kbpr.KnowledgeBasePostId ?? Guid.Empty);

                        if (contributors.Any())
                        {
                            result.AddRange(contributors);
                        }
                    }

                    continue;
                }

                if (personRelationContext?.SystemCode == KnowledgeBasePostPersonRelationContextCode.Editor)
                {
                    var issueKnowledgeBasePostRelations = (await context.IssueRelationRepository.GetIssueKnowledgeBasePostRelations(this.initIssue.Id)).Data;

                    foreach (var kbpr in issueKnowledgeBasePostRelations)
                    {
                        var editors = await context.KnowledgeBasePostRepository.GetKnowledgeBasePosEditorIds(kbpr.KnowledgeBasePostId ?? Guid.Empty);

                        if (editors.Any())
                        {
                            result.AddRange(editors);
                        }
                    }

                    continue;
                }

                if (personRelationContext?.SystemCode == KnowledgeBasePostPersonRelationContextCode.Reviewer)
                {
                    var issueKnowledgeBasePostRelations = (await context.IssueRelationRepository.GetIssueKnowledgeBasePostRelations(this.initIssue.Id)).Data;

                    foreach (var kbpr in issueKnowledgeBasePostRelations)
                    {
                        var reviewers = await context.KnowledgeBasePostRepository.GetKnowledgeBasePostReviewerIds(kbpr.KnowledgeBasePostId ?? Guid.Empty);

                        if (reviewers.Any())
                        {
                            result.AddRange(reviewers);
                        }
                    }
                }
            }
        }

        // 12. PersonIds

        if (p.PersonIds != null && p.PersonIds.Count > 0)
        {
            // Explicit ids are added unchanged.
            result.AddRange(p.PersonIds);
        }

        // 13. People by job titles from reporter orgDepartment

        if (!string.IsNullOrEmpty(p.PersonsWithJobTitlesFromReporterDepartment))
        {
            //Searching for the reporter department
            var reporter = await context.IssueRepository.GetIssueReporterId(initIssue.Id);
            // Uses only the reporter's first department, and an empty result skips the job title
            // search.
            string reporterDepartment = reporter.HasValue ? await context.PersonDAORepository.GetFirstPersonDepartment(reporter.Value) : string.Empty;

            if (!string.IsNullOrEmpty(reporterDepartment))
            {
                var jobTitles = p.PersonsWithJobTitlesFromReporterDepartment.Split(";", StringSplitOptions.RemoveEmptyEntries).ToList();

                foreach (var phrase in jobTitles)
                {
                    var persons = await context.PersonDAORepository.GetPersonIdsByDepartmentAndJobTitleSearchPhrase(reporterDepartment, phrase);
                    //Searching for persons whose job title contains current searchPhrase
                    if (persons != null && persons.Count > 0)
                    {
                        result.AddRange(persons);
                    }
                }
            }
        }

        // 14. People by job titles from reporter orgStructure

        if (!string.IsNullOrEmpty(p.PersonsWithJobTitlesFromReporterOrganizationalStructure))
        {
            var jobTitles = p.PersonsWithJobTitlesFromReporterOrganizationalStructure.Split(";", StringSplitOptions.RemoveEmptyEntries).ToList();
            if (jobTitles.Any())
            {
                //Searching for the orgUnitIds.
                var issueReporterId = await context.IssueRepository.GetIssueReporterId(initIssue.Id);
                List<Guid> orgUnitIds = issueReporterId.HasValue ? await context.PersonDAORepository.GetAllOrganizationalStructureIds(issueReporterId.Value) : new List<Guid>();

                if (orgUnitIds.Any())
                {
                    var completeOrgUnitIds = new List<Guid>();

                    foreach (var unit in orgUnitIds)
                    {
                        // Each of the reporter's units is expanded downward before the job title
                        // phrases are searched.
                        completeOrgUnitIds.AddRange(await context.OrganizationalStructuresRepository.GetOrgUnitsDownwardAsync(unit));
                    }
                    foreach (var jobTitle in jobTitles)
                    {
                        var persons = await context.PersonDAORepository.GetPersonIdsInOUsAndJobTitleSearchPhrase(completeOrgUnitIds, jobTitle);

                        if (persons != null && persons.Count > 0)
                        {
                            result.AddRange(persons);
                        }
                    }
                }
            }
        }

        // De-duplicates the combined list before returning.
        return result.Distinct().ToList();
    }

    /// <summary>
    /// Returns user group ids, not their members, for the group-based options: the assignee group,
    /// the observer group, the management groups found by climbing the structures, related groups,
    /// explicit group ids and group masks. Duplicates are removed before return.
    /// </summary>
    protected async Task<List<Guid>> GetUserGroupIds(WorkflowNodePersonParameters p)
    {
        var result = new List<Guid>();

        // 1. IssueAssigneeGroup

        if (p.IssueAssigneeGroup)
        {
            Guid? issueAssigneeGroupId = await context.IssueRepository.GetIssueAssigneeGroupId(initIssue.Id);
            if (issueAssigneeGroupId.HasValue)
            {
                result.Add((Guid)issueAssigneeGroupId);
            }
        }

        // 6. IssueObserverGroup

        if (p.IssueObserverGroup)
        {
            Guid? issueObserverGroupId = await context.IssueRepository.GetIssueObserverGroupId(initIssue.Id);
            if (issueObserverGroupId.HasValue)
            {
                result.Add((Guid)issueObserverGroupId);
            }
        }

        // 7. IssueReporterOrganizationalStructureManagementUserGroup

        if (p.IssueReporterOrganizationalStructureManagementUserGroup)
        {
            var issueOrgStructId = await context.IssueRepository.GetIssueReporterOrganizationalStructureId(initIssue.Id);
            // Returns the managing group of the nearest organizational unit at or above the
            // reporter's unit, or null if there is none.
            var userGroupByStructure = await GetOrgStructureManagementGroupId_LookingUpHierarchically(issueOrgStructId);
            if (userGroupByStructure.HasValue)
            {
                result.Add((Guid)userGroupByStructure);
            }
        }

        // 8. IssueReporterLocationStructureManagementUserGroup

        if (p.IssueReporterLocationStructureManagementUserGroup)
        {
            Guid? userGroupId = null;
            var issueLocStructId = await context.IssueRepository.GetIssueReporterLocationStructureId(initIssue.Id);
            if (issueLocStructId.HasValue)
            {
                // Only looked up when the reporter has a location structure id.
                userGroupId = await GetLocStructureManagementGroupId_LookingUpHierarchically(issueLocStructId.Value);
            }

            if (userGroupId.HasValue)
            {
                result.Add((Guid)userGroupId);
            }
        }

        // 9. Groups related to the issue reporter organizational structure

        if (p.MembersOfGroupsRelatedToIssueReporterOrganizationalStructure)
        {
            var issueOrgStructId = await context.IssueRepository.GetIssueReporterOrganizationalStructureId(initIssue.Id);

            if (issueOrgStructId.HasValue)
            {
                // Adds the related group ids themselves. A null mask disables name filtering,
                // exactly as in GetPersonIds.
                var relatedGroupsIds = await GetOrgStructureRelatedGroupIds_LookingUpHierarchically(issueOrgStructId, (p.MembersOfGroupsRelatedToIssueReporterOrganizationalStructureMask ?? "").Split(";", StringSplitOptions.RemoveEmptyEntries));
                if (relatedGroupsIds.Any())
                {
                    foreach (var groupId in relatedGroupsIds)
                    {
                        result.Add(groupId);
                    }
                }
            }
        }

        // 10. UserGroups

        if (p.UserGroupIds != null && p.UserGroupIds.Count > 0)
        {
            foreach (var group in p.UserGroupIds)
            {
                // Explicit group ids are passed through without checking that they exist.
                result.Add(group);
            }
        }

        // 11. UserGroupMask

        if (!string.IsNullOrEmpty(p.UserGroupMask))
        {
            var masks = (p.UserGroupMask ?? "").Split(";", StringSplitOptions.RemoveEmptyEntries);
            foreach (var mask in masks)
            {
                // Uses the group-id form of the mask lookup rather than the member form used in
                // GetPersonIds, again with a new UserGroupService per mask.
                var ids = await new UserGroupService(context, callingUserService).GetUserGroupIdsByMask(this.initIssue.Id, mask);
                result.AddRange(ids);
            }
        }

        // Removes duplicates, for example when the assignee group is also listed explicitly.
        return result.Distinct().ToList();
    }

    /// <summary>
    /// Finds a manager of the person by walking up the chain of first managers. Only one filter
    /// mode decides the result: roles, then job titles, then hierarchy level. If role filtering
    /// finds no match, it falls through to the later modes. If job title filtering finds no match,
    /// it returns null. With no filters set, the result is the direct manager. The result is either
    /// null or a non-empty id.
    /// </summary>
    protected async Task<Guid?> GetManagerId(Guid personId, Guid? organizationId, List<Guid> roleIds, string jobTitles, int? hierarchyLevel)
    {
        // The organization id, which may be null, scopes every manager lookup in this method.
        var managerIds = await context.PersonDAORepository.GetPersonManagerIds(personId, organizationId);
        // Only the first manager is followed. An empty list gives a default id, and IsValidId
        // treats that as no manager.
        Guid? managerId = (managerIds.FirstOrDefault());

        // Without a direct manager, none of the filters can apply.
        if (!IsValidId(managerId))
        {
            return null;
        }

        var tmpManagerId = managerId;

        if (roleIds != null && roleIds.Count > 0)
        {
            // Climbs until the chain ends. At each manager, it returns that manager if it holds
            // any of the requested roles. For example, if neither the direct manager nor the next
            // one up holds a matching role but the third does, the third manager's id is returned.
            while (IsValidId(tmpManagerId))
            {
                foreach (var roleId in roleIds)
                {
                    if (await this.context.PersonDAORepository.HasRole(tmpManagerId.Value, roleId))
                    {
                        return tmpManagerId;
                    }
                }

                // Moves one step up to the current manager's first manager. When the chain ends,
                // the result fails IsValidId and the loop stops.
                managerIds = await this.context.PersonDAORepository.GetPersonManagerIds(tmpManagerId.Value, organizationId); ;
                tmpManagerId = (managerIds.FirstOrDefault());
            }
        }

        if (!string.IsNullOrEmpty(jobTitles))
        {
            // Restarts from the direct manager, because the role walk may have moved tmpManagerId
            // to the end of the chain.
            tmpManagerId = managerId;

            while (IsValidId(tmpManagerId))
            {
                // The phrase list is split again at every level. A manager whose job title matches
                // any phrase is returned.
                foreach (var jobTitle in jobTitles.Split(";", StringSplitOptions.RemoveEmptyEntries).ToList())
                {
                    if (await this.context.PersonDAORepository.HasJobTitleSearchingByPhrase((Guid)tmpManagerId, jobTitle))
                    {
                        return tmpManagerId;
                    }
                }

                managerIds = await this.context.PersonDAORepository.GetPersonManagerIds(tmpManagerId.Value, organizationId);
                tmpManagerId = (managerIds.FirstOrDefault());
            }

            // A job title filter that matches no one returns null instead of falling back to the
            // hierarchy level or the direct manager.
            return null;
        }

        if (hierarchyLevel.HasValue && hierarchyLevel.Value > 0)
        {
            tmpManagerId = managerId;

            if (!tmpManagerId.HasValue || !IsValidId(tmpManagerId))
            {
                return null;
            }

            // Caps the climb at 10 levels, so a value such as 25 is treated as 10.
            int hl = hierarchyLevel.Value > 10 ? 10 : hierarchyLevel.Value;

            // Level 1 means the direct manager. Each further level adds one step up, so level 3
            // makes two steps: from the direct manager to that person's manager, then to the next
            // one.
            for (var level = hl; level > 1; level--)
            {
                managerIds = await this.context.PersonDAORepository.GetPersonManagerIds(tmpManagerId.Value, organizationId);
                var nextManagerId = managerIds.Select(x => (Guid?)x).FirstOrDefault();

                // If the chain ends early, the highest manager reached is kept. For example, level
                // 5 with only two managers above the person returns the second one.
                if (!nextManagerId.HasValue || !IsValidId(nextManagerId))
                {
                    break;
                }

                tmpManagerId = nextManagerId;
            }
            return tmpManagerId;
        }

        // With no filters, or with a role filter that found no match, the direct manager is
        // returned.
        return managerId;
    }

    /// <summary>
    /// A usable id must be present and must not be Guid.Empty.
    /// </summary>
    private static bool IsValidId(Guid? id)
    {
        return id.HasValue && id != Guid.Empty;
    }

    /// <summary>
    /// Returns the managing person of the given organizational unit or of its nearest ancestor that
    /// has one. A null start returns null, and reaching a unit with no parent without a match also
    /// returns null.
    /// </summary>
    protected async Task<Guid?> GetOrgStructureManagerId_LookingUpHierarchically(Guid? orgStructureId)
    {
        Guid? result = null;

        if (!orgStructureId.HasValue)
        {
            return result;
        }

        result = await context.OrganizationalStructuresRepository.GetOrganizationalStructureManagedById(orgStructureId.Value);

        if (result.HasValue)
        {
            return result;
        }

        // The loop ends only when a manager is found or the repository reports no parent.
        while (true)
        {
            // Replaces the current unit with its parent. Each step therefore reads one level
            // higher.
            orgStructureId = await context.OrganizationalStructuresRepository.GetOrganizationalStructureParentId(orgStructureId.Value);

            if (!orgStructureId.HasValue)
            {
                break;
            }

            result = await context.OrganizationalStructuresRepository.GetOrganizationalStructureManagedById(orgStructureId.Value);

            if (result.HasValue)
            {
                return result;
            }
        }

        return result;
    }

    /// <summary>
    /// Works like the organizational climb, but over location structures. It returns the first
    /// managing person found from the given location upward, or null.
    /// </summary>
    protected async Task<Guid?> GetLocStructureManagerId_LookingUpHierarchically(Guid? locStructureId)
    {
        Guid? result = null;

        if (!locStructureId.HasValue)
        {
            return result;
        }

        result = await context.LocationStructureRepository.GetLocationStructureManagedById(locStructureId.Value);

        if (result.HasValue)
        {
            return result;
        }

        while (true)
        {
            // Steps to the parent location. A null parent means the root has been passed without a
            // match.
            locStructureId = await context.LocationStructureRepository.GetLocationStructureParentId(locStructureId.Value);

            if (!locStructureId.HasValue)
            {
                break;
            }

            result = await context.LocationStructureRepository.GetLocationStructureManagedById(locStructureId.Value);

            if (result.HasValue)
            {
                return result;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the managing user group of the given organizational unit or of its nearest ancestor
    /// that has one, or null if no unit on the way up defines one.
    /// </summary>
    protected async Task<Guid?> GetOrgStructureManagementGroupId_LookingUpHierarchically(Guid? orgStructureId)
    {
        Guid? result = null;

        if (!orgStructureId.HasValue)
        {
            return result;
        }

        result = await context.OrganizationalStructuresRepository.GetOrganizationalStructureManagedByUserGroupId(orgStructureId.Value);

        if (result.HasValue)
        {
            return result;
        }

        while (true)
        {
            orgStructureId = await context.OrganizationalStructuresRepository.GetOrganizationalStructureParentId(orgStructureId.Value);

            if (!orgStructureId.HasValue)
            {
                break;
            }

            result = await context.OrganizationalStructuresRepository.GetOrganizationalStructureManagedByUserGroupId(orgStructureId.Value);

            if (result.HasValue)
            {
                return result;
            }
        }
        return result;
    }

    /// <summary>
    /// Location counterpart of the management group climb. The nearest location at or above the
    /// start that defines a managing user group wins.
    /// </summary>
    protected async Task<Guid?> GetLocStructureManagementGroupId_LookingUpHierarchically(Guid? locStructureId)
    {
        Guid? result = null;

        if (!locStructureId.HasValue)
        {
            return result;
        }

        result = await context.LocationStructureRepository.GetLocationStructureManagedByUserGroupId(locStructureId.Value);

        if (result.HasValue)
        {
            return result;
        }

        while (true)
        {
            locStructureId = await context.LocationStructureRepository.GetLocationStructureParentId(locStructureId.Value);

            if (!locStructureId.HasValue)
            {
                break;
            }

            result = await context.LocationStructureRepository.GetLocationStructureManagedByUserGroupId(locStructureId.Value);

            if (result.HasValue)
            {
                return result;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the user groups related to the nearest organizational unit, from the start upward,
    /// that yields any groups. With name phrases, a level counts only if at least one of its groups
    /// has a name equal to a phrase; otherwise the climb continues to the parent. For example, if
    /// the unit's groups match no phrase but the parent's do, the parent's matching groups are
    /// returned.
    /// </summary>
    protected async Task<List<Guid>> GetOrgStructureRelatedGroupIds_LookingUpHierarchically(Guid? orgStructureId, string[] groupNameMaskPharses)
    {
        var result = new List<Guid>();

        if (!orgStructureId.HasValue)
        {
            return result;
        }

        while (true)
        {
            // Replaces the result with this level's groups. The result therefore never mixes
            // groups from different levels.
            result = await context.OrganizationalStructureRelationsRepository.GetAllUserGroupIdsForOSAsync(orgStructureId.Value);

            if (result.Any())
            {
                if (groupNameMaskPharses.Any())
                {
                    var resultMatches = new List<Guid>();

                    foreach (var groupId in result)
                    {
                        foreach (var pharse in groupNameMaskPharses)
                        {
                            // Each group is compared with every phrase. A group is added once for
                            // each phrase it matches, and callers remove duplicates later.
                            if (await context.UserGroupRepository.UserGroupNameEqualsPhraseAsync(groupId, pharse))
                            {
                                resultMatches.Add(groupId);
                            }
                        }
                    }

                    if (resultMatches.Any())
                    {
                        return resultMatches;
                    }
                }
                else
                {
                    // Without phrases, the first level that has any related groups is returned as
                    // it is.
                    return result;
                }
            }

            // Moves up only when this level gave no usable groups.
            orgStructureId = await context.OrganizationalStructuresRepository.GetOrganizationalStructureParentId(orgStructureId.Value);

            if (!orgStructureId.HasValue)
            {
                break;
            }
        }

        // Reaching the root with phrases returns an empty list. Without phrases, the last level's
        // result is returned, and it is empty too, because any non-empty level would have returned
        // already.
        return groupNameMaskPharses.Any() ? new List<Guid>() : result;
    }

    /// <summary>
    /// Collects the active persons linked to the issue's configuration items through any of the
    /// given relation types. A null relation type list yields an empty result.
    /// </summary>
    protected async Task<List<Guid>> GetPersonIdsByConfigurationItemRelations(List<Guid> relationTypeIds)
    {
        var result = new List<Guid>();

        // Loads all configuration item ids of the issue, passing null as the second argument.
        var configurationItemIdsList = await context.IssueRepository.GetConfigurationItemIds(initIssue.Id, null);

        // Runs one query per relation type and configuration item pair. For example, two types and
        // three items make six repository calls.
        foreach (var relationTypeId in relationTypeIds ?? new List<Guid>())
        {
            foreach (var ciId in configurationItemIdsList ?? new List<Guid>())
            {
                // Only persons the repository reports as active for that item and relation type
                // are added.
                var ids = await context.PersonDAORepository.GetActivePersonIdsRelatedToConfigurationItem(ciId, (Guid)relationTypeId);
                foreach (var id in ids)
                {
                    result.Add(id);
                }

            }
        }

        // A person linked through several items or relation types is returned once.
        return result.Distinct().ToList();
    }
}
