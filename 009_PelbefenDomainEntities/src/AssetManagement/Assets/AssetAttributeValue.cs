/*
 * Closes the generic AttributeValue over Asset and adds no members of its own.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;

namespace Pelbefen.Domain.Entities.AssetManagement.Assets
{
    public class AssetAttributeValue : AttributeValue<Asset>
    {
    }
}
