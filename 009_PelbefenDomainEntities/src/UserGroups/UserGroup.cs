/*
 * Holds one user group as a mutable entity: its name and display fields, links to a domain
 * controller, a directory object, an organizational structure and a default role, the person or
 * group that manages it, removal and disable stamps, and its membership rows. Pairs such as
 * DefaultRoleId and DefaultRole hold the same link twice, once as a key and once as a loaded
 * object. Nothing in this class keeps the two in step.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.UserGroups;

/// <summary>
/// A group of persons. Its default role is granted to every member, and directory-synchronised
/// groups keep the directory object they came from.
/// </summary>
public class UserGroup : BaseModel, ICloneable
{
    public UserGroup()
    {
        // The member list starts empty, so members can be added straight away. The setter can
        // still replace the list, including with null.
        UserGroupMember = new List<UserGroupMember>();
    }

    public UserGroupType GroupType { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid? DomainControllerId { get; set; }
    public DomainController DomainController { get; set; }
    public Guid? DirectoryServiceSynchronizationConfigurationId { get; set; }
    public string DirectoryServiceDn { get; set; }
    public string DirectoryServiceObjectId { get; set; }
    public DomainGroupType? DomainGroupType { get; set; }
    public string EmailAddress { get; set; }
    public string DisplayName { get; set; }
    public Guid? OrganizationalStructureId { get; set; }
    public OrganizationalStructure OrganizationalStructure { get; set; }
    public Guid? DefaultRoleId { get; set; }
    public Role DefaultRole { get; set; }
    public Guid? ManagedByPersonId { get; set; }
    public Person ManagedByPerson { get; set; }
    public Guid? ManagedByUserGroupId { get; set; }
    public UserGroup ManagedByUserGroup { get; set; }
    public DateTime? RemovedDate { get; set; }
    public Guid? RemovedById { get; set; }
    public string DisplayValue { get; set; }
    public Guid? OrganizationContractBillingRateUnitMultiplierId { get; set; }
    public OrganizationContractBillingRateUnitMultiplier OrganizationContractBillingRateUnitMultiplier { get; set; }
    public bool Disabled { get; set; }
    public bool Hidden { get; set; }
    public DateTime? DisabledDate { get; set; }

    public List<UserGroupMember> UserGroupMember { get; set; }

    public object Clone()
    {
        // MemberwiseClone makes a shallow copy. The clone shares the same UserGroupMember list and
        // navigation objects as the original, so a member added through either one shows up in
        // both.
        return MemberwiseClone();
    }
}
