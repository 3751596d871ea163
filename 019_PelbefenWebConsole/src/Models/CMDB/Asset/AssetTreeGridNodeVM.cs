/*
 * Holds one node of an asset tree grid as plain settable properties. NodeId and the optional
 * ParentNodeId link nodes into a tree, and Asset may carry the node's inline asset data.
 */
using Pelbefen.Web.DTO.CMDB.Asset.TreeGrid;

namespace Pelbefen.Web.Console.Models.CMDB.Asset
{
    public class AssetTreeGridNodeVM
    {
        public bool IsLeafType { get; set; }
        public string NodeId { get; set; }
        public string? ParentNodeId { get; set; }
        public AssetTreeNodeKind Kind { get; set; }
        public string Label { get; set; }
        public bool HasChildren { get; set; }

        public Guid? OrganizationId { get; set; }
        public Guid? AssetTypeId { get; set; }
        public Guid? AssetId { get; set; }

        public AssetGridInlineVM? Asset { get; set; }

        public AssetTreeGridNodeVM() { }
    }
}
