/*
 * List query for workflow connections, with an optional workflow id.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

public class GetWorkflowConnectionListQuery : BaseListQuery
{
    public Guid? WorkflowId { get; set; }
}
