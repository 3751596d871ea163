using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// Removal is recorded in RemovedDate and RemovedById. Disabled and Hidden are separate flags.
/// </summary>
public class UserGroupEF : HorizonEntityBase
{
    public UserGroupType GroupType { get; set; }
    /// <summary>
    /// From AD: SAM Account Name
    /// </summary>
    public string? Name { get; set; }
    public string? Description { get; set; }
    /// <summary>
    /// The directory service fields below are filled by directory synchronization, as the trailing
    /// notes say. Each one depends on the domain controller and synchronization configuration being
    /// set.
    /// </summary>
    public Guid? DomainControllerId { get; set; } // write, synchronize ad member to user group obj, validate dnc is same as specified in config
    public Guid? DirectoryServiceSynchronizationConfigurationId { get; set; } // write during ad synchronization, validate configuration belongs to specified dnc
    public string? DirectoryServiceDn { get; set; }                 // write during ad synchronization, validate ad synchronization configuration and dnc is set
    public string? DirectoryServiceObjectId { get; set; }      // write during ad synchronization, validate ad synchronization configuration and dnc is set
    public DomainGroupType? DomainGroupType { get; set; }           // write during ad synchronization, validate ad synchronization configuration and dnc is set
    /// <summary>
    /// EmailAddress is the only required string. Name, DisplayName and Description may be null.
    /// </summary>
    public string EmailAddress { get; set; }
    public string? DisplayName { get; set; }         // displayName in ad
    public Guid? OrganizationalStructureId { get; set; }
    public Guid? DefaultRoleId { get; set; }         // default role linked to this usergroup
    public Guid? ManagedByPersonId { get; set; }
    public Guid? ManagedByUserGroupId { get; set; }
    public DateTime? RemovedDate { get; set; }
    public Guid? RemovedById { get; set; }
    public string? DisplayValue { get; set; }
    public Guid? OrganizationContractBillingRateUnitMultiplierId { get; set; }
    public bool Disabled { get; set; }

    public bool Hidden { get; set; }

    /// <summary>
    /// Disabled and DisabledDate are separate columns, and nothing here keeps them in step.
    /// </summary>
    public DateTime? DisabledDate { get; set; }

    public DomainControllerEF DomainController { get; set; }
    public DirectoryServiceSynchronizationConfigurationEF DirectoryServiceSynchronizationConfiguration { get; set; }
    public OrganizationalStructureEF OrganizationalStructure { get; set; }
    /// <summary>
    /// This is qualified with Models.Roles because that namespace is not imported in this file.
    /// </summary>
    public Models.Roles.RoleEF DefaultRole { get; set; }
    public PersonEF ManagedByPerson { get; set; }
    /// <summary>
    /// This refers back to UserGroupEF, so a group can be managed by another group. Nothing here
    /// stops a group from naming itself.
    /// </summary>
    public UserGroupEF ManagedByUserGroup { get; set; }
    public OrganizationContractBillingRateUnitMultiplierEF OrganizationContractBillingRateUnitMultiplier { get; set; }
    public ICollection<UserGroupMemberEF> UserGroupMember { get; set; }
    public ICollection<IssueEF> Issue { get; set; }
}
