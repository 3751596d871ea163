/*
 * Request to delete an asset state; it adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventoryAssetState.Commands
{
    public class RemovePhysicalInventoryAssetStateCommand : DeleteCommand
    {
    }
}
