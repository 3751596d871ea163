/*
 * Holds the view model for a rule-action node, which adds the chosen rule action id and an invoke
 * mode to the shared node state. Loading copies both from the DTO after the base fields. Saving
 * puts both into the create and the update command.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public class WorkflowNodeRuleActionVM : WorkflowNodeVM
    {
        [Required]
        [Display(Name = "Rule action")]
        public Guid? RuleActionId { get; set; }


        [Display(Name = "Invoke mode")]
        public WorkflowNodeInvokeMode InvokeMode { get; set; }


        protected override void AssignFrom(WorkflowNodeDto dto, List<LanguageCode> avalaibleLanguages)
        {
            base.AssignFrom(dto, avalaibleLanguages);
            RuleActionId = dto.RuleActionId;
            InvokeMode = dto.InvokeMode;
        }

        /// <summary>
        /// RuleActionId.Value throws when the id is null, so these commands depend on the Required
        /// check having passed. RunOnFalse is true only when RunOnTrue is explicitly false.
        /// </summary>
        public override CreateWorkflowNodeCommand GetCreateCommand() => AssignCreateTranslationIds(new CreateWorkflowNodeRuleActionCommand
        {
            Name = GetNameDto(),
            Description = GetDescriptionDto(),
            RunOnTrue = RunOnTrue.GetValueOrDefault(),
            RunOnFalse = RunOnTrue == false,
            WorkflowId = WorkflowId,
            ParentNodeId = ParentNodeId,
            RuleActionId = RuleActionId.Value,
            X = X,
            Y = Y,
            InvokeMode = InvokeMode
        });

        /// <summary>
        /// Update sends the rule action and invoke mode again but leaves out the branch flags,
        /// workflow, parent and X/Y position.
        /// </summary>
        public override UpdateWorkflowNodeCommand GetUpdateCommand() => AssignUpdateTranslationIds(new UpdateWorkflowNodeRuleActionCommand
        {
            Id = Id,
            Name = GetNameDto(),
            Description = GetDescriptionDto(),
            RuleActionId = RuleActionId.Value,
            InvokeMode = InvokeMode
        });
    }
}
