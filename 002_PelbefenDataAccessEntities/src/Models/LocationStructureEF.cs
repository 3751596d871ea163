using Pelbefen.DataAccess.Entities.ModelPartials;
using System;
using System.Collections.Generic;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// A location structure object is an organizational structure that represents a physical location structure.
/// </summary>
public partial class LocationStructureEF : HorizonEntityBase
{
    /// <summary>
    /// The name of the location structure.
    /// </summary>
    public string Name
    {
        get; set;
    }

    /// <summary>
    /// The description of the location structure.
    /// </summary>
    public string Description
    {
        get; set;
    }

    /// <summary>
    /// The full path name of the location structure. eg.: /root/sub1/sub2
    /// Fully qualified domain name.
    /// </summary>
    public string FullPathName
    {
        get; set;
    }

    /// <summary>
    /// Refence identifier of the organizational structure.
    /// </summary>
    public Guid OrganizationId
    {
        // Required. Every location, including a child location, carries its own organisation key.
        get; set;
    }

    /// <summary>
    /// Refence identifier of the parent(OU) in which the search will start.
    /// </summary>
    public Guid? ParentId
    {
        // A null ParentId marks a root location. Children are reached through InverseParent.
        get; set;
    }

    /// <summary>
    /// Connected organization.
    /// </summary>
    public OrganizationEF Organization
    {
        get; set;
    }

    /// <summary>
    /// Refence identifier of the person who managed the location structure.
    /// </summary>
    public Guid? ManagedById
    {
        // A location can be managed by a person, a user group, or both. The two keys are
        // independent and optional.
        get; set;
    }

    /// <summary>
    /// Refence identifier of the user group who managed the location structure.
    /// </summary>
    public Guid? ManagedByUserGroupId
    {
        get; set;
    }

    /// <summary>
    /// The manager of the location structure.
    /// </summary>
    public PersonEF ManagedBy
    {
        get; set;
    }

    /// <summary>
    /// The assignee user group of the location structure.
    /// </summary>
    public UserGroupEF ManagedByUserGroup
    {
        get; set;
    }

    public LocationStructureEF Parent
    {
        get; set;
    }

    /// <summary>
    /// Identificaion number ( NETVISOR ID ).
    /// </summary>
    public string IdentificationNumber
    {
        get; set;
    }

    /// <summary>
    /// Removal is recorded in RemovedDate and RemovedById rather than in the audit fields used by
    /// other entities.
    /// </summary>
    public DateTime? RemovedDate
    {
        get; set;
    }

    /// <summary>
    /// No constructor presets this or the other collections, so they stay null until loaded or
    /// assigned.
    /// </summary>
    public ICollection<LocationStructureEF> InverseParent
    {
        get; set;
    }
    public ICollection<IssueRelationEF> IssueRelation
    {
        get; set;
    }

    public ICollection<Models.PhysicalInventory.PhysicalInventoryRelationEF> PhysicalInventoryRelations
    {
        get; set;
    }

    public ICollection<ConfigurationOverrideEF> ConfigurationOverrides
    {
        get; set;
    }

    /// <summary>
    /// Generic attribute values typed to this entity.
    /// </summary>
    public ICollection<AttributeValueEF<LocationStructureEF>> AttributeValues
    {
        get; set;
    }

    /// <summary>
    /// Reference identifier of the user, who removed the entity.
    /// </summary>
    public Guid? RemovedById
    {
        get; set;
    }

    /// <summary>
    /// The user object, who removed the entity.
    /// </summary>
    public UserIdentityEF RemovedBy
    {
        get; set;
    }

    public string AddressCity
    {
        get; set;
    }
    public string AddressStreet
    {
        get; set;
    }
    public string AddressZipCode
    {
        get; set;
    }
    /// <summary>
    /// All phone numbers share this one string field.
    /// </summary>
    public string PhoneNumbers
    {
        get; set;
    }
    public string TerritorialCode
    {
        get; set;
    }

    public Guid? LocationStructureTypeId
    {
        get; set;
    }
    public LocationStructureTypeEF LocationStructureType
    {
        get; set;
    }

    /// <summary>
    /// An agent configuration group can be set per location, as it can on
    /// OrganizationalStructureEF.
    /// </summary>
    public Guid? AgentConfigurationGroupId
    {
        get; set;
    }
    public ConfigurationGroupEF AgentConfigurationGroup
    {
        get; set;
    }
}
