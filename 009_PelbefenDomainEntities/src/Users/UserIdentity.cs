using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Domain.Entities.Roles;

namespace Pelbefen.Domain.Entities.Users;

/// <summary>
/// A sign-in identity of a person. Its roles are the roles assigned to it directly plus the
/// default roles of the person's user groups.
/// </summary>
public class UserIdentity : BaseModel, ICloneable
{
    public UserIdentity()
    {
        UserIdentityRole = new List<UserIdentityRole>();
        UserLogin = new List<UserLogin>();
        RemovedIssues = new List<Issue>();
    }

    /// <summary>
    /// A new default identity (fresh Id) of the given person in the given tenant. The parameter
    /// names match no member, so AutoMapper keeps building identities with the parameterless one.
    /// </summary>
    public UserIdentity(Person ofPerson, Guid inTenant) : this()
    {
        Id = Guid.NewGuid();
        DralaDexId = inTenant;
        Name = "#Default";
        Person = ofPerson;
        PersonId = ofPerson.Id;
    }

    public string Name { get; set; }
    public string Description { get; set; }
    public Guid PersonId { get; set; }
    public Person Person { get; set; }
    public Guid? LogoFileResourceId { get; set; }
    public bool IsAgentServiceDesk { get; set; }
    public bool IsAgentManagement { get; set; }
    public bool BusinessApprover { get; set; }
    public DateTime? LastLoginDate { get; set; }
    public DateTime? RemovedDate { get; set; }
    public Guid? RemovedById { get; set; }

    public List<Issue> RemovedIssues { get; set; }
    public List<UserLogin> UserLogin { get; set; }
    public List<UserIdentityRole> UserIdentityRole { get; set; }

    /// <summary>
    /// Replaces the directly assigned roles with the given ones.
    /// </summary>
    public void UpdateRoles(List<Guid> roleIds)
    {
        UserIdentityRole ??= new List<UserIdentityRole>();
        UserIdentityRole.RemoveAll(x => !roleIds.Contains(x.RoleId));
        AssignRoles(roleIds);
    }

    /// <summary>
    /// Adds the given roles to the directly assigned ones; roles already assigned stay once.
    /// </summary>
    public void AssignRoles(List<Guid> roleIds)
    {
        UserIdentityRole ??= new List<UserIdentityRole>();
        foreach (Guid roleId in roleIds.Distinct())
        {
            if (UserIdentityRole.Any(x => x.RoleId == roleId))
                continue;
            UserIdentityRole.Add(new UserIdentityRole { RoleId = roleId, UserIdentityId = Id, DralaDexId = DralaDexId });
        }
    }

    /// <summary>
    /// Directly assigned roles followed by the default roles of the person's groups, each role
    /// once. Roles that are not loaded are left out.
    /// </summary>
    public List<Role> GetAllRoles()
    {
        List<Role> roles = (UserIdentityRole ?? new List<UserIdentityRole>())
            .Select(x => x.Role)
            .Where(x => x is not null)
            .ToList();

        IEnumerable<Role> groupRoles = Person?.UserGroupMember?
            .Select(x => x.UserGroup?.DefaultRole)
            .Where(x => x is not null) ?? Enumerable.Empty<Role>();

        foreach (Role role in groupRoles)
        {
            if (!roles.Any(x => x.Id == role.Id))
                roles.Add(role);
        }

        return roles;
    }

    /// <summary>
    /// The permissions of all roles, each permission once.
    /// </summary>
    public List<Permission> GetAllPermissions()
    {
        return GetAllRoles()
            .Where(x => x.RolePermissions is not null)
            .SelectMany(x => x.RolePermissions)
            .Where(x => x.Permission is not null)
            .Select(x => x.Permission)
            .DistinctBy(x => x.Id)
            .ToList();
    }

    public object Clone()
    {
        return MemberwiseClone();
    }
}
