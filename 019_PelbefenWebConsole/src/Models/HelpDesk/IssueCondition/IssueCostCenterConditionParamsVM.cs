/*
 * Backs the form for a cost center condition, holding the selected cost center ids. Rule, SLA and
 * workflow conditions are each read back by parsing their right operand JSON into this same type
 * and keeping only CostCenterIds. Three pairs of Get methods then copy those ids into create and
 * update commands for each owner. The create commands add RuleId, the SLA action type and
 * definition, or WorkflowId from the base class, and the update commands send the ids alone.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using static Pelbefen.Web.Console.Models.HelpDesk.IssueCondition.IssueCostCenterConditionParamsVM;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
  public class IssueCostCenterConditionParamsVM : BaseConditionParamsVM
  {
    public override int ConditionType { get => 24; }

    [Display(Name = "Cost center")]
    [Required(ErrorMessage = "No cost center has been selected!")]
    public List<Guid>? CostCenterIds { get; set; }

    public IssueCostCenterConditionParamsVM() { }

    public IssueCostCenterConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
      // The left operand is ignored here; the other two constructors read the same JSON shape for
      // SLA and workflow conditions.
      CostCenterIds = JsonConvert.DeserializeObject<IssueCostCenterConditionParamsVM>(condition.RightOperandValue).CostCenterIds;
    }

    public IssueCostCenterConditionParamsVM(SLAConditionDto condition) : base(condition)
    {
      CostCenterIds = JsonConvert.DeserializeObject<IssueCostCenterConditionParamsVM>(condition.RightOperandValue).CostCenterIds;
    }
    public IssueCostCenterConditionParamsVM(WorkflowConditionDto condition) : base(condition)
    {
      CostCenterIds = JsonConvert.DeserializeObject<IssueCostCenterConditionParamsVM>(condition.RightOperandValue).CostCenterIds;
    }

    public CreateIssueCostCenterRuleConditionCommand GetCreateRuleConditionCommand()
    {
      return new CreateIssueCostCenterRuleConditionCommand
      {
        RuleId = RuleId.Value,
        CostCenterIds = CostCenterIds
      };
    }

    public UpdateIssueCostCenterConditionCommand GetUpdateRuleConditionCommand()
    {
      return new UpdateIssueCostCenterConditionCommand
      {
        CostCenterIds = CostCenterIds
      };
    }

    /// <summary>
    /// Both SLA values must be set before this call, since each is read through Value. The action
    /// type id is cast directly to SLAConditionActionType with no range check.
    /// </summary>
    public CreateIssueCostCenterSLAConditionCommand GetCreateSLAConditionCommand()
    {
      return new CreateIssueCostCenterSLAConditionCommand
      {
        CostCenterIds = CostCenterIds,
        ActionType = (SLAConditionActionType)SLAConditionActionTypeId.Value,
        SLADefinitionId = SLADefinitionId.Value,
      };
    }

    public UpdateIssueCostCenterSLAConditionCommand GetUpdateSLAConditionCommand()
    {
      return new UpdateIssueCostCenterSLAConditionCommand
      {
        CostCenterIds = CostCenterIds
      };
    }

    /// <summary>
    /// WorkflowId must hold a value here, as it is read through Value.
    /// </summary>
    public CreateIssueCostCenterWorkflowConditionCommand GetCreateWorkflowConditionCommand()
    {
      return new CreateIssueCostCenterWorkflowConditionCommand
      {
        CostCenterIds = CostCenterIds,
        WorkflowId = WorkflowId.Value,
      };
    }

    public UpdateIssueCostCenterWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
    {
      return new UpdateIssueCostCenterWorkflowConditionCommand
      {
        CostCenterIds = CostCenterIds
      };
    }
  }
}
