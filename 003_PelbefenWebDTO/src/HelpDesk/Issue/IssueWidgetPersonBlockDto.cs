/*
 * Read-side data about the people linked to one issue. The main class is a BaseDto whose flat
 * members describe the reporter, the service recipient, the author and author agent, the assignee
 * group and the mail recipients. Nested lists hold the reporter's organization persons and
 * contacts, the related persons and the observer groups. The four element types used by those
 * lists are declared after it in this file and hold only plain values.
 */
using Pelbefen.Web.DTO.Common;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Issue;

/// <summary>
/// IssueId and IssueIsActive are the only non-nullable members here. Every other member can be null
/// when its part is not filled.
/// </summary>
public class IssueWidgetPersonBlockDto : BaseDto
{
    public Guid IssueId { get; set; }
    public Guid? IssueTypeCode { get; set; }
    public bool IssueIsActive { get; set; }
    public Guid? ReporterId { get; set; }
    /// <summary>
    /// The transfer person has its own id and full name, kept apart from the reporter's.
    /// </summary>
    public Guid? JiraTransferredById { get; set; }
    public string? ReporterFullName { get; set; }
    public string? JiraTransferredByFullName { get; set; }
    public string? ReporterEmail { get; set; }
    public string? ReporterUserLogin { get; set; }
    public string? ReporterEmailAddress { get; set; }
    public string? ReporterPhoneNumbers { get; set; }
    public string? ReporterAddress { get; set; }
    /// <summary>
    /// Each element holds one organization-person entry of the reporter, with its own organization,
    /// job and manager values.
    /// </summary>
    public List<OrganizationPersonIssueWidgetDto>? ReporterOrganizationPersons { get; set; }
    public string? ReporterLocationStructureName { get; set; }
    public string? ReporterLocationStructureFullPathName { get; set; }
    public string? ReporterLocationStructureAddress { get; set; }
    public string? ReporterOrganizationalStructureName { get; set; }
    public string? ReporterOrganizationalStructureFullPathName { get; set; }
    /// <summary>
    /// Both contact lists use ContactIssueWidgetDto as their element type and are filled
    /// independently of each other.
    /// </summary>
    public List<ContactIssueWidgetDto>? ReporterOrganizationContacts { get; set; }
    public List<ContactIssueWidgetDto>? ReporterOrganizationAllContacts { get; set; }
    public Guid? ReporterOrganizationId { get; set; }
    public string? ReporterOrganizationName { get; set; }
    public string? ReporterCompany { get; set; }

    /// <summary>
    /// The service recipient members are separate from the reporter ones, so both can be set for
    /// the same issue.
    /// </summary>
    public Guid? ServiceRecipientId { get; set; }
    public string? ServiceRecipientFullName { get; set; }
    public string? ServiceRecipientEmail { get; set; }
    public string? ServiceRecipientPhoneNumber { get; set; }
    public string? ServiceRecipientLocationStructureFullPath { get; set; }
    public Guid? ReporterUserGroupId { get; set; }
    public string? ReporterUserGroupName { get; set; }
    public string? CommunicationChannelName { get; set; }
    public Guid? AuthorId { get; set; }
    public string? AuthorFullName { get; set; }
    public string? AuthorEmail { get; set; }
    /// <summary>
    /// Here AuthorAgentId is a Guid, grouped with the agent's name, IP address, network name and
    /// asset id.
    /// </summary>
    public Guid? AuthorAgentId { get; set; }
    public string? AuthorAgentName { get; set; }
    public string? AuthorIPAddress { get; set; }
    public string? AuthorAgentNetworkName { get; set; }
    public Guid? AuthorAgentAssetId { get; set; }
    /// <summary>
    /// Each related person carries only an id and a nullable full name.
    /// </summary>
    public List<PersonIssueWidgetDto>? RelatedPersons { get; set; }


    public Guid? AssigneeGroupId { get; set; }
    public string? AssigneeGroupName { get; set; }
    /// <summary>
    /// The observer groups form a list, unlike the single assignee group id and name above them.
    /// </summary>
    public List<UserGroupWidgetDto>? ObserverGroups { get; set; }

    /// <summary>
    /// The three recipient members are plain strings, not lists, and this type does not define
    /// their internal format.
    /// </summary>
    public string? RecipientMails { get; set; }
    public string? RecipientMailsBcc { get; set; }
    public string? RecipientMailsCc { get; set; }
}

/// <summary>
/// Element type of ReporterOrganizationPersons. Its strings are non-nullable but have no
/// initializers, so they start as null. ManagerId is nullable and pairs with ManagerFullName.
/// </summary>
public class OrganizationPersonIssueWidgetDto
{
    public string OrganizationName { get; set; }
    public string OrganizationalStructureName { get; set; }
    public string JobTitle { get; set; }
    public string Department { get; set; }
    public string Location { get; set; }
    public string Company { get; set; }
    public string CostCenter { get; set; }
    public Guid? ManagerId { get; set; }
    public string ManagerFullName { get; set; }
}

/// <summary>
/// Element type of both reporter contact lists. Every member, including Id, is nullable.
/// </summary>
public class ContactIssueWidgetDto
{
    public Guid? Id { get; set; }
    public string? Name { get; set; }
    public string? EmailAddress { get; set; }
    public string? MobilePhone { get; set; }
    public string? StationaryPhone { get; set; }
}

/// <summary>
/// Element type of RelatedPersons: a non-nullable id with an optional full name.
/// </summary>
public class PersonIssueWidgetDto
{
    public Guid Id { get; set; }
    public string? FullName { get; set; }
}

/// <summary>
/// Element type of ObserverGroups: a non-nullable id with an optional name.
/// </summary>
public class UserGroupWidgetDto
{
    public Guid Id { get; set; }
    public string? Name { get; set; }
}
