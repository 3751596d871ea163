/*
 * A condition attached to a form definition, holding a name, condition type, operator and
 * left/right operands. CreateAssetCiType builds one kind of condition that ties the form to an
 * asset/CI type.
 */
using Newtonsoft.Json;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.Domain.Entities.Forms;

public class FormDefinitionCondition : BaseModel
{
    public string? Name { get; set; }
    public int? ConditionType { get; set; }
    public string? Operator { get; set; }
    public string? LeftOperandValue { get; set; }
    public string? RightOperandValue { get; set; }
    public Guid FormDefinitionId { get; set; }


    /// <summary>
    /// Builds the asset/CI type condition that matches the given asset/CI type. The name is localized,
    /// and unlisted languages fall back to English.
    /// </summary>
    public static FormDefinitionCondition CreateAssetCiType(LanguageCode lang, Guid assetCiTypeId, Guid formDefinitionId)
    {
        // The right operand serializes an ArrayData<Guid> built from the single type id to JSON,
        // so the IN operator gets a one-element list. The left operand names the path
        // "AssetCIType.Id" to compare against, and ConditionType stores the AssetCIType rule type
        // as an int.
        return new FormDefinitionCondition
        {
            Id = Guid.NewGuid(),
            Name = lang switch
            {
                LanguageCode.EN_US => "Asset/CI type",
                LanguageCode.PL_PL => "Typ zasobu/elementu konfiguracji",
                LanguageCode.DE_DE => "Ressourcen-/Konfigurationselementtyp",
                LanguageCode.ES_ES => "Tipo de activo/elemento de configuración",
                LanguageCode.FR_FR => "Type d’actif/élément de configuration",
                LanguageCode.VI_VN => "Loại tài sản/mục cấu hình",
                LanguageCode.NL_NL => "Type asset/configuratie-item",
                _ => "Asset/CI type",
            },
      
            LeftOperandValue = "AssetCIType.Id",
            Operator = "IN",
            RightOperandValue = JsonConvert.SerializeObject(new ArrayData<Guid>(assetCiTypeId)),
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.AssetCIType,
            FormDefinitionId = formDefinitionId
        };
    }
}
