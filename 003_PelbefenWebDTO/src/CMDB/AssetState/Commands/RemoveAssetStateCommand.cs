/*
 * Delete request for an asset state; it adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.AssetState.Commands
{
    public class RemoveAssetStateCommand: DeleteCommand
    {
    }
}
