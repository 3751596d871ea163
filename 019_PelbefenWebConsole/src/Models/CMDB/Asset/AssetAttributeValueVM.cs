/*
 * Asset-specific attribute value that adds nothing to AttributeValueVM; the DTO constructor hands
 * the DTO straight to the base.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;


namespace Pelbefen.Web.Console.Models.CMDB.Asset;

public class AssetAttributeValueVM : AttributeValueVM
{
    public AssetAttributeValueVM()
    {
    }

    public AssetAttributeValueVM(AttributeValueDto v) : base(v)
    {
    }
}
