/*
 * View model for a rule condition that tests a boolean asset attribute. It converts between the
 * stored condition DTO and the create and update commands. The DTO constructor reads the field
 * name from the left operand and the flag from a JSON right operand. The two Get methods copy
 * those values back into commands.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;


namespace Pelbefen.Web.Console.Models.CMDB.RuleConditions
{
    public class AssetBitAttributeConditionParamsVM : BaseConditionParamsVM
    {
        public string FieldName { get; set; }
        public bool Value { get; set; }
        public override int ConditionType => (int)Pelbefen.Shared.Helpdesk.RuleConditionType.AssetBitAttribute;

        public AssetBitAttributeConditionParamsVM()
        {
            // New conditions start with this fixed field name; the DTO constructor replaces it
            // with whatever the stored left operand holds.
            FieldName = "Asset.BitAttribute";
        }

        public AssetBitAttributeConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            FieldName = condition.LeftOperandValue;
            // The right operand is parsed as JSON of this same view model type, and only its Value
            // is kept, so {"Value":true} yields true; if the text is JSON null, reading Value
            // throws.
            var value = Newtonsoft.Json.JsonConvert.DeserializeObject<AssetBitAttributeConditionParamsVM>(condition.RightOperandValue).Value;
            Value = value;
        }

        public CreateAssetBitAttributeRuleConditionCommand GetCreateRuleConditionCommand()
        {
            var command = new CreateAssetBitAttributeRuleConditionCommand
            {
                RuleId = RuleId.Value,
                FieldName = FieldName,
                Value = Value,
            };

            return command;
        }

        public UpdateAssetBitAttributeRuleConditionCommand GetUpdateRuleConditionCommand()
        {
            // The update command carries only the field name and flag, with no rule id.
            var command = new UpdateAssetBitAttributeRuleConditionCommand
            {
                FieldName = FieldName,
                Value = Value,
            };

            return command;
        }
    }
}
