/*
 * Delete request for a CI type; it adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.AssetCIType.Commands
{
    public class DeleteAssetCITypeCommand: DeleteCommand
    {
    }
}
