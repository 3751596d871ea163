/*
 * Converts a person condition on whether any asset is assigned between its stored rule-condition
 * form and create or update commands. In the stored form, the field name is the left operand and a
 * JSON object holding Value is the right operand. The default constructor starts FieldName at
 * "Person.AnyAssignAsset".
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.DTO.Core.Person.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;

namespace Pelbefen.Web.Console.Models.UserManagement.UserCondition;

public class PersonHasAnyAssignAssetConditionParamsVM : BaseConditionParamsVM
{
    public string FieldName { get; set; }
    public bool Value { get; set; }
    public override int ConditionType => 71;

    public PersonHasAnyAssignAssetConditionParamsVM() : base()
    {
        FieldName = "Person.AnyAssignAsset";
    }

    public PersonHasAnyAssignAssetConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        FieldName = condition.LeftOperandValue;
        // The right operand is deserialized into this same type, and only its Value is kept.
        Value = JsonConvert
            .DeserializeObject<PersonHasAnyAssignAssetConditionParamsVM>(condition.RightOperandValue).Value;
    }

    public CreatePersonHasAnyAssignAssetConditionCommand GetCreateRuleConditionCommand()
    {
        // RuleId must be set before this call because its Value is read. The update command below
        // carries no rule id.
        var result = new CreatePersonHasAnyAssignAssetConditionCommand
        {
            RuleId = RuleId.Value,
            FieldName = FieldName,
            Value = Value
        };

        return result;
    }

    public UpdatePersonHasAnyAssignAssetConditionCommand GetUpdateRuleConditionCommand()
    {
        var result = new UpdatePersonHasAnyAssignAssetConditionCommand
        {
            FieldName = FieldName,
            Value = Value
        };

        return result;
    }
}
