/*
 * Converts a person condition on whether any opened issue exists between its stored rule-condition
 * form and create or update commands. The field name is the left operand, and a JSON object
 * holding Value is the right operand. The default constructor starts FieldName at
 * "Person.AnyOpenedIssue".
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.DTO.Core.Person.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;

namespace Pelbefen.Web.Console.Models.UserManagement.UserCondition;

public class PersonHasAnyOpenedIssueConditionParamsVM : BaseConditionParamsVM
{
    public string FieldName { get; set; }
    public bool Value { get; set; }
    public override int ConditionType => 72;

    public PersonHasAnyOpenedIssueConditionParamsVM() : base()
    {
        FieldName = "Person.AnyOpenedIssue";
    }

    public PersonHasAnyOpenedIssueConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        FieldName = condition.LeftOperandValue;
        // The right operand is deserialized into this same type, and only its Value is kept.
        Value = JsonConvert
            .DeserializeObject<PersonHasAnyOpenedIssueConditionParamsVM>(condition.RightOperandValue).Value;
    }

    public CreatePersonHasAnyOpenedIssueConditionCommand GetCreateRuleConditionCommand()
    {
        // RuleId must be set before this call because its Value is read. The update command below
        // carries no rule id.
        var result = new CreatePersonHasAnyOpenedIssueConditionCommand
        {
            RuleId = RuleId.Value,
            FieldName = FieldName,
            Value = Value
        };

        return result;
    }

    public UpdatePersonHasAnyOpenedIssueConditionCommand GetUpdateRuleConditionCommand()
    {
        var result = new UpdatePersonHasAnyOpenedIssueConditionCommand
        {
            FieldName = FieldName,
            Value = Value
        };

        return result;
    }
}
