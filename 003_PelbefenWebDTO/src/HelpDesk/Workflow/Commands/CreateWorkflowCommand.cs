/*
 * Command to create a workflow with name, active flag, description and a stage-action switch.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

public class CreateWorkflowCommand : CreateCommand
{
    public string Name { get; set; }
    public bool IsActive { get; set; }
    public string Description { get; set; }
    public bool IsIssueServiceByWorkflowStageActions { get; set; }
    /// <summary>
    /// Sent as a typed object, whereas WorkflowDto carries Parameters as a string.
    /// </summary>
    public WorkflowParametersDto Parameters { get; set; }
}
