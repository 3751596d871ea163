/*
 * Reads the FullAccessToRoles permission, adds the new permission with that permission's Id as its
 * ParentId, commits, and then grants the new code to the admin role through
 * MissingRolePermissionsService.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Adds PossibilityToEditRolePermissions under FullAccessToRoles and grants it to the admin role
    /// only.
    /// </summary>
    public class EditRolePermissionsPermissionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var parentCode = await context.Permissions.GetAll((int)PermissionCode.FullAccessToRoles);
            // Only the first result is used, and it must exist, because its Id is read without a
            // check.
            var parent = parentCode.Data.FirstOrDefault();

            // This local helper builds a permission from the enum: the numeric value becomes the
            // code and the enum name becomes the name. The tenant comes from the context.
            Permission New(PermissionCode code, Guid parentId) => new Permission((int)code, code.ToString(), context.DralaDexId, null)
            {
                ParentId = parentId
            };

            await context.Permissions.AddAsync(New(PermissionCode.PossibilityToEditRolePermissions, parent.Id));


            // The commit runs before the admin grant so that the permission row exists when the
            // grant is made.
            await context.CommitAsync();

            await MissingRolePermissionsService.AddForAdminRole(context, new List<int>
            {
                (int)PermissionCode.PossibilityToEditRolePermissions
            });
        }
    }
}
