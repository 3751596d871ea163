/*
 * Asset access parameters by organization, where IsEmpty reports whether no flag is set and no
 * organization id is listed.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

public class AssetWithOrganizationDataAccessLevelParams : DataAccessLevelParameters
{
    public bool MyOrganizations { get; set; }

    public bool WithoutOrganization { get; set; }

    public List<Guid> AllowedAssetOrganizations { get; set; } = new();

    /// <summary>
    /// A null list counts as empty through ?? false; for example, both flags false and
    /// AllowedAssetOrganizations null gives true.
    /// </summary>
    public bool IsEmpty()
    {
        return !MyOrganizations && !WithoutOrganization && !(AllowedAssetOrganizations?.Any() ?? false);
    }
}
