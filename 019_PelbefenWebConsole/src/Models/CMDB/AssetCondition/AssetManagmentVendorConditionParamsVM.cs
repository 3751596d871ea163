/*
 * Holds a text-search rule condition on the asset vendor field and turns it into create or update
 * commands. Both constructors set FieldName to "AssetVendor", so each command differs only in the
 * searched phrase, which a stored condition supplies through its right operand JSON.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.AssetCondition;

public class AssetManagmentVendorConditionParamsVM : BaseConditionParamsVM
{
    public string FieldName { get; set; }

    /// <summary>
    /// Model validation raises this message when the phrase is absent.
    /// </summary>
    [Required(ErrorMessage = "Search phrase was not given!")]
    public string SearchedPhrase { get; set; }
    public override int ConditionType => 68;

    public AssetManagmentVendorConditionParamsVM()
    {
        this.FieldName = "AssetVendor";
    }

    public AssetManagmentVendorConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        this.FieldName = "AssetVendor";
        // This class serves only as the JSON shape here; everything parsed besides SearchedPhrase
        // is dropped.
        this.SearchedPhrase = JsonConvert.DeserializeObject<AssetManagmentVendorConditionParamsVM>(condition.RightOperandValue).SearchedPhrase;
    }

    public CreateAssetManagmentTextFieldConditionCommand GetCreateRuleConditionCommand()
    {
        // The create command needs the rule it belongs to, while the update command below takes
        // only the field name and phrase.
        var condition = new CreateAssetManagmentTextFieldConditionCommand()
        {
            RuleId = RuleId.Value,
            FieldName = this.FieldName,
            SearchedPhrase = this.SearchedPhrase
        };

        return condition;
    }

    public UpdateAssetManagmentTextFieldConditionCommand GetUpdateRuleConditionCommand()
    {
        var condition = new UpdateAssetManagmentTextFieldConditionCommand()
        {
            FieldName = this.FieldName,
            SearchedPhrase = this.SearchedPhrase
        };

        return condition;
    }
}
