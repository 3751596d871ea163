/*
 * Asset access parameters by subordinate role, where IsEmpty is true only when all four flags are
 * false, including IncludeSubAssets.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

public class AssetWithSubordinateDataAccessLevelParams : DataAccessLevelParameters
{
    public bool SubordinateAsUser { get; set; }

    public bool SubordinateAsManager { get; set; }

    public bool SubordinateAsLiquidator { get; set; }

    public bool IncludeSubAssets { get; set; }

    public bool IsEmpty()
    {
        return !SubordinateAsUser && !SubordinateAsManager && !SubordinateAsLiquidator && !IncludeSubAssets;
    }
}
