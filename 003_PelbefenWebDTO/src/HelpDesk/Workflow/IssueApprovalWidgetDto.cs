/*
 * Compact approval item for a widget, with issue details given as display strings and
 * configuration items and assets as string lists. Unlike the other approval DTOs, it does not
 * derive from BaseDto.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow;

public class IssueApprovalWidgetDto
{
    public Guid Id { get; set; }
    /// <summary>
    /// Nullable here, unlike CreatedDate in IssueApprovalDto.
    /// </summary>
    public DateTime? CreatedDate { get; set; }
    public Guid? IssueId { get; set; }
    public Guid? IssueTypeId { get; set; }
    public Guid? IssueTypeCode { get; set; }
    public string IssueReporterFullName { get; set; }
    public string IssueServiceRecipientFullName { get; set; }
    public string IssueSubject { get; set; }
    public string IssueNumber { get; set; }
    public string IssueCategoryName { get; set; }
    public string IssueStatusName { get; set; }

    public string WorkflowStageName { get; set; }

    public List<string> ConfigurationItems { get; set; }
    public List<string> Assets { get; set; }
}
