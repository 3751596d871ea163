/*
 * List query for workflow stages, with an optional workflow id.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.HelpDesk.Workflow;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

public class GetWorkflowStageListQuery : BaseListQuery
{
    public Guid? WorkflowId { get; set; }
}
