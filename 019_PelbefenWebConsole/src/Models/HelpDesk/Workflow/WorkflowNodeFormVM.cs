/*
 * Holds the view model for a form node, which keeps a form definition id and a nested set of
 * person selectors. Loading reads both from the DTO's form part, where the selectors are stored as
 * JSON text. Saving builds a create or update command whose PersonParameters come from the nested
 * model's GetDto. That call also clears the unselected manager fields on the nested model itself.
 */
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow;

public class WorkflowNodeFormVM : WorkflowNodeVM
{
    [Display(Name = "Form definition")]
    [Required]
    public Guid FormDefinitionId { get; set; }

    public WorkflowNodePersonParametersVM PersonParameters { get; set; } = new();

    protected override void AssignFrom(WorkflowNodeDto dto, List<Shared.LanguageCode> avalaibleLanguages)
    {
        base.AssignFrom(dto, avalaibleLanguages);
        FormDefinitionId = dto.Form.FormDefinitionId;
        // The JSON in dto.Form.Parameters becomes a WorkflowFormParameters object, which goes to
        // the person model's copying constructor. That constructor also chooses ManagerParameter
        // from whichever manager field is filled.
        var pa = JsonConvert.DeserializeObject<WorkflowFormParameters>(dto.Form.Parameters);
        PersonParameters = new(pa);
    }

    /// <summary>
    /// PersonParameters come from loading or model binding, or stay empty (no one selected).
    /// </summary>
    public override CreateWorkflowNodeCommand GetCreateCommand() => AssignCreateTranslationIds(new CreateWorkflowNodeFormCommand
    {
        Name = GetNameDto(),
        Description = GetDescriptionDto(),
        RunOnTrue = RunOnTrue.GetValueOrDefault(),
        RunOnFalse = RunOnTrue == false,
        WorkflowId = WorkflowId,
        ParentNodeId = ParentNodeId,
        FormDefinitionId = FormDefinitionId,
        PersonParameters = PersonParameters.GetDto(),
        X = X,
        Y = Y
    });

    /// <summary>
    /// Like the create command, the update command sends FormDefinitionId and the person selectors.
    /// It leaves out RunOnTrue, RunOnFalse, WorkflowId, ParentNodeId and X/Y.
    /// </summary>
    public override UpdateWorkflowNodeCommand GetUpdateCommand() => AssignUpdateTranslationIds(new UpdateWorkflowNodeFormCommand
    {
        Id = Id,
        Name = GetNameDto(),
        Description = GetDescriptionDto(),
        FormDefinitionId = FormDefinitionId,
        PersonParameters = PersonParameters.GetDto()
    });
}
