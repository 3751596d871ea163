namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Configuration items of any organization, or used by the user's organizations.
/// </summary>
public class ConfigurationItemWithOrganizationDataAccessLevelParams : DataAccessLevelParameters
{
    public bool AnyOrganization { get; set; }

    public bool MyOrganization { get; set; }
}
