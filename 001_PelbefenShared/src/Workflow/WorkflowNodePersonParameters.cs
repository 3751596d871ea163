namespace Pelbefen.Shared.Workflow;

using System;
using System.Collections.Generic;

/// <summary>
/// Recipient selection for a workflow node. Every flag or list that is set adds people to one
/// combined list.
/// </summary>
public class WorkflowNodePersonParameters
{
    public bool AllServiceDeskAgents { get; set; }

    /// <summary>
    ///     If <value>true</value> the author (creator) of the issue will be appended to the list.
    /// </summary>
    public bool IssueAuthor { get; set; }

    /// <summary>
    ///     If <value>true</value> the reporter of the issue will be appended to the list.
    /// </summary>
    public bool IssueReporter { get; set; }

    /// <summary>
    ///     If <value>true</value> the supervisor of issue author will be appended to the list.
    ///     The parameter has no effect if IssueAuthor is false.
    /// </summary>
    public bool IssueAuthorManager { get; set; }

    /// <summary>
    ///     If <value>true</value> the supervisor of issue reporter will be appended to the list.
    ///     The parameter has no effect if IssueReporter is false.
    /// </summary>
    public bool IssueReporterManager { get; set; }

    /// <summary>
    ///     If <value>true</value> the manager of issue reporter user group will be appended to the list.
    ///     The parameter has no effect if IssueReporterUserGroup is false.
    /// </summary>
    public bool IssueReporterUserGroupManager { get; set; }

    /// <summary>
    ///     If not null, the manager of the person (IssueReporter / IssueAuthor) with a given role will be appended to the list.
    ///     The parameter has no effect if IssueAuthor and IssueReporter are false.
    /// </summary>
    public List<Guid> ManagerRoleIds { get; set; }

    /// <summary>
    ///     If not null, the supervisor with a job title from list (comma separated) will be appended to the list.
    ///     Supervisors are found based on the structure depending on the ManagerHierarchyLevel parameter
    ///     The parameter has no effect if IssueAuthor and IssueReporter are false.
    /// </summary>
    public string ManagerJobTitles { get; set; }

    /// <summary>
    ///     The person (IssueReporter / IssueAuthor) hierarchy level related to organizational structure / location structure.
    ///     If less or equal to zero, the first parent position is taken (a direct supervisor).
    /// </summary>
    public int? ManagerHierarchyLevel { get; set; }

    /// <summary>
    ///     If <value>true</value> the people assigned to issue will be appended to the list.
    /// </summary>
    public bool IssueAssigneePersons { get; set; }

    /// <summary>
    ///     If <value>true</value> the people assigned to issue will be appended to the list.
    /// </summary>
    public bool IssueLastAssignedPerson { get; set; }

    /// <summary>
    ///     If <value>true</value> the user group to whom the issue is assigned will be appended to the list.
    /// </summary>
    public bool IssueAssigneeGroup { get; set; }

    /// <summary>
    ///     If <value>true</value> the people observing this issue will be appended to the list.
    /// </summary>
    public bool IssueObservers { get; set; }

    /// <summary>
    ///     If <value>true</value> the recent person observing this issue will be appended to the list.
    /// </summary>
    public bool IssueLastAssignedObserver { get; set; }

    /// <summary>
    ///     If <value>true</value> the user group observing the issue will be appended to the list.
    /// </summary>
    public bool IssueObserverGroup { get; set; }

    /// <summary>
    ///     Send to Organizational Structure Managers (of OS/DEP) of the CIs located in reporter departments
    /// </summary>
    public bool IssueReporterOrganizationalStructureManager { get; set; }

    /// <summary>
    ///     Send to Organizational Structure Managers (of OS/DEP) of the CIs located in reporter departments
    /// </summary>
    public bool IssueReporterOrganizationalStructureManagementUserGroup { get; set; }

    /// <summary>
    ///     Send to Location Structure Managers of the CIs located in reporter departments
    /// </summary>
    public bool IssueReporterLocationStructureManager { get; set; }
        
    /// <summary>
    ///     Send to members of User Groups being Managers of Location Structure of the CIs located in reporter departments
    /// </summary>
    public bool IssueReporterLocationStructureManagementUserGroup { get; set; }

    /// <summary>
    ///     The manually selected persons
    /// </summary>
    public List<Guid> PersonIds { get; set; }

    /// <summary>
    ///     The manually selected groups
    /// </summary>
    public List<Guid> UserGroupIds { get; set; }

    /// <summary>
    ///     User group mask with a wildcard "*" that is used to retrieve user groups listed in UserGroupIds
    /// </summary>
    public string UserGroupMask { get; set; }

    /// <summary>
    ///     Send notification to persons in relation to the issue CI
    /// </summary>
    public List<Guid> PersonsRelatedToCIRelationTypeIds { get; set; }

    /// <summary>
    ///     Send to Persons with a given job title from department related to the issue reporter
    /// </summary>
    public string PersonsWithJobTitlesFromReporterDepartment { get; set; }

    /// <summary>
    ///     Send to Persons with a given job title from organizational structure of the issue reporter
    /// </summary>
    public string PersonsWithJobTitlesFromReporterOrganizationalStructure { get; set; }

    /// <summary>
    /// Knowledge Base Post context of posts the members of which has to be informed about the Issue.
    /// The context is the value of the property "Knowledge Base Posts Context Field" for each CI related to the Issues,
    /// e.g. if the Knowledge Base Articles describe the CMDB CI, the "Knowledge Base Posts Context Field" is the ID of the CI,
    /// and the person's context in the Knowledge Base is also the CI ID.
    /// </summary>
    public List<Guid> KnowledgeBasePostRelatedPersonContexts { get; set; }

    /// <summary>
    /// The Mask property below narrows which groups are matched.
    /// </summary>
    public bool MembersOfGroupsRelatedToIssueReporterOrganizationalStructure { get; set; }

    public string MembersOfGroupsRelatedToIssueReporterOrganizationalStructureMask { get; set; }
}
