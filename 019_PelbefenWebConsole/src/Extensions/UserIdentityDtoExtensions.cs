/*
 * Works out a user's effective roles and permissions. Roles assigned to the user come first,
 * followed by the default roles of the given user groups. Permissions are then collected from all
 * of those roles, and duplicates are removed.
 */
using Pelbefen.Web.DTO.Core.Permission;
using Pelbefen.Web.DTO.Core.Role;
using Pelbefen.Web.DTO.Core.UserGroup;
using Pelbefen.Web.DTO.Core.UserIdentity;

namespace Pelbefen.Web.Console.Extensions;

public static class UserIdentityDtoExtensions
{
    public static List<int> GetPermissionCodes(this UserIdentityDto userIdentityDto, List<UserGroupDto> userGroups)
    {
        // The set drops repeated codes, so a permission granted by two roles is listed only once.
        return GetAllPermissions(userIdentityDto, userGroups).Select(x => x.Code).ToHashSet().ToList();
    }
    
    public static List<RoleDto> GetAllRoles(this UserIdentityDto userIdentityDto, List<UserGroupDto> userGroups)
    {
        var directRoles = userIdentityDto.UserIdentityRole.Select(e => e.Role).ToList();

        // Groups without a default role add nothing.
        var inheritedRoles = userGroups.Where(x => x.DefaultRole != null)
            .Select(x => x.DefaultRole!).ToList();

        if (inheritedRoles is not null && inheritedRoles.Any())
        {
            foreach (var inheritedRole in inheritedRoles!)
            {
                // prevent double adding
                if (directRoles.Any(x => x.Id == inheritedRole.Id))
                    continue;

                // add inherited user roles
                directRoles.Add(inheritedRole);
            }
        }

        return directRoles;
    }

    public static List<PermissionDto> GetAllPermissions(this UserIdentityDto userIdentityDto,
        List<UserGroupDto> userGroups)
    {
        var roles = userIdentityDto.GetAllRoles(userGroups);
        // Flatten all permissions from roles
        var permissions = roles
            .Where(r => r.RolePermissions is not null)
            .SelectMany(r => r.RolePermissions)
            .Where(rp => rp.Permission is not null)
            .Select(rp => rp.Permission!)
            .ToHashSet()
            .ToList();


        return permissions;
    }
}
