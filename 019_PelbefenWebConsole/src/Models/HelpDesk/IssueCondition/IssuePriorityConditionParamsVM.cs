/*
 * Holds the priority ids chosen for a priority condition; this one class serves rule, SLA,
 * workflow and form-attribute DTOs. Each of the four DTO constructors passes the DTO to the base
 * class and then takes IssuePriorityIds from the DTO's RightOperandValue JSON. The six Get methods
 * pack that list into create and update commands for rules, SLAs and workflows. Only the create
 * commands read an inherited id, so the matching id must be set before each create call.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;

public class IssuePriorityConditionParamsVM : BaseConditionParamsVM
{
    #region Properties

    [Display(Name = "Priorities")]
    [Required(ErrorMessage = "No priority has been selected!")]
    public List<Guid> IssuePriorityIds { get; set; }

    public override int ConditionType => 3;

    #endregion

    #region Constructors

    public IssuePriorityConditionParamsVM()
    {
    }

    public IssuePriorityConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        // A JSON array of GUID strings under IssuePriorityIds becomes the list. A missing key
        // leaves it null, and a JSON null throws NullReferenceException despite the !.
        this.IssuePriorityIds = JsonConvert.DeserializeObject<IssuePriorityConditionParamsVM>(condition.RightOperandValue)!.IssuePriorityIds;
    }

    public IssuePriorityConditionParamsVM(SLAConditionDto condition) : base(condition)
    {
        this.IssuePriorityIds = JsonConvert.DeserializeObject<IssuePriorityConditionParamsVM>(condition.RightOperandValue)!.IssuePriorityIds;
    }

    public IssuePriorityConditionParamsVM(WorkflowConditionDto condition) : base(condition)
    {
        this.IssuePriorityIds = JsonConvert.DeserializeObject<IssuePriorityConditionParamsVM>(condition.RightOperandValue)!.IssuePriorityIds;
    }

    public IssuePriorityConditionParamsVM(FormAttributeConditionDto condition) : base(condition)
    {
        this.IssuePriorityIds = JsonConvert.DeserializeObject<IssuePriorityConditionParamsVM>(condition.RightOperandValue)!.IssuePriorityIds;
    }

    #endregion

    #region Methods

    public CreateIssuePriorityRuleConditionCommand GetCreateRuleConditionCommand()
    {
        var command = new CreateIssuePriorityRuleConditionCommand { RuleId = this.RuleId!.Value, IssuePriorityIds = this.IssuePriorityIds };
        return command;
    }

    public UpdateIssuePriorityConditionCommand GetUpdateRuleConditionCommand()
    {
        var command = new UpdateIssuePriorityConditionCommand() { IssuePriorityIds = this.IssuePriorityIds };
        return command;
    }

    public CreateIssuePrioritySLAConditionCommand GetCreateSLAConditionCommand()
    {
        // SLAConditionActionTypeId is cast directly to the SLAConditionActionType enum, so an int
        // with no matching member passes through as an unnamed enum value. Both .Value calls throw
        // InvalidOperationException when the SLA definition id or the action type id is null.
        var command = new CreateIssuePrioritySLAConditionCommand { ActionType = (Pelbefen.Shared.Helpdesk.SLAConditionActionType)this.SLAConditionActionTypeId!.Value, SLADefinitionId = this.SLADefinitionId!.Value, IssuePriorityIds = this.IssuePriorityIds };
        return command;
    }

    public UpdateIssuePrioritySLAConditionCommand GetUpdateSLAConditionCommand()
    {
        // The SLA and workflow update commands carry only the id list, so they can be built
        // without any id set.
        var command = new UpdateIssuePrioritySLAConditionCommand() { IssuePriorityIds = this.IssuePriorityIds };
        return command;
    }

    public CreateIssuePriorityWorkflowConditionCommand GetCreateWorkflowConditionCommand()
    {
        // Needs the inherited WorkflowId. When it is null, .Value throws
        // InvalidOperationException.
        var command = new CreateIssuePriorityWorkflowConditionCommand { WorkflowId = this.WorkflowId!.Value, IssuePriorityIds = this.IssuePriorityIds };
        return command;
    }

    public UpdateIssuePriorityWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
    {
        var command = new UpdateIssuePriorityWorkflowConditionCommand() { IssuePriorityIds = this.IssuePriorityIds };
        return command;
    }

    #endregion
}
