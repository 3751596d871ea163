/*
 * Converts a person condition on assets of given types being assigned between its stored
 * rule-condition form and create or update commands. The field name is the left operand. The right
 * operand is JSON holding Value and AssetTypeIds, the list of asset type ids the condition checks
 * against. The default constructor starts FieldName at "Person.AnyAssignAssetOfType".
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.DTO.Core.Person.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;

namespace Pelbefen.Web.Console.Models.UserManagement.UserCondition;

public class PersonHasAssignedAssetOfTypeConditionParamsVM : BaseConditionParamsVM
{
    public string FieldName { get; set; }
    public bool Value { get; set; }

    public List<Guid> AssetTypeIds { get; set; }
    public override int ConditionType => 117;

    public PersonHasAssignedAssetOfTypeConditionParamsVM() : base()
    {
        FieldName = "Person.AnyAssignAssetOfType";
    }

    public PersonHasAssignedAssetOfTypeConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        FieldName = condition.LeftOperandValue;
        // A single deserialization supplies both Value and AssetTypeIds. If the JSON has no
        // AssetTypeIds, the list stays null and reaches the commands as null.
        var paramsVM = JsonConvert.DeserializeObject<PersonHasAssignedAssetOfTypeConditionParamsVM>(condition.RightOperandValue);
        Value = paramsVM.Value;
        AssetTypeIds = paramsVM.AssetTypeIds;
    }

    public CreatePersonHasAssignedAssetOfTypeConditionCommand GetCreateRuleConditionCommand()
    {
        // RuleId must be set before this call because its Value is read. The update command below
        // carries no rule id.
        var result = new CreatePersonHasAssignedAssetOfTypeConditionCommand
        {
            RuleId = RuleId.Value,
            FieldName = FieldName,
            Value = Value,
            AssetTypeIds = AssetTypeIds
        };

        return result;
    }

    public UpdatePersonHasAssignedAssetOfTypeConditionCommand GetUpdateRuleConditionCommand()
    {
        var result = new UpdatePersonHasAssignedAssetOfTypeConditionCommand
        {
            FieldName = FieldName,
            Value = Value,
            AssetTypeIds = AssetTypeIds
        };

        return result;
    }
}
