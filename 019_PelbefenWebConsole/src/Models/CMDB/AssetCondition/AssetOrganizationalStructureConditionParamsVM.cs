/*
 * Holds a rule condition that matches assets by a list of organizational structure ids and builds
 * create or update commands from it. Restoring from a RuleConditionDefinitionDto sets FieldName to
 * "Asset.OrganizationalStructureId" and reads the id list from the right operand JSON. The
 * parameterless constructor leaves both the field name and the list unset.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.AssetCondition;

public class AssetOrganizationalStructureConditionParamsVM : BaseConditionParamsVM
{
    public override int ConditionType => 120;
    public string FieldName { get; set; }

    /// <summary>
    /// Required fails on a null list, but an empty list still passes this attribute.
    /// </summary>
    [Required(ErrorMessage = "Asset state not selected!")]
    public List<Guid> AssetOrganizationalStructureIds { get; set; }

    public AssetOrganizationalStructureConditionParamsVM()
    {

    }

    public AssetOrganizationalStructureConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        this.FieldName = "Asset.OrganizationalStructureId";
        // Deserializing into this class goes through its empty constructor, so only the id list is
        // taken from the JSON.
        this.AssetOrganizationalStructureIds = JsonConvert.DeserializeObject<AssetOrganizationalStructureConditionParamsVM>(condition.RightOperandValue).AssetOrganizationalStructureIds;
    }

    public CreateAssetOrganizationalStructureConditionCommand GetCreateRuleConditionCommand()
    {
        // The create command takes RuleId and the ids but no FieldName, while the update command
        // takes FieldName and the ids.
        var result = new CreateAssetOrganizationalStructureConditionCommand()
        {
            RuleId = this.RuleId.Value,
            AssetOrganizationalStructureIds = AssetOrganizationalStructureIds
        };

        return result;
    }

    public UpdateAssetOrganizationalStructureConditionCommand GetUpdateRuleConditionCommand()
    {
        var result = new UpdateAssetOrganizationalStructureConditionCommand()
        {
            FieldName = this.FieldName,
            AssetOrganizationalStructureIds = AssetOrganizationalStructureIds
        };

        return result;
    }
}
