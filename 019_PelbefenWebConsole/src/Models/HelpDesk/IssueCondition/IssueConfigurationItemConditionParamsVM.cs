/*
 * Backs the form for a condition on specific configuration items, holding their ids and a field
 * name. It is read back from a stored rule condition, which also sets FieldName from the left
 * operand, or from a form attribute condition, which sets only the ids. It builds form attribute
 * create and update commands that carry Name, Operator and the ids.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;



namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
  public class IssueConfigurationItemConditionParamsVM : BaseConditionParamsVM
  {
    public string? FieldName { get; set; }
    public override int ConditionType => 43;
    
    /// <summary>
    /// No Required attribute is set here, so model validation through data annotations does not
    /// demand a selection.
    /// </summary>
    [Display(Name = "Configuration items")]
    public List<Guid>? ConfigurationItemIds { get; set; }

    public IssueConfigurationItemConditionParamsVM() { }

    public IssueConfigurationItemConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
      ConfigurationItemIds = JsonConvert.DeserializeObject<IssueConfigurationItemConditionParamsVM>(condition.RightOperandValue).ConfigurationItemIds;
      FieldName = condition.LeftOperandValue;
    }

    public IssueConfigurationItemConditionParamsVM(FormAttributeConditionDto condition) : base(condition)
    {
      // FieldName is left unset here, and the form attribute commands below never send it.
      ConfigurationItemIds = JsonConvert.DeserializeObject<IssueConfigurationItemConditionParamsVM>(condition.RightOperandValue).ConfigurationItemIds;
    }

    public CreateIssueConfigurationItemFormAttributeConditionCommand GetCreateIssueConfigurationItemFormAttributeConditionCommand()
    {
      return new CreateIssueConfigurationItemFormAttributeConditionCommand
      {
        Name = Name,
        Operator = Operator,
        ConfigurationItemIds = ConfigurationItemIds
      };
    }

    public UpdateIssueConfigurationItemFormAttributeConditionCommand GetUpdateIssueConfigurationItemFormAttributeConditionCommand()
    {
      return new UpdateIssueConfigurationItemFormAttributeConditionCommand
      {
        Id = Id.GetValueOrDefault(),
        Name = Name,
        Operator = Operator,
        ConfigurationItemIds = ConfigurationItemIds
      };
    }
  }
}
