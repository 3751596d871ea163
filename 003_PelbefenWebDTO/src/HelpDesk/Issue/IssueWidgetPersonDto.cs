/*
 * Flat read-side data about the people of one issue. It is a BaseDto with a non-nullable Id and a
 * ReporterAbsent flag that defaults to false; every other member is nullable. Unlike
 * IssueWidgetPersonBlockDto, it holds the reporter's organization-person details as single
 * ReporterOP-prefixed values instead of a list. It also holds one observer group id and name
 * instead of a list of groups.
 */
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue;

public class IssueWidgetPersonDto : BaseDto
{
    public Guid Id { get; set; }

    public Guid? ReporterOrganizationId { get; set; }
    public string? ReporterOrganizationName { get; set; }
    public Guid? ReporterId { get; set; }

    public string? ReporterName { get; set; }
    public bool ReporterAbsent { get; set; }
    public string? ReporterEmailAddress { get; set; }
    public string? ReporterPhoneNumbers { get; set; }
    public string? ReporterAddress { get; set; }
    /// <summary>
    /// The ReporterOP-prefixed members flatten one organization-person entry into single values,
    /// including its manager's id and full name.
    /// </summary>
    public string? ReporterOPOrganizationName { get; set; }
    public string? ReporterOPOrganizationalStructureName { get; set; }
    public string? ReporterOPJobTitle { get; set; }
    public Guid? ReporterOPManagerId { get; set; }
    public string? ReporterOPManagerFullName { get; set; }
    public string? ReporterOPLocationStructureName { get; set; }
    public string? ReporterOPDepartment { get; set; }
    public string? ReporterOPLocation { get; set; }
    public string? ReporterOPCompany { get; set; }
    /// <summary>
    /// The communication channel has both an id and a separate system code, each a nullable Guid,
    /// plus its name.
    /// </summary>
    public Guid? CommunicationChannelId { get; set; }
    public Guid? CommunicationChannelSystemCode { get; set; }
    public string? CommunicationChannelName { get; set; }
    public Guid? AuthorId { get; set; }

    public string? AuthorName { get; set; }
    public string? AuthorEmail { get; set; }
    public Guid? AuthorAgentId { get; set; }
    public string? AuthorIPAddress { get; set; }
    public string? AuthorAgentNetworkName { get; set; }
    public Guid? AssigneeGroupId { get; set; }
    public string? AssigneeGroupName { get; set; }
    public Guid? ObserverGroupId { get; set; }
    public string? ObserverGroupName { get; set; }
}
