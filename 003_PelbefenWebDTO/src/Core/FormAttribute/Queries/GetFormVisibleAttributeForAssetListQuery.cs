/*
 * Asset-context list query: a form key that validation rejects when null, an optional asset type
 * key and attribute values for manipulation.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Web.DTO.Core.FormAttribute.Queries;

public class GetFormVisibleAttributeForAssetListQuery : BaseListQuery
{
    [Required]
    public Guid? FormId { get; set; }

    public Guid? AssetTypeId { get; set; }

    public List<AttributeValueForManipulationDto>? AttributeValueList { get; set; }
}
