/*
 * Holds a condition on an asset's confirmation state, given as a single string, and builds create
 * or update rule-condition commands. It can be rebuilt from a rule condition DTO or from a
 * form-attribute condition DTO, each of which parses ConfirmationAssetState out of the right
 * operand JSON. FieldName is set to "Asset.ConfirmationForAsset" only by the rule-based and
 * parameterless constructors.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.AssetCondition;

public class ConfirmationForAssetsConditionParamsVM : BaseConditionParamsVM
{
    public override int ConditionType => 119;
    public string FieldName { get; set; }

    /// <summary>
    /// Required with its default settings treats null, empty and whitespace-only strings as
    /// missing.
    /// </summary>
    [Required(ErrorMessage = "Asset confirmation type not selected!")]
    public string ConfirmationAssetState { get; set; }

    public ConfirmationForAssetsConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        this.FieldName = "Asset.ConfirmationForAsset";
        // This class doubles as the JSON shape: deserializing runs the parameterless constructor
        // and then sets ConfirmationAssetState from the JSON.
        this.ConfirmationAssetState = JsonConvert.DeserializeObject<ConfirmationForAssetsConditionParamsVM>(condition.RightOperandValue).ConfirmationAssetState;
    }

    public ConfirmationForAssetsConditionParamsVM(FormAttributeConditionDto condition) : base(condition)
    {
        // FieldName is left null on this path.
        this.ConfirmationAssetState = JsonConvert.DeserializeObject<ConfirmationForAssetsConditionParamsVM>(condition.RightOperandValue).ConfirmationAssetState;
    }

    public ConfirmationForAssetsConditionParamsVM()
    {
        this.FieldName = "Asset.ConfirmationForAsset";
    }

    public CreateConfirmationForAssetsRuleConditionCommand GetCreateRuleConditionCommand()
    {
        // RuleId is copied only into the create command; the update command gets only FieldName
        // and the state.
        var condition = new CreateConfirmationForAssetsRuleConditionCommand()
        {
            RuleId = this.RuleId.Value,
            FieldName = this.FieldName,
            ConfirmationAssetState = this.ConfirmationAssetState
        };

        return condition;
    }

    public UpdateConfirmationForAssetsRuleConditionCommand GetUpdateRuleConditionCommand()
    {
        var condition = new UpdateConfirmationForAssetsRuleConditionCommand()
        {
            FieldName = this.FieldName,
            ConfirmationAssetState = this.ConfirmationAssetState
        };

        return condition;
    }
}
