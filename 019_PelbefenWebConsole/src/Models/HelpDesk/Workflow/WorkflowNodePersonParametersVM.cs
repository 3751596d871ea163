/*
 * Edits the set of people a workflow node targets. Independent flags pick ticket-related roles. Id
 * lists and text masks name people or groups directly. A manager selector keeps one of three ways
 * to find a manager: role ids, job titles or hierarchy level. The copying constructor fills the
 * model from stored parameters and infers which manager mode was used. GetDto turns it back into a
 * DTO after clearing the two manager fields the chosen mode does not use, so only one manager
 * criterion is ever sent.
 */
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public class WorkflowNodePersonParametersVM
    {
        /// <summary>
        /// Each bool switches on one group of people. The flags do not exclude each other, and both
        /// the constructor and GetDto pass them through unchanged.
        /// </summary>
        [Display(Name = "All agents (role)")]
        public bool AllServiceDeskAgents { get; set; }
        [Display(Name = "Issue author")]
        public bool IssueAuthor { get; set; }
        [Display(Name = "Issue reporter")]
        public bool IssueReporter { get; set; }
        [Display(Name = "Ticket Author's Manager")]
        public bool IssueAuthorManager { get; set; }
        [Display(Name = "Reporter’s Manager")]
        public bool IssueReporterManager { get; set; }
        [Display(Name = "Issue reporter user group manager")]
        public bool IssueReporterUserGroupManager { get; set; }

        /// <summary>
        /// Decides which of the three fields below GetDto keeps. Its default is ManagerRoleIds,
        /// since that is the enum's first member.
        /// </summary>
        [Display(Name = "Manager parameter")]
        public ManagerParameterType ManagerParameter { get; set; }

        [Display(Name = "Manager roles")]
        public List<Guid> ManagerRoleIds { get; set; }
        [Display(Name = "Manager job titles")]
        public string ManagerJobTitles { get; set; }
        /// <summary>
        /// Range accepts null, so an empty level is valid. A bound value of 0 or 11 fails
        /// validation.
        /// </summary>
        [Range(1, 10)]
        [Display(Name = "Manager hierarchy level")]
        public int? ManagerHierarchyLevel { get; set; }

        [Display(Name = "All current ticket assignees")]
        public bool IssueAssigneePersons { get; set; }
        [Display(Name = "Last assigned assignee")]
        public bool IssueLastAssignedPerson { get; set; }
        [Display(Name = "Members of the assigned support group")]
        public bool IssueAssigneeGroup { get; set; }
        [Display(Name = "All current observers of the ticket")]
        public bool IssueObservers { get; set; }
        [Display(Name = "Last assigned observer")]
        public bool IssueLastAssignedObserver { get; set; }
        [Display(Name = "Members of the assigned observer group")]
        public bool IssueObserverGroup { get; set; }
        [Display(Name = "Manager of the requester's organizational unit")]
        public bool IssueReporterOrganizationalStructureManager { get; set; }
        [Display(Name = "Members of the user group managing the requester's organizational unit")]
        public bool IssueReporterOrganizationalStructureManagementUserGroup { get; set; }
        [Display(Name = "Manager of the requester's location unit")]
        public bool IssueReporterLocationStructureManager { get; set; }
        [Display(Name = "Members of the user group managing the requester's location unit")]
        public bool IssueReporterLocationStructureManagementUserGroup { get; set; }

        [Display(Name = "Members of user groups related to the requester's organizational unit")]
        public bool MembersOfGroupsRelatedToIssueReporterOrganizationalStructure { get; set; }
        [Display(Name = "Mask of member group names related to the issue reporter organizational structure")]
        public string MembersOfGroupsRelatedToIssueReporterOrganizationalStructureMask { get; set; }

        /// <summary>
        /// These lists and strings may be null. They are copied in and handed to the DTO as they
        /// are, with no check here.
        /// </summary>
        [Display(Name = "Selected people")]
        public List<Guid> PersonIds { get; set; }
        [Display(Name = "Members of selected user groups")]
        public List<Guid> UserGroupIds { get; set; }
        [Display(Name = "User group name mask")]
        public string UserGroupMask { get; set; }
        [Display(Name = "People related to the ticket's configuration items by the selected relationship")]
        public List<Guid> PersonsRelatedToCIRelationTypeIds { get; set; }
        [Display(Name = "People with job titles in the requester's department")]
        public string PersonsWithJobTitlesFromReporterDepartment { get; set; }
        [Display(Name = "People with job titles in the requester's organizational unit")]
        public string PersonsWithJobTitlesFromReporterOrganizationalStructure { get; set; }
        [Display(Name = "People by role in the knowledge base article linked to the ticket")]
        public List<Guid> KnowledgeBasePostRelatedPersonContexts { get; set; }

        /// <summary>
        /// Each member names the one manager field that GetDto keeps. The numeric order matters,
        /// because member zero is the value of an unset ManagerParameter.
        /// </summary>
        public enum ManagerParameterType
        {
            ManagerRoleIds,
            ManagerJobTitles,
            ManagerHierarchyLevel,
        }

        /// <summary>
        /// Leaves every flag false, every list and string null, and ManagerParameter at
        /// ManagerRoleIds. This is the empty "no one selected" state that the node models start
        /// from.
        /// </summary>
        public WorkflowNodePersonParametersVM()
        {
        }

        /// <summary>
        /// Copies stored parameters field for field. The only derived value is ManagerParameter.
        /// </summary>
        public WorkflowNodePersonParametersVM(WorkflowNodePersonParameters p)
        {
            AllServiceDeskAgents = p.AllServiceDeskAgents;
            IssueAuthor = p.IssueAuthor;
            IssueReporter = p.IssueReporter;
            IssueAuthorManager = p.IssueAuthorManager;
            IssueReporterManager = p.IssueReporterManager;
            IssueReporterUserGroupManager = p.IssueReporterUserGroupManager;

            ManagerRoleIds = p.ManagerRoleIds;
            ManagerJobTitles = p.ManagerJobTitles;
            ManagerHierarchyLevel = p.ManagerHierarchyLevel;

            // The manager mode is chosen by precedence: role ids, then job titles, then level. For
            // example, an empty role list, null titles and level 3 fail the first two tests and
            // select ManagerHierarchyLevel. A non-empty role list wins even when titles are also
            // set.
            if (ManagerRoleIds != null && ManagerRoleIds.Any())
            {
                ManagerParameter = ManagerParameterType.ManagerRoleIds;
            }
            else if (!string.IsNullOrEmpty(ManagerJobTitles))
            {
                ManagerParameter = ManagerParameterType.ManagerJobTitles;
            }
            else if (ManagerHierarchyLevel > 0)
            {
                // A null level compares as not greater than zero. If none of the three is filled,
                // ManagerParameter keeps its default ManagerRoleIds.
                ManagerParameter = ManagerParameterType.ManagerHierarchyLevel;
            }

            IssueAssigneePersons = p.IssueAssigneePersons;
            IssueLastAssignedPerson = p.IssueLastAssignedPerson;
            IssueAssigneeGroup = p.IssueAssigneeGroup;
            IssueObservers = p.IssueObservers;
            IssueLastAssignedObserver = p.IssueLastAssignedObserver;
            IssueObserverGroup = p.IssueObserverGroup;
            IssueReporterOrganizationalStructureManager = p.IssueReporterOrganizationalStructureManager;
            IssueReporterOrganizationalStructureManagementUserGroup = p.IssueReporterOrganizationalStructureManagementUserGroup;
            IssueReporterLocationStructureManager = p.IssueReporterLocationStructureManager;
            IssueReporterLocationStructureManagementUserGroup = p.IssueReporterLocationStructureManagementUserGroup;
            PersonIds = p.PersonIds;
            UserGroupIds = p.UserGroupIds;
            UserGroupMask = p.UserGroupMask;
            PersonsRelatedToCIRelationTypeIds = p.PersonsRelatedToCIRelationTypeIds;
            PersonsWithJobTitlesFromReporterDepartment = p.PersonsWithJobTitlesFromReporterDepartment;
            PersonsWithJobTitlesFromReporterOrganizationalStructure = p.PersonsWithJobTitlesFromReporterOrganizationalStructure;
            KnowledgeBasePostRelatedPersonContexts = p.KnowledgeBasePostRelatedPersonContexts;
            MembersOfGroupsRelatedToIssueReporterOrganizationalStructure = p.MembersOfGroupsRelatedToIssueReporterOrganizationalStructure;
            MembersOfGroupsRelatedToIssueReporterOrganizationalStructureMask = p.MembersOfGroupsRelatedToIssueReporterOrganizationalStructureMask;
        }

        /// <summary>
        /// Not a pure read. Before building the DTO, it sets the two manager fields outside the
        /// chosen mode to null on this instance, so later reads of the model see them cleared.
        /// </summary>
        public WorkflowNodePersonParametersDto GetDto()
        {
            // Example: with ManagerParameter at ManagerJobTitles and a role list left over from an
            // earlier choice, the role list and level become null and only the titles reach the
            // DTO.
            if (ManagerParameter is ManagerParameterType.ManagerRoleIds)
            {
                ManagerJobTitles = null;
                ManagerHierarchyLevel = null;
            }
            else if (ManagerParameter is ManagerParameterType.ManagerJobTitles)
            {
                ManagerRoleIds = null;
                ManagerHierarchyLevel = null;
            }
            else if (ManagerParameter is ManagerParameterType.ManagerHierarchyLevel)
            {
                ManagerRoleIds = null;
                ManagerJobTitles = null;
            }
            else
            {
                // Runs only for a value outside the three named members, and then clears all three
                // manager fields.
                ManagerRoleIds = null;
                ManagerJobTitles = null;
                ManagerHierarchyLevel = null;
            }


            // Every other field is copied straight across, so the DTO mirrors the model apart from
            // the manager clean-up above.
            return new WorkflowNodePersonParametersDto()
            {
                AllServiceDeskAgents = AllServiceDeskAgents,
                IssueAuthor = IssueAuthor,
                IssueReporter = IssueReporter,
                IssueAuthorManager = IssueAuthorManager,
                IssueReporterManager = IssueReporterManager,
                IssueReporterUserGroupManager = IssueReporterUserGroupManager,

                ManagerRoleIds = ManagerRoleIds,
                ManagerJobTitles = ManagerJobTitles,
                ManagerHierarchyLevel = ManagerHierarchyLevel,

                IssueAssigneePersons = IssueAssigneePersons,
                IssueLastAssignedPerson = IssueLastAssignedPerson,
                IssueAssigneeGroup = IssueAssigneeGroup,
                IssueObservers = IssueObservers,
                IssueLastAssignedObserver = IssueLastAssignedObserver,
                IssueObserverGroup = IssueObserverGroup,
                IssueReporterOrganizationalStructureManager = IssueReporterOrganizationalStructureManager,
                IssueReporterOrganizationalStructureManagementUserGroup = IssueReporterOrganizationalStructureManagementUserGroup,
                IssueReporterLocationStructureManager = IssueReporterLocationStructureManager,
                IssueReporterLocationStructureManagementUserGroup = IssueReporterLocationStructureManagementUserGroup,
                PersonIds = PersonIds,
                UserGroupIds = UserGroupIds,
                UserGroupMask = UserGroupMask,

                PersonsRelatedToCIRelationTypeIds = PersonsRelatedToCIRelationTypeIds,
                PersonsWithJobTitlesFromReporterDepartment = PersonsWithJobTitlesFromReporterDepartment,
                PersonsWithJobTitlesFromReporterOrganizationalStructure = PersonsWithJobTitlesFromReporterOrganizationalStructure,
                KnowledgeBasePostRelatedPersonContexts = KnowledgeBasePostRelatedPersonContexts,

                MembersOfGroupsRelatedToIssueReporterOrganizationalStructure = MembersOfGroupsRelatedToIssueReporterOrganizationalStructure,
                MembersOfGroupsRelatedToIssueReporterOrganizationalStructureMask = MembersOfGroupsRelatedToIssueReporterOrganizationalStructureMask
            };
        }
    }


}
