using System;
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.ModelPartials;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// An organizational structure is an organizational structure that represents an organization's
/// directory service structure or physical areas.
/// </summary>
public partial class OrganizationalStructureEF : HorizonEntityBase
{
    /// <summary>
    /// Presets the child and member sets, so they can be added to a new unit directly.
    /// IssueRelation, ConfigurationOverrides, OrganizationalStructureRelations and Issue are not
    /// preset and stay null until loaded or assigned.
    /// </summary>
    public OrganizationalStructureEF()
    {
        InverseParent = new HashSet<OrganizationalStructureEF>();
        OrganizationPerson = new HashSet<OrganizationPersonEF>();
    }

    /// <summary>
    /// The technical identifier (LDAP - DistinguishedName) of the organization structure in the directory service.
    /// </summary>
    public string DirectoryServiceDn
    {
        // The DN changes when the directory object is moved or renamed, while objectGUID stays the
        // same. That makes DirectoryServiceObjectId the stable key for matching a unit to its
        // directory object.
        get; set;
    }

    /// <summary>
    /// The technical identifier (LDAP - objectGUID) of the organization structure in the directory service.
    /// </summary>
    public string DirectoryServiceObjectId
    {
        get; set;
    }

    /// <summary>
    /// Reference identifier of the domain controller.
    /// </summary>
    public Guid? DomainControllerId
    {
        // Optional, so a unit can exist without a domain controller.
        get; set;
    }

    /// <summary>
    /// Reference object of the connected domain controller.
    /// </summary>
    public DomainControllerEF DomainController
    {
        get; set;
    }

    /// <summary>
    /// The name of the organizational structure.
    /// </summary>
    public string Name
    {
        get; set;
    }
    /// <summary>
    /// The description of the organizational structure.
    /// </summary>
    public string Description
    {
        get; set;
    }
    /// <summary>
    /// The full path name of the organizational structure. eg.: /root/sub1/sub2
    /// Fully qualified domain name.
    /// </summary>
    public string FullPathName
    {
        // A stored value, not computed from Parent. Renaming or moving a parent leaves the paths
        // of its children unchanged unless they are rewritten too.
        get; set;
    }

    /// <summary>
    /// Refence identifier of the organizational structure.
    /// </summary>
    public Guid OrganizationId
    {
        // Required. Every unit, including a child unit, carries its own organisation key.
        get; set;
    }

    /// <summary>
    /// Refence identifier of the parent(OU) in which the search will start.
    /// </summary>
    public Guid? ParentId
    {
        // A null ParentId marks a root unit. Children are reached through InverseParent.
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
    /// Refence identifier of the person who managed the organization structure.
    /// </summary>
    public Guid? ManagedById
    {
        // A unit can be managed by a person, a user group, or both. The two keys are independent
        // and optional.
        get; set;
    }

    /// <summary>
    /// Refence identifier of the user group who managed the organization structure.
    /// </summary>
    public Guid? ManagedByUserGroupId
    {
        get; set;
    }

    /// <summary>
    /// Reference identifier of the agent configuration to apply for this org.
    /// </summary>
    public Guid? AgentConfigurationGroupId
    {
        get; set;
    }

    /// <summary>
    /// Reference object of the configuration to apply for this org.
    /// </summary>
    public ConfigurationGroupEF AgentConfigurationGroup
    {
        get; set;
    }

    /// <summary>
    /// The manager of the organizational structure.
    /// </summary>
    public PersonEF ManagedBy
    {
        get; set;
    }

    /// <summary>
    /// The assignee user group of the organizational structure.
    /// </summary>
    public UserGroupEF ManagedByUserGroup
    {
        get; set;
    }

    public OrganizationalStructureEF Parent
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
    /// RemovedDate and Disabled are separate. A unit can be disabled without being removed, and the
    /// reverse.
    /// </summary>
    public DateTime? RemovedDate
    {
        get; set;
    }

    public ICollection<OrganizationalStructureEF> InverseParent
    {
        get; set;
    }
    /// <summary>
    /// Membership rows linking people to this unit.
    /// </summary>
    public ICollection<OrganizationPersonEF> OrganizationPerson
    {
        get; set;
    }
    public ICollection<IssueRelationEF> IssueRelation
    {
        get; set;
    }

    public ICollection<ConfigurationOverrideEF> ConfigurationOverrides
    {
        get; set;
    }

    public ICollection<OrganizationalStructureRelationEF> OrganizationalStructureRelations
    {
        get; set;
    }

    public ICollection<IssueEF> Issue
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

    public bool Disabled
    {
        get; set;
    }
}
