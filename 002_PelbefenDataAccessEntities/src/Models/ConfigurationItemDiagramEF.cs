/*
 * Saved diagram for a configuration item. DiagramData holds the drawing as a string, alongside an
 * owner, an access type and flags for default, template and system diagrams.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models;

public class ConfigurationItemDiagramEF : HorizonEntityBase
{

    public string Name { get; set; }
    public Guid? ConfigurationItemId { get; set; }
    public string DiagramData { get; set; }
    /// <summary>
    /// OwnerId is nullable, so a diagram may have no owning person.
    /// </summary>
    public Guid? OwnerId { get; set; }
    public AccessTypeEF AccessType { get; set; }
    public bool IsDefault { get; set; }
    public bool IsTemplate { get; set; }
    public bool IsSystem { get; set; }
    public PersonEF Owner { get; set; }

    public ConfigurationItemEF? ConfigurationItem { get; set; }
}
