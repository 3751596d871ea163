/*
 * Asset tree load depths: organizations 0, asset types 1, assets 2.
 */
namespace Pelbefen.Web.DTO.CMDB.Asset.TreeGrid;

public enum AssetTreeLoadLevel
{
    Organizations = 0,
    AssetTypes = 1,
    Assets = 2
}
