namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Parameters describing an access level based on a set organization type
/// </summary>
public class OrganizationWithTypeDataAccessLevelParams : BasicDataAccessLevelParameters
{
    /// <summary>
    /// When true, every organization type is allowed and AllowedTypes is ignored.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Display(Name = "All organization types")]
    public bool AnyType { get; set; } = false;

    /// <summary>
    /// Empty only when the wildcard is off and the list is null or has no entries.
    /// </summary>
    public bool IsEmpty() => !AnyType && (this.AllowedTypes is null || !this.AllowedTypes.Any());
    
    [System.ComponentModel.DataAnnotations.Display(Name = "Allowed organization types")]
    public List<Guid> AllowedTypes { get; set; } = [];
}
