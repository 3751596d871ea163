/*
 * Delete request for a vendor; it adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.AssetVendor.Commands
{
    public class RemoveAssetVendorCommand: DeleteCommand
    {
    }
}
