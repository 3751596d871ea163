/*
 * Backs the form for a condition on an issue author attribute: FieldName picks the attribute and
 * Values lists the chosen values. A stored rule, SLA or workflow condition is read back in two
 * parts: the field name comes from the left operand, and Values comes from parsing the right
 * operand JSON into this same type. IsMultiSelect and IsComboBox tell the view how to render the
 * value picker for the chosen field. The four Get methods copy FieldName and Values into rule or
 * workflow create and update commands.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using static Pelbefen.Web.Console.Models.HelpDesk.IssueCondition.IssueAuthorParamsParamsVM;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;


namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
  public class IssueAuthorParamsParamsVM : BaseConditionParamsVM
  {
    public string? FieldName { get; set; }
    [Display(Name = "Values")]
    [Required(ErrorMessage = "No value has been selected!")]
    // The dialog's boxes left empty post no value.
    public List<string>? Values { get => values; set => values = value?.Where(x => x != null).ToList(); }
    /// <summary>
    /// Backing store for Values; it is written only through the setter, so null entries are dropped
    /// before they are kept.
    /// </summary>
    private List<string>? values;

    public override int ConditionType => 79;

    /// <summary>
    /// True for seven author fields; any other FieldName, including null, gives false.
    /// IssueAuthorJobTitle is in this list and is also the one field for IsComboBox, so for that
    /// field both are true.
    /// </summary>
    public bool IsMultiSelect => FieldName == "IssueAuthorDepartment"
          || FieldName == "IssueAuthorLocation"
          || FieldName == "IssueAuthorAddressCity"
          || FieldName == "IssueAuthorCompany"
          || FieldName == "IssueAuthorUserGroup"
          || FieldName == "IssueAuthorUserConditionalGroup"
          || FieldName == "IssueAuthorJobTitle";

    public bool IsComboBox => FieldName == "IssueAuthorJobTitle";

    public IssueAuthorParamsParamsVM()
    {
      // A new, empty form starts on the department field, which IsMultiSelect treats as
      // multi-select.
      FieldName = "IssueAuthorDepartment";
    }
    public IssueAuthorParamsParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
      FieldName = condition.LeftOperandValue;
      // Parsing into this type runs the Values setter on the parsed object, and assigning here
      // runs it again, so null entries in the stored JSON are removed.
      Values = JsonConvert.DeserializeObject<IssueAuthorParamsParamsVM>(condition.RightOperandValue).Values;
    }

    public IssueAuthorParamsParamsVM(SLAConditionDto condition) : base(condition)
    {
      FieldName = condition.LeftOperandValue;
      Values = JsonConvert.DeserializeObject<IssueAuthorParamsParamsVM>(condition.RightOperandValue).Values;
    }

    public IssueAuthorParamsParamsVM(WorkflowConditionDto condition) : base(condition)
    {
      FieldName = condition.LeftOperandValue;
      Values = JsonConvert.DeserializeObject<IssueAuthorParamsParamsVM>(condition.RightOperandValue).Values;
    }

    public CreateIssueAuthorParamsRuleConditionCommand GetCreateRuleConditionCommand()
    {
      return new CreateIssueAuthorParamsRuleConditionCommand
      {
        RuleId = RuleId.Value,
        FieldName = FieldName,
        Values = Values
      };
    }

    public UpdateIssueAuthorParamsConditionCommand GetUpdateRuleConditionCommand()
    {
      return new UpdateIssueAuthorParamsConditionCommand
      {
        FieldName = FieldName,
        Values = Values
      };
    }

    public CreateIssueAuthorParamsWorkflowConditionCommand GetCreateWorkflowConditionCommand()
    {
      return new CreateIssueAuthorParamsWorkflowConditionCommand
      {
        WorkflowId = WorkflowId.Value,
        FieldName = FieldName,
        Values = Values
      };
    }

    public UpdateIssueAuthorParamsWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
    {
      return new UpdateIssueAuthorParamsWorkflowConditionCommand
      {
        FieldName = FieldName,
        Values = Values
      };
    }
  }
}
