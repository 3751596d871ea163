/*
 * A tree view model over AssetGridInlineVM rows with the fixed key "AssetTreeView", plus an
 * optional scan software application name, a version and an id-to-name lookup.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.DTO.CMDB.Asset.TreeGrid;

namespace Pelbefen.Web.Console.Models.CMDB.Asset
{
    public class AssetTreeViewVM : TreeViewVM<AssetGridInlineVM>
    {
        public string? ScanSoftwareApplicationName { get; set; }
        public string? ScanSoftwareApplicationVersion { get; set; }
        public Dictionary<Guid, string>? ScanSoftwareApplicationNames { get; set; }

        public AssetTreeViewVM() : base()
        {
            Key = "AssetTreeView";
        }
    }
}
