/*
 * Query for an issue's persons widget: the issue id and one flag per person-related field the
 * widget may show. Every flag is a plain bool, so any flag not sent reads as false.
 */
using MediatR;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetIssuePersonsWidgetQuery : BaseQuery
{
    public Guid IssueId { get; set; }
    /// <summary>
    /// Flags from here through ShowIssueReporterOrganizationAllContacts cover the reporter side.
    /// This includes organization and company, login and group, contact details, location and
    /// organizational structures with full paths, and organization contacts.
    /// </summary>
    public bool ShowIssueReporterOrganization { get; set; }
    public bool ShowIssueReporterCompany { get; set; }
    public bool ShowIssueReporter { get; set; }
    public bool ShowJiraIssueTransferredBy { get; set; }
    /// <summary>
    /// Service recipient flag; its email, phone number and location path have separate flags
    /// further down.
    /// </summary>
    public bool ShowIssueServiceRecipient { get; set; }
    public bool ShowIssueReporterUserGroup { get; set; }
    public bool ShowIssueReporterUserLogin { get; set; }
    public bool ShowIssueReporterEmail { get; set; }
    public bool ShowIssueReporterPhoneNumber { get; set; }
    public bool ShowIssueReporterAddress { get; set; }
    public bool ShowIssueReporterOrganizationsList { get; set; }
    public bool ShowIssueReporterLocationStructure { get; set; }
    public bool ShowIssueReporterLocationStructureFullPath { get; set; }
    public bool ShowIssueReporterLocationStructureAddress { get; set; }
    public bool ShowIssueReporterOrganizationalStructure { get; set; }
    public bool ShowIssueReporterOrganizationalStructureFullPath { get; set; }
    public bool ShowIssueReporterOrganizationContacts { get; set; }
    public bool ShowIssueReporterOrganizationAllContacts { get; set; }
    /// <summary>
    /// These three flags add the service recipient's email, phone number and full location path.
    /// </summary>
    public bool ShowIssueServiceRecipientEmail { get; set; }
    public bool ShowIssueServiceRecipientPhoneNumber { get; set; }
    public bool ShowIssueServiceRecipientLocationStructureFullPath { get; set; }
    /// <summary>
    /// From here the flags cover the communication channel, the author and its agent, related
    /// persons, and assignee and observer groups.
    /// </summary>
    public bool ShowIssueCommunicationChannel { get; set; }
    public bool ShowIssueAuthor { get; set; }
    public bool ShowIssueAuthorAgent { get; set; }
    public bool ShowIssueRelatedPersons { get; set; }
    public bool ShowIssueAssigneeGroups { get; set; }
    public bool ShowIssueObserverGroups { get; set; }
    /// <summary>
    /// These three flags cover the recipient mail lists, with Bcc and Cc switched on separately.
    /// </summary>
    public bool ShowRecipientMails { get; set; }
    public bool ShowRecipientMailsBcc { get; set; }
    public bool ShowRecipientMailsCc { get; set; }
}
