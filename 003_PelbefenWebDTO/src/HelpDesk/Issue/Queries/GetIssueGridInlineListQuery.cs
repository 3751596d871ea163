/*
 * Query for the inline issue grid. It combines optional id filters, report grouping keys and an
 * explicit issue id list with search text, a creation-time bound, a row limit and a view
 * definition.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetIssueGridInlineListQuery : BaseListQuery
{
    public Guid? IssueTypeId { get; set; }
    public Guid? AssetId { get; set; }
    public Guid? ConfigurationItemId { get; set; }
    public Guid? IssueReporterId { get; set; }
    public Guid? IssueReporterOrganizationId { get; set; }
    public Guid? IssueAuthorId { get; set; }
    public Guid? IssueAssigneePersonId { get; set; }
    public Guid? ReportId { get; set; }
    /// <summary>
    /// Grouping keys are strings, not Guids, so they can hold whatever value the report groups by.
    /// </summary>
    public string ReportGroupingObjectId { get; set; }
    public string ReportSubGroupingObjectId { get; set; }
    public string ColumnName { get; set; }
    public bool OnlyOpenIssues { get; set; }
    /// <summary>
    /// Nullable, so a missing value stays null instead of becoming a limit of zero.
    /// </summary>
    public int? Top { get; set; }
    public List<Guid> IssueIds { get; set; }  
    public string GlobalSearch { get; set; }
    public DateTime? CreatedLaterThan { get; set; }
    public Guid? ViewDefinitionId { get; set; }
}
