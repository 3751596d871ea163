using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow;

/// <summary>
/// Selects who receives a form or approval. The flags and lists add recipients together.
/// </summary>
public class WorkflowNodePersonParametersDto
{
    /// <summary>
    /// All service desk agents.
    /// </summary>
    public bool AllServiceDeskAgents { get; set; }
    /// <summary>
    /// Author of the issue.
    /// </summary>
    public bool IssueAuthor { get; set; }
    /// <summary>
    /// Reporter of the issue.
    /// </summary>
    public bool IssueReporter { get; set; }
    /// <summary>
    /// Location structure managers of the issue author.
    /// </summary>
    public bool IssueAuthorManager { get; set; }
    /// <summary>
    /// Location structure managers of the issue reporter.
    /// </summary>
    public bool IssueReporterManager { get; set; }
    /// <summary>
    /// Members of user group for location structure management that are linked to location of the issue reporter.
    /// </summary>
    public bool IssueReporterUserGroupManager { get; set; }
    /// <summary>
    /// Managers at the reporter's organizational structure defined by <see cref="ManagerRoleIds"/> or <see cref="ManagerJobTitles"/>.
    /// </summary>
    public List<Guid> ManagerRoleIds { get; set; }
    /// <summary>
    /// Job titles are given as one string, not a list.
    /// </summary>
    public string ManagerJobTitles { get; set; }
    /// <summary>
    /// Hierarchy the manager must be in.
    /// </summary>
    /// <remarks>
    /// 0 = first-level manager 
    /// </remarks>
    public int? ManagerHierarchyLevel { get; set; }
    /// <summary>
    /// Issue assignee persons.
    /// </summary>
    public bool IssueAssigneePersons { get; set; }
    /// <summary>
    /// Last assigned person.
    /// </summary>
    public bool IssueLastAssignedPerson { get; set; }
    /// <summary>
    /// Issue observer persons.
    /// </summary>
    public bool IssueObservers { get; set; }
    /// <summary>
    /// Last assigned observer.
    /// </summary>
    public bool IssueLastAssignedObserver { get; set; }
    /// <summary>
    /// Issue assignee user group.
    /// </summary>
    public bool IssueAssigneeGroup { get; set; }
    /// <summary>
    /// Issue observer user group.
    /// </summary>
    public bool IssueObserverGroup { get; set; }

    /// <summary>
    /// Organizational structure managers of the issue reporter.
    /// </summary>
    public bool IssueReporterOrganizationalStructureManager { get; set; }
    /// <summary>
    /// Members of user group for organizational structure management that are linked to organizational structure of the issue reporter.
    /// </summary>
    public bool IssueReporterOrganizationalStructureManagementUserGroup { get; set; }
    /// <summary>
    /// Location structure managers of Issue reporter location structure.
    /// </summary>
    public bool IssueReporterLocationStructureManager { get; set; }
    /// <summary>
    /// Members of user group for location structure management that are linked to location of the issue reporter.
    /// </summary>
    public bool IssueReporterLocationStructureManagementUserGroup { get; set; }
    /// <summary>
    /// Members of groups related to Issue reporter organizational structure.
    /// </summary>
    public bool MembersOfGroupsRelatedToIssueReporterOrganizationalStructure { get; set; }
    /// <summary>
    /// Filter mask for MembersOfGroupsRelatedToIssueReporterOrganizationalStructure to enable filtering groups.
    /// </summary>
    public string MembersOfGroupsRelatedToIssueReporterOrganizationalStructureMask { get; set; }

    /// <summary>
    /// <seealso cref="Pelbefen.Model.Core.Person.PersonTranslation.Id"/>
    /// </summary>
    public List<Guid> PersonIds { get; set; }

    /// <summary>
    /// <seealso cref="Pelbefen.Model.Core.Person.UserGroupTranslation.Id"/>
    /// </summary>
    public List<Guid> UserGroupIds { get; set; }

    /// <summary>
    /// Text mask for user groups.
    /// </summary>
    public string UserGroupMask { get; set; }

    /// <summary>
    /// Persons related (direct or inherited) to Ci belongs to selected CiClasses for selected relationTypes.
    /// </summary>
    public List<Guid> PersonsRelatedToCIRelationTypeIds { get; set; }

    /// <summary>
    /// Persons in reporters Department with particular JobTitles.
    /// </summary>
    public string PersonsWithJobTitlesFromReporterDepartment { get; set; }

    /// <summary>
    /// Persons in reporters OrganizationalStructure with particular JobTitles.
    /// </summary>
    public string PersonsWithJobTitlesFromReporterOrganizationalStructure { get; set; }

    /// <summary>
    /// Knowledge base contexts whose related persons are included.
    /// </summary>
    public List<Guid> KnowledgeBasePostRelatedPersonContexts { get; set; }
}
