/*
 * Holds a text-search rule condition on the asset model field and builds create or update commands
 * for it. Both constructors fix FieldName to "AssetModel", so only SearchedPhrase varies, and for
 * a stored condition that phrase comes from the right operand JSON.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;

namespace Pelbefen.Web.Console.Models.CMDB.AssetCondition;

public class AssetManagmentModelConditionParamsVM : BaseConditionParamsVM
{
    public string FieldName { get; set; }

    /// <summary>
    /// Model validation reports this message when no phrase is given.
    /// </summary>
    [Required(ErrorMessage = "Search phrase was not given!")]
    public string SearchedPhrase { get; set; }
    public override int ConditionType => 69;

    public AssetManagmentModelConditionParamsVM()
    {
        this.FieldName = "AssetModel";
    }

    public AssetManagmentModelConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        this.FieldName = "AssetModel";
        // The right operand JSON is read with this class as its shape and only SearchedPhrase is
        // kept; a JSON null there would make this line throw.
        this.SearchedPhrase = JsonConvert.DeserializeObject<AssetManagmentModelConditionParamsVM>(condition.RightOperandValue).SearchedPhrase;
    }

    public CreateAssetManagmentTextFieldConditionCommand GetCreateRuleConditionCommand() 
    {
        // Only the create command carries RuleId; the update command below is built from FieldName
        // and SearchedPhrase alone.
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
