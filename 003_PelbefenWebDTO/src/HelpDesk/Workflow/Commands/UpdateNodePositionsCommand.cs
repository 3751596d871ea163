/*
 * Sends a batch of WorkflowNodeDto objects for one workflow, along with a layout type string.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

public class UpdateNodePositionsCommand : Command
{
    public List<WorkflowNodeDto> Nodes { get; set; }
    public string LayoutType { get; set; }
    public Guid WorkflowId { get; set; }
}
