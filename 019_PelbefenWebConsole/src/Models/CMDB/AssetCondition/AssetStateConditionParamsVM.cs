/*
 * Holds a rule or form-attribute condition that matches assets by a list of state ids and turns it
 * into create or update commands. It can be restored from either a RuleConditionDefinitionDto or a
 * FormAttributeConditionDto, and both read AssetStateIds from the right operand JSON. Only the
 * rule-based and parameterless constructors set FieldName to "Asset.State".
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.AssetCondition;

public class AssetStateConditionParamsVM : BaseConditionParamsVM
{
    public override int ConditionType => 75;
    public string FieldName { get; set; }

    /// <summary>
    /// Required rejects a null list; an empty list passes.
    /// </summary>
    [Required(ErrorMessage = "Asset state not selected!")]
    public List<Guid> AssetStateIds { get; set; }

    public AssetStateConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        this.FieldName = "Asset.State";
        // The class is used only as a JSON shape here, and the other parsed properties are
        // discarded.
        this.AssetStateIds = JsonConvert.DeserializeObject<AssetStateConditionParamsVM>(condition.RightOperandValue).AssetStateIds;
    }

    public AssetStateConditionParamsVM(FormAttributeConditionDto condition) : base(condition)
    {
        // FieldName is not set on this path, so it stays null unless assigned later.
        this.AssetStateIds = JsonConvert.DeserializeObject<AssetStateConditionParamsVM>(condition.RightOperandValue).AssetStateIds;
    }

    public AssetStateConditionParamsVM()
    {
        this.FieldName = "Asset.State";
    }

    public CreateAssetStateRuleConditionCommand GetCreateRuleConditionCommand()
    {
        // Only the create command carries RuleId; the update command gets the field name and state
        // ids.
        var condition = new CreateAssetStateRuleConditionCommand
        {
            RuleId = this.RuleId.Value,
            FieldName = this.FieldName,
            AssetStateIds = this.AssetStateIds
        };

        return condition;
    }

    public UpdateAssetStateRuleConditionCommand GetUpdateRuleConditionCommand()
    {
        var condition = new UpdateAssetStateRuleConditionCommand
        {    
            FieldName = this.FieldName,
            AssetStateIds = this.AssetStateIds
        };

        return condition;
    }
}
