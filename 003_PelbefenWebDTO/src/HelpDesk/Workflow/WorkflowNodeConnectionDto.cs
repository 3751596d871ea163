/*
 * Edge from ParentNode to ChildNode, with each end given as an id plus a nested WorkflowNodeDto,
 * and OnTrue and OnFalse flags.
 */
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow;

public class WorkflowNodeConnectionDto : Common.BaseDto
{
    public Guid Id { get; set; }
    public Guid ChildNodeId { get; set; }
    public WorkflowNodeDto ChildNode { get; set; }
    public Guid ParentNodeId { get; set; }
    public WorkflowNodeDto ParentNode { get; set; }
    public bool OnTrue { get; set; }
    public bool OnFalse { get; set; }
}
