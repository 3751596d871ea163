namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
/// <summary>
/// Params describing access to employees filed by location structures.
/// </summary>
public class LocationStructureDataAccessLevelParams : DataAccessLevelParameters
{
    /// <summary>
    /// Allows access to users connected to location structures assigned to the current user organizational units.
    /// </summary>
    public bool MyLocationlUnits { get; set; } = false;
    /// <summary>
    /// Allows access to any user connected to a location structure when no explicit location structure is selected.
    /// </summary>
    public bool AnyLocationUnit { get; set; } = false;

    /// <summary>
    /// Indicates whether all location-structure access users are disabled.
    /// </summary>
    /// <returns><see langword="true"/> when no explicit access user option is enabled; otherwise, <see langword="false"/>.</returns>
    public bool IsEmpty() => !MyLocationlUnits && !AnyLocationUnit && (this.AllowedLocationlUnits is null || !this.AllowedLocationlUnits.Any());

    /// <summary>
    /// Collection of location structures IDs allowed for access. 
    /// </summary>
    public List<Guid> AllowedLocationlUnits { get; set; } = [];
}
