/*
 * Adds one permission with two children under an existing permission taken from a lookup. The
 * children go in the new permission's Children list, so a single AddAsync and commit carry the
 * whole group.
 */
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class UserPortalGridEditDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var parents = await context.Permissions.GetAll((int)PermissionCode.FullAccessToUserPortal);
        // The first record of the lookup becomes the parent. An empty result leaves parent null,
        // and reading parent.Id then throws.
        var parent = parents.Data.FirstOrDefault();

        var permissionGridEditUsers = new Permission((int)PermissionCode.FullAccessToUserPortal,
            PermissionCode.FullAccessToUserPortal.ToString(), context.DralaDexId) { ParentId = parent.Id, Children = new() };
        permissionGridEditUsers.Children.Add(new Permission((int)PermissionCode.FullAccessToUserPortal,
            PermissionCode.FullAccessToUserPortal.ToString(), context.DralaDexId));
        permissionGridEditUsers.Children.Add(new Permission((int)PermissionCode.FullAccessToUserPortal,
            PermissionCode.FullAccessToUserPortal.ToString(), context.DralaDexId));
        await context.Permissions.AddAsync(permissionGridEditUsers);
        await context.CommitAsync();
    }
}
