/*
 * Creates a stage node with an order index and optional StageActionX and StageActionY values.
 */
namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

public class CreateWorkflowNodeStageCommand : CreateWorkflowNodeCommand
{
    public int OrderIndex { get; set; }
    public double? StageActionX { get; set; }
    public double? StageActionY { get; set; }
}
