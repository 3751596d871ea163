/*
 * List query for issue approvals with optional issue and person ids and two state flags.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.HelpDesk.Workflow;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

public class GetIssueApprovalListQuery : BaseListQuery
{
    public Guid? IssueId { get; set; }
    public Guid? PersonId { get; set; }
    /// <summary>
    /// Nullable, unlike ExcludeForClosedOrConfirmedIssues, which is false when omitted.
    /// </summary>
    public bool? NotApprovedOrRejectedOrCanceled { get; set; }
    public bool ExcludeForClosedOrConfirmedIssues { get; set; }
}
