/*
 * Backs the form for a condition on configuration item types, holding the chosen type ids and a
 * field name. A stored rule or workflow condition is read back by parsing its right operand JSON
 * into this type for the ids and taking the field name from the left operand. The Get methods copy
 * both values into rule or workflow create and update commands. Only the create commands add the
 * owning RuleId or WorkflowId.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using static Pelbefen.Web.Console.Models.HelpDesk.IssueCondition.IssueCITypeConditionParamsVM;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
  public class IssueCITypeConditionParamsVM : BaseConditionParamsVM
  {
    public string? FieldName { get; set; }
    public override int ConditionType => 73;
    [Display(Name = "Types")]
    [Required(ErrorMessage = "No type selected!")]
    public List<Guid>? ConfigurationItemTypeIds { get; set; }

    public IssueCITypeConditionParamsVM() { }

    public IssueCITypeConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
      // Only ConfigurationItemTypeIds is taken from the parsed JSON; FieldName comes from the left
      // operand, so the two operands are stored separately.
      ConfigurationItemTypeIds = JsonConvert.DeserializeObject<IssueCITypeConditionParamsVM>(condition.RightOperandValue).ConfigurationItemTypeIds;
      FieldName = condition.LeftOperandValue;
    }
    public IssueCITypeConditionParamsVM(WorkflowConditionDto condition) : base(condition)
    {
      ConfigurationItemTypeIds = JsonConvert.DeserializeObject<IssueCITypeConditionParamsVM>(condition.RightOperandValue).ConfigurationItemTypeIds;
      FieldName = condition.LeftOperandValue;
    }


    /// <summary>
    /// RuleId must hold a value here since its Value is read; the update command below has no owner
    /// id and sends only the field and the ids.
    /// </summary>
    public CreateIssueCITypeRuleConditionCommand GetCreateRuleConditionCommand()
    {
      return new CreateIssueCITypeRuleConditionCommand
      {
        FieldName = FieldName,
        ConfigurationItemTypeIds = ConfigurationItemTypeIds,
        RuleId = RuleId.Value,
      };
    }

    public UpdateIssueCITypeConditionCommand GetUpdateRuleConditionCommand()
    {
      return new UpdateIssueCITypeConditionCommand
      {
        FieldName = FieldName,
        ConfigurationItemTypeIds = ConfigurationItemTypeIds,
      };
    }

    public CreateIssueCITypeWorkflowConditionCommand GetCreateWorkflowConditionCommand()
    {
      return new CreateIssueCITypeWorkflowConditionCommand
      {
        ConfigurationItemTypeIds = ConfigurationItemTypeIds,
        FieldName = FieldName,
        WorkflowId = WorkflowId.Value,
      };
    }

    public UpdateIssueCITypeWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
    {
      return new UpdateIssueCITypeWorkflowConditionCommand
      {
        ConfigurationItemTypeIds = ConfigurationItemTypeIds,
        FieldName = FieldName,
      };
    }
  }
}
