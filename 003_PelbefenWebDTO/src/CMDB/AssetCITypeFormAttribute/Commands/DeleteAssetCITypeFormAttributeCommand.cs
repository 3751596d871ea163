/*
 * Delete request for one form attribute; it adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute.Commands
{
    public class DeleteAssetCITypeFormAttributeCommand: DeleteCommand
    {
        
    }
}
