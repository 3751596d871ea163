namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// CRU contracts by location name; UserLocations adds the user's own locations.
/// </summary>
public class CRUContractWithLocationDataAccessLevelParams : DataAccessLevelParameters
{
    public bool UserLocations { get; set; }

    public bool AnyLocations { get; set; }

    public List<string> AllowedLocations { get; set; } = [];
}
