/*
 * Holds the view model for a stage-action node. It combines settings from the stage action record
 * (automatic run, agent-only, order index) with settings parsed from its JSON parameters (form id,
 * ticket action, closed-ticket availability and person selectors). Loading copies the record
 * fields directly and reads the JSON part only when the parameters text is not empty. Saving sends
 * everything back in a create or update command, with the person selectors built by the nested
 * model's GetDto.
 */
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow;

public class WorkflowNodeStageActionVM : WorkflowNodeVM
{
    [Display(Name = "Run automatically")]
    public bool IsAutomatic { get; set; }
    [Display(Name = "Only for agent")]
    public bool OnlyForAgent { get; set; }
    [Display(Name = "Order index")]
    public int OrderIndex { get; set; }
    [Display(Name = "Form")]
    public Guid? FormId { get; set; }
    [Display(Name = "Ticket action")]
    public int? IssueAction { get; set; }
    [Display(Name = "Available for closed tickets")]
    public bool AvailableForClosedTicket { get; set; }

    public WorkflowNodePersonParametersVM PersonParameters { get; set; } = new();

    protected override void AssignFrom(WorkflowNodeDto dto, List<Shared.LanguageCode> avalaibleLanguages)
    {
        base.AssignFrom(dto, avalaibleLanguages);
        // Stays null when the stored parameters are empty. The null-conditional reads below then
        // give FormId and IssueAction null and, through ?? false, AvailableForClosedTicket false.
        WorkflowStageActionParameters parameters = null;

        // With empty parameters PersonParameters keeps its empty default (no one selected).
        if (!string.IsNullOrEmpty(dto.StageAction.Parameters))
        {
            parameters = JsonConvert.DeserializeObject<WorkflowStageActionParameters>(dto.StageAction.Parameters);
            // The parsed stage-action parameters go to the person model's copying constructor. The
            // same object also supplies FormId, IssueAction and AvailableForClosedTicket.
            PersonParameters = new(parameters);
        }

        // These three come from the stage action record itself, not from the JSON, so they are set
        // even when Parameters is empty.
        IsAutomatic = dto.StageAction.IsAutomatic;
        OnlyForAgent = dto.StageAction.OnlyForAgent;
        OrderIndex = dto.StageAction.OrderIndex;
        FormId = parameters?.FormId;
        IssueAction = parameters?.IssueAction;
        AvailableForClosedTicket = parameters?.AvailableForClosedTicket ?? false;
    }

    /// <summary>
    /// OrderIndex, the stage-action flags and PersonParameters are sent as bound.
    /// </summary>
    public override CreateWorkflowNodeCommand GetCreateCommand() => AssignCreateTranslationIds(new CreateWorkflowNodeStageActionCommand
    {
        Name = GetNameDto(),
        Description = GetDescriptionDto(),
        RunOnTrue = RunOnTrue.GetValueOrDefault(),
        RunOnFalse = RunOnTrue == false,
        WorkflowId = WorkflowId,
        ParentNodeId = ParentNodeId,
        IsAutomatic = IsAutomatic,
        OnlyForAgent = OnlyForAgent,
        FormId = FormId,
        IssueAction = IssueAction,
        AvailableForClosedTicket = AvailableForClosedTicket,
        PersonParameters = PersonParameters.GetDto(),
        OrderIndex = OrderIndex,
        X = X,
        Y = Y
    });

    /// <summary>
    /// Update repeats every stage-action setting and the person selectors. It leaves out RunOnTrue,
    /// RunOnFalse, WorkflowId, ParentNodeId and X/Y. GetDto also clears the unselected manager
    /// fields on PersonParameters.
    /// </summary>
    public override UpdateWorkflowNodeCommand GetUpdateCommand() => AssignUpdateTranslationIds(new UpdateWorkflowNodeStageActionCommand
    {
        Id = Id,
        Name = GetNameDto(),
        Description = GetDescriptionDto(),
        IsAutomatic = IsAutomatic,
        OnlyForAgent = OnlyForAgent,
        FormId = FormId,
        IssueAction = IssueAction,
        AvailableForClosedTicket = AvailableForClosedTicket,
        PersonParameters = PersonParameters.GetDto(),
        OrderIndex = OrderIndex
    });
}
