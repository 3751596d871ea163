/*
 * List query for stage-action widget rows, with optional issue and workflow ids and three
 * non-nullable state flags that are false when omitted.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.HelpDesk.Workflow;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

public class GetIssueWorkflowStageActionWidgetDataListQuery : BaseListQuery
{
    public Guid? IssueId { get; set; }
    public Guid? WorkflowId { get; set; }
    public bool Processed { get; set; }
    public bool Canceled { get; set; }
    public bool Pending { get; set; }
}
