/*
 * Delete request for an asset attribute value; it adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.AssetAttributeValue.Commands
{
    public class DeleteAssetAttributeValueCommand : DeleteCommand
    {
    }
}
