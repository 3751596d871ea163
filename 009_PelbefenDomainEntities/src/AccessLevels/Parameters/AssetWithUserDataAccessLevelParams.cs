namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Assets the user uses or manages, optionally with their sub-assets, and assets whose
/// configuration item is connected to the user by one of the listed relation types.
/// </summary>
public class AssetWithUserDataAccessLevelParams : DataAccessLevelParameters
{
    public bool UserAsAssetUser { get; set; }

    public bool UserAsAssetManager { get; set; }

    public bool IncludeSubAssets { get; set; }

    public List<Guid> ConnectedToUserWithRelationTypes { get; set; } = [];
}
