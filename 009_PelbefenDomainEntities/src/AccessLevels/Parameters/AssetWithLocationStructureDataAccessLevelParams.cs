/*
 * Asset access parameters scoped by location structure: two selection flags, a hierarchy level
 * paired with its UseLocationStructureHierarchyLevel switch, and a list of allowed structure ids
 * that starts empty.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

public class AssetWithLocationStructureDataAccessLevelParams : DataAccessLevelParameters
{
    public bool MyLocationStructures { get; set; }

    public bool ManagedLocationStructures { get; set; }

    public bool UseLocationStructureHierarchyLevel { get; set; }

    public int LocationStructureHierarchyLevel { get; set; }

    public List<Guid> AllowedLocationStructures { get; set; } = new();
}
