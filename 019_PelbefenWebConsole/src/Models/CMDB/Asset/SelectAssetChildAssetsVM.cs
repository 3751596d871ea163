/*
 * Asset picker modal tied to one AssetId, with ChildRelationType set to true unless it is assigned
 * otherwise.
 */
using System;

namespace Pelbefen.Web.Console.Models.CMDB.Asset
{
    public class SelectAssetChildAssetsVM : SelectAssetsVM
    {
        public Guid AssetId { get; set; }
        public bool ChildRelationType { get; set; } = true;

        public SelectAssetChildAssetsVM() : base("Assets/SelectAssetChildAssetsView") { }
    }
}
