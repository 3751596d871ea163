using System;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Organizations;
namespace Pelbefen.Domain.Entities.CMDB.ConfigurationItems;

/// <summary>
/// Represents the assignment of a configuration item to an organizational structure within an organization.
/// </summary>
/// <remarks>This class defines the membership relationship between configuration items and organizational
/// structures, such as departments or teams, and is typically used to manage resource allocation or reporting within an
/// organization. Each instance links a specific configuration item to an organizational structure, allowing tracking of
/// responsibility or ownership for resources.</remarks>
public class ConfigurationItemOrganizationalStructure : BaseModel
{
    /// <summary>
    /// Gets or sets the unique identifier of the configuration item associated with this instance.
    /// </summary>
    public Guid? ConfigurationItemId { get; set; }

    /// <summary>
    /// Gets or sets the unique identifier for the organizational structure associated with this instance.
    /// </summary>
    public Guid? OrganizationalStructureId { get; set; }

    /// <summary>
    /// Gets or sets the date and time when the assignment was created.
    /// </summary>
    public DateTime? CreatedDate { get; set; }

    /// <summary>
    /// Gets or sets the configuration item associated with this organizational structure.
    /// </summary>
    public ConfigurationItem ConfigurationItem { get; set; }

    /// <summary>
    /// Gets or sets the organizational structure that defines the hierarchical arrangement of units and responsibilities
    /// within the organization.
    /// </summary>
    public OrganizationalStructure OrganizationalStructure { get; set; }
}
