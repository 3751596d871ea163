/*
 * Asset-type access parameters: an AnyAssetType flag and a list of allowed type ids, initialized
 * empty.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

public class AssetTypeDataAccessLevelParams : DataAccessLevelParameters
{
    public bool AnyAssetType { get; set; }

    public List<Guid> AllowedAssetTypes { get; set; } = new();
}
