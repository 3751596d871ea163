/*
 * Holds a text-search rule condition on the asset name field and converts it into create or update
 * commands. FieldName is always "AssetName" after either constructor, so the searched phrase,
 * taken from the right operand JSON of a stored condition, is the only value that varies.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.AssetCondition;

public class AssetManagmentNameConditionParamsVM : BaseConditionParamsVM
{
    public string FieldName { get; set; }

    /// <summary>
    /// Model validation shows this message when the phrase is missing.
    /// </summary>
    [Required(ErrorMessage = "Search phrase was not given!")]
    public string SearchedPhrase { get; set; }
    public override int ConditionType => 70;

    public AssetManagmentNameConditionParamsVM()
    {
        this.FieldName = "AssetName";
    }

    public AssetManagmentNameConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        this.FieldName = "AssetName";
        // Deserializing into this class runs its parameterless constructor first, then fills
        // SearchedPhrase, and only that phrase is copied over.
        this.SearchedPhrase = JsonConvert.DeserializeObject<AssetManagmentNameConditionParamsVM>(condition.RightOperandValue).SearchedPhrase;
    }

    public CreateAssetManagmentTextFieldConditionCommand GetCreateRuleConditionCommand()
    {
        // RuleId goes only into the create command; the update command gets the field name and
        // phrase.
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
