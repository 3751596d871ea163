using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.Configurations;

/// <summary>
/// One value that replaces a setting for an organization, a location, a single agent or a logged-on
/// user, each with a new Id when it is created.
/// </summary>
public class ConfigurationOverride : BaseModel
{
    public ConfigurationOverride()
    {
        Id = Guid.NewGuid();
    }

    /// <summary>
    /// Must match a template attribute key so the override can be tied to a template field.
    /// </summary>
    public string Key { get; set; }

    public string Value { get; set; }

    /// <summary>
    /// if Organizational Structure is set - this means, that all agents beneath the organizational structures will have this configuration override
    /// </summary>
    public Guid? OrganizationalStructureId { get; set; }

    /// <summary>
    /// The navigation and its Id are set separately; keep them consistent when assigning either.
    /// </summary>
    public OrganizationalStructure OrganizationalStructure { get; set; }

    /// <summary>
    /// if the location is set - this means, that all agents from this location will have this configuration override
    /// </summary>
    public Guid? LocationStructureId { get; set; }

    public LocationStructure LocationStructure { get; set; }

    /// <summary>
    /// if the agent guid is set - this means, that it's literally this agent that will have the configuration override.
    /// It does not make any sense if the others are filled in
    /// </summary>
    public Guid? AgentId { get; set; }

    public Agent Agent { get; set; }

    /// <summary>
    /// if the person id is set - this means, that all the agents will have this configuration override when the person is logged to the desktop of the agent
    /// </summary>
    public Guid? UserId { get; set; }

    public Person User { get; set; }

    /// <summary>
    /// Selects, which GUI feature this configuration override should show on - most of the time user's should have configuration overriden on WebHost Historical.
    /// And device owners - in LiveView.
    /// </summary>
    public ConfigurationOverrideType OverrideType { get; set; }
}
