/*
 * Query for an issue's block widget: the issue id plus one flag per field the widget may show. The
 * flags cover subject, category, status, priority, impact, urgency, dates, tags, the change
 * number, and the linked external issue's status, link and priority. A flag that is not sent reads
 * as false.
 */
using MediatR;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetIssueBlockWidgetQuery : BaseQuery
{
    public Guid IssueId { get; set; }
    public bool ShowIssueSubject { get; set; }
    public bool ShowIssueCategory { get; set; }
    public bool ShowIssueStatus { get; set; }
    public bool ShowJiraIssueStatus { get; set; }
    public bool ShowJiraIssueLink { get; set; }
    public bool ShowIssuePriority { get; set; }
    public bool ShowJiraIssuePriority { get; set; }
    public bool ShowIssueImpact { get; set; }
    public bool ShowIssueUrgency { get; set; }
    public bool ShowIssuCreatedDate { get; set; }
    public bool ShowIssuDueDate { get; set; }
    public bool ShowIssuDueDateSLA { get; set; }
    public bool ShowIssuSuspendedToDate { get; set; }
    public bool ShowIssuClosedDate { get; set; }
    public bool ShowIssuTags { get; set; }
    public bool ShowIssueChangeNumber { get; set; }
}
