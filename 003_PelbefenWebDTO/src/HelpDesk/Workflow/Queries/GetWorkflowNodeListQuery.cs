/*
 * List query for workflow nodes, with an optional workflow id and an OnlyStages flag that is false
 * when omitted.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.HelpDesk.Workflow;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

public class GetWorkflowNodeListQuery : BaseListQuery
{
    public Guid? WorkflowId { get; set; }
    public bool OnlyStages { get; set; }
}
