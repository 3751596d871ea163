/*
 * List query for issue workflow forms; the issue id, the person id and the NotFilledOrCanceled
 * flag are all nullable.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.HelpDesk.Workflow;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

public class GetIssueWorkflowFormListQuery : BaseListQuery
{
    public Guid? IssueId { get; set; }
    public Guid? PersonId { get; set; }
    public bool? NotFilledOrCanceled { get; set; }
}
