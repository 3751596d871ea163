/*
 * Vendor update input with a new name and model list; it declares no Id of its own.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.AssetVendor.Commands
{
    public class UpdateAssetVendorCommand: UpdateCommand
    {
        public string Name { get; set; }
        public List<AssetVendorModelDto> Models { get; set; }
    }
}
