/*
 * Main issue list query with optional filters on related issues, issue type or its system code,
 * context, cost center, asset and configuration item. It also filters by reporter, author,
 * assignee and report grouping. It adds flags for own issues, open issues only and edit mode, plus
 * a creation-time bound.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.CodeDom;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetIssueListQuery : BaseListQuery
{
    public Guid? AssignedToIssueId { get; set; }
    public Guid? ParentOfIssueId { get; set; }
    public Guid? IsueTypeSystemCode { get; set; }
    public Guid? AssignedToIssueContextId { get; set; }
    /// <summary>
    /// Non-nullable bools default to false, so omitting MyIssues or OnlyOpenIssues sends false.
    /// </summary>
    public bool MyIssues { get; set; }
    public Guid? CostCenterId { get; set; }
    public Guid? IssueTypeId { get; set; }
    public Guid? AssetId { get; set; }
    public Guid? ConfigurationItemId { get; set; }
    public Guid? IssueReporterId { get; set; }
    public Guid? IssueReporterOrganizationId { get; set; }
    public Guid? IssueAuthorId { get; set; }
    public Guid? IssueAssigneePersonId { get; set; }
    public Guid? ReportId { get; set; }
    public string ReportGroupingObjectId { get; set; }
    public string ReportSubGroupingObjectId { get; set; }
    public string ColumnName { get; set; }
    public bool OnlyOpenIssues { get; set; }
    public DateTime? CreatedLaterThan { get; set; }
    public bool IsToEdit { get; set; }
}
