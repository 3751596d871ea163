/*
 * Holds the view model for a condition node. On top of the shared node state loaded by the base
 * AssignFrom, it keeps the chosen condition id and turns the form into a create or update command.
 * Each command is passed through the base translation-id helper before being returned.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow;

public class WorkflowNodeConditionVM : WorkflowNodeVM
{
    [Required]
    [Display(Name = "Condition")]
    public Guid? ConditionId { get; set; }

    protected override void AssignFrom(WorkflowNodeDto dto, List<Shared.LanguageCode> avalaibleLanguages)
    {
        base.AssignFrom(dto, avalaibleLanguages);
        ConditionId = dto.ConditionId;
    }

    /// <summary>
    /// RunOnTrue has three states. True gives RunOnTrue true and RunOnFalse false. False gives
    /// false and true. Null gives false for both, because a null bool? is not equal to false.
    /// ConditionId.Value throws when the id is null, so both commands depend on the Required check
    /// having passed.
    /// </summary>
    public override CreateWorkflowNodeCommand GetCreateCommand() => AssignCreateTranslationIds(new CreateWorkflowNodeConditionCommand
    {
        Name = GetNameDto(),
        Description = GetDescriptionDto(),
        RunOnTrue = RunOnTrue.GetValueOrDefault(),
        RunOnFalse = RunOnTrue == false,
        WorkflowId = WorkflowId,
        ParentNodeId = ParentNodeId,
        ConditionId = ConditionId.Value,
        X = X,
        Y = Y
    });

    /// <summary>
    /// The update command carries only identity, texts and the condition. The branch flags,
    /// workflow, parent and X/Y position are not part of it.
    /// </summary>
    public override UpdateWorkflowNodeCommand GetUpdateCommand() => AssignUpdateTranslationIds(new UpdateWorkflowNodeConditionCommand
    {
        Id = Id,
        Name = GetNameDto(),
        Description = GetDescriptionDto(),
        ConditionId = ConditionId.Value
    });
}
