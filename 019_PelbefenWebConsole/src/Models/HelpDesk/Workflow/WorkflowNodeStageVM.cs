/*
 * Adds an order index to the shared node fields, so the form model can describe a stage node. It
 * turns the form into create or update commands for that stage node. AssignFrom copies the index
 * after the base copy has run. The create command carries the diagram position, plus a second
 * position 288 to the right for the stage action. The update command carries only the id, the
 * translations and the index.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public class WorkflowNodeStageVM : WorkflowNodeVM
    {

        [Display(Name = "Order index")]
        public int OrderIndex { get; set; }

        protected override void AssignFrom(WorkflowNodeDto dto, List<LanguageCode> avalaibleLanguages)
        {
            base.AssignFrom(dto, avalaibleLanguages);
            // Runs after base.AssignFrom, so the DTO's Stage part is read only once the shared
            // fields are filled.
            OrderIndex = dto.Stage.OrderIndex;
        }

        public override CreateWorkflowNodeCommand GetCreateCommand()
        {
            // The run-on flags come from the nullable RunOnTrue. Null gives RunOnTrue false and
            // RunOnFalse false. True gives true and false. False gives false and true.
            return AssignCreateTranslationIds<CreateWorkflowNodeStageCommand>(new CreateWorkflowNodeStageCommand()
            {
                Name = GetNameDto(),
                Description = GetDescriptionDto(),
                RunOnTrue = RunOnTrue ?? false,
                RunOnFalse = RunOnTrue == false,
                WorkflowId = WorkflowId,
                ParentNodeId = ParentNodeId,
                OrderIndex = OrderIndex,
                X = X,
                Y = Y,
                StageActionX = X is null ? null : X + 288,
                StageActionY = Y
            });
        }

        public override UpdateWorkflowNodeCommand GetUpdateCommand()
        {
            return AssignUpdateTranslationIds<UpdateWorkflowNodeStageCommand>(new UpdateWorkflowNodeStageCommand()
            {
                Id = Id,
                Name = GetNameDto(),
                Description = GetDescriptionDto(),
                OrderIndex = OrderIndex
            });
        }
    }
}
