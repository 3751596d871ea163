/*
 * Asset tree node kinds, using the same 0 to 2 numbering as AssetTreeLoadLevel.
 */
namespace Pelbefen.Web.DTO.CMDB.Asset.TreeGrid;

public enum AssetTreeNodeKind
{
    Organization = 0,
    AssetType = 1,
    Asset = 2
}
