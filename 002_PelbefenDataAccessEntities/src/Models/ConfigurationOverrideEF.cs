/*
 * Key-value setting override with an OverrideType enum value. The four scope links (organizational
 * structure, location structure, agent and user) are each nullable and set independently.
 */
using System;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Entities.Models;

public class ConfigurationOverrideEF : HorizonEntityBase
{
    public string Key { get; set; }
    public string Value { get; set; }

    public Guid? OrganizationalStructureId { get; set; }
    public OrganizationalStructureEF? OrganizationalStructure { get; set; }
    public Guid? LocationStructureId { get; set; }
    public LocationStructureEF? LocationStructure { get; set; }
    public Guid? AgentId { get; set; }
    public Models.AgentsInventory.AgentEF? Agent { get; set; }
    /// <summary>
    /// UserId points to a PersonEF, not to a user identity.
    /// </summary>
    public Guid? UserId { get; set; }
    public PersonEF? User { get; set; }
    public ConfigurationOverrideType OverrideType { get; set; }
}
