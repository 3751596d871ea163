/*
 * Holds a condition that matches assets by a list of asset type ids, used for rules and for SLA
 * conditions, and builds create or update rule-condition commands. Both DTO constructors read
 * AssetTypeIds from the right operand JSON of the given condition. The parameterless constructor
 * leaves the list null.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;

namespace Pelbefen.Web.Console.Models.CMDB.AssetCondition;

public class AssetTypeConditionParamsVM : BaseConditionParamsVM
{
    public override int ConditionType => 18;

    /// <summary>
    /// Display names the field in labels and validation messages; Required rejects a null list but
    /// lets an empty one through.
    /// </summary>
    [Display(Name = "Asset types")]
    [Required(ErrorMessage = "No asset type has been selected!")]
    public List<Guid> AssetTypeIds { get; set; }

    public AssetTypeConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        this.AssetTypeIds = JsonConvert.DeserializeObject<AssetTypeConditionParamsVM>(condition.RightOperandValue).AssetTypeIds;
    }

    public AssetTypeConditionParamsVM(SLAConditionDto condition) : base(condition)
    {
        // SLA conditions store the ids in the same JSON shape as rule conditions, so the same
        // parse serves both.
        this.AssetTypeIds = JsonConvert.DeserializeObject<AssetTypeConditionParamsVM>(condition.RightOperandValue).AssetTypeIds;
    }

    public AssetTypeConditionParamsVM()
    {

    }

    public CreateAssetTypeRuleConditionCommand GetCreateRuleConditionCommand()
    {
        // The create command links the ids to the rule through RuleId.
        var condition = new CreateAssetTypeRuleConditionCommand()
        {
            RuleId = this.RuleId.Value,
            AssetTypeIds = AssetTypeIds
        };

        return condition;
    }

    public UpdateAssetTypeConditionCommand GetUpdateRuleConditionCommand()
    {
        // Unlike the create command, this one carries only the ids.
        var condition = new UpdateAssetTypeConditionCommand()
        {
            AssetTypeIds = this.AssetTypeIds
        };

        return condition;
    }
}
