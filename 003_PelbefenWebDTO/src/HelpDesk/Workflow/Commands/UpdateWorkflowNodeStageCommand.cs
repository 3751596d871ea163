/*
 * Stage node update that carries only the order index, without StageActionX or StageActionY.
 */
namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

public class UpdateWorkflowNodeStageCommand : UpdateWorkflowNodeCommand
{
    public int OrderIndex { get; set; }
}
