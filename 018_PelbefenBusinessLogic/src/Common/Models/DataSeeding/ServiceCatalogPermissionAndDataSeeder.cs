/*
 * Creates a five-permission service catalog branch under the help desk rule definition preview
 * permission, then links all five to the admin, user and issue assignee person roles. Permissions
 * go in level by level: each level is committed before its id is looked up by code to become the
 * parent of the next level. Roles are then reloaded, extended and saved one after another, with a
 * commit after each.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
	public class ServiceCatalogPermissionAndDataSeeder : IDataSeeder
	{
        public async Task SeedDataAsync(DAOContext context)
        {
            // Permissions
            Guid? parentPermission1Id = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.AccessToPreviewHelpdeskRuleDefinitionList);
            // The new node hangs under the AccessToPreviewHelpdeskRuleDefinitionList permission;
            // if that lookup yields null, ParentId is null.
            Permission serviceCatalogPermission1 = CreatePermission(context, PermissionCode.AccessToServiceCatalog, parentPermission1Id);
            await context.Permissions.AddAsync(serviceCatalogPermission1);
            await context.CommitAsync();
            // Reads back by code the permission committed just above, making it the parent of the
            // category tree permission.
            Guid? parentPermission2Id = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.AccessToServiceCatalog);
            await context.Permissions.AddAsync(CreatePermission(context, PermissionCode.AccessToServiceCatalogCategoryTree, parentPermission2Id));
            await context.CommitAsync();
            Guid? parentPermission3Id = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.AccessToServiceCatalogCategoryTree);
            // Add, edit and remove are siblings that share the category tree parent and are
            // committed together.
            Permission serviceCatalogAdd = CreatePermission(context, PermissionCode.PossibilityToAddServiceCategory, parentPermission3Id);
            Permission serviceCatalogEdit = CreatePermission(context, PermissionCode.PossibilityToEditServiceCategory, parentPermission3Id);
            Permission serviceCatalogRemove = CreatePermission(context, PermissionCode.PossibilityToRemoveServiceCategory, parentPermission3Id);
            await context.Permissions.AddAsync(serviceCatalogAdd);
            await context.Permissions.AddAsync(serviceCatalogEdit);
            await context.Permissions.AddAsync(serviceCatalogRemove);
            await context.CommitAsync();

            // RolePermissions
            var roles = await context.Roles.GetAllAsync();
            var roleAdmin = roles.Data.FirstOrDefault(x => x.SystemCode == SystemTypeCode.Admin_Role);
            // Every stored permission whose code is one of the five gets a RolePermission for the
            // admin role, so with one row per code the role gains five links. The null-forgiving
            // operator assumes the admin role exists.
            roleAdmin!.RolePermissions.AddRange(context.Permissions.GetAllAsync().Result.Data.Where(p => p.Code == (int)PermissionCode.AccessToServiceCatalog || p.Code == (int)PermissionCode.AccessToServiceCatalogCategoryTree || p.Code == (int)PermissionCode.PossibilityToAddServiceCategory || p.Code == (int)PermissionCode.PossibilityToEditServiceCategory || p.Code == (int)PermissionCode.PossibilityToRemoveServiceCategory).Select(x => new RolePermission() { PermissionId = x.Id, DralaDexId = context.DralaDexId, RoleId = roleAdmin.Id }));
            await context.Roles.EditAsync(roleAdmin);
            await context.CommitAsync();

            // Roles are fetched again after the previous commit, so each role is edited from a
            // fresh load.
            roles = await context.Roles.GetAllAsync();
            var roleUser = roles.Data.FirstOrDefault(x => x.SystemCode == SystemTypeCode.User_Role);
            roleUser!.RolePermissions.AddRange(context.Permissions.GetAllAsync().Result.Data.Where(x => x.Code == (int)PermissionCode.AccessToServiceCatalog || x.Code == (int)PermissionCode.AccessToServiceCatalogCategoryTree || x.Code == (int)PermissionCode.PossibilityToAddServiceCategory || x.Code == (int)PermissionCode.PossibilityToEditServiceCategory || x.Code == (int)PermissionCode.PossibilityToRemoveServiceCategory).Select(x => new RolePermission() { PermissionId = x.Id, DralaDexId = context.DralaDexId, RoleId = roleUser.Id }));
            await context.Roles.EditAsync(roleUser);
            await context.CommitAsync();

            roles = await context.Roles.GetAllAsync();
            // The issue assignee person role receives the same five permissions as the admin and
            // user roles.
            var roleServiceCatalogPerson = roles.Data.FirstOrDefault(x => x.SystemCode == SystemTypeCode.IssueAssigneePerson_Role);
            roleServiceCatalogPerson!.RolePermissions.AddRange(context.Permissions.GetAllAsync().Result.Data.Where(x => x.Code == (int)PermissionCode.AccessToServiceCatalog || x.Code == (int)PermissionCode.AccessToServiceCatalogCategoryTree || x.Code == (int)PermissionCode.PossibilityToAddServiceCategory || x.Code == (int)PermissionCode.PossibilityToEditServiceCategory || x.Code == (int)PermissionCode.PossibilityToRemoveServiceCategory).Select(x => new RolePermission() { PermissionId = x.Id, DralaDexId = context.DralaDexId, RoleId = roleServiceCatalogPerson.Id }));
            await context.Roles.EditAsync(roleServiceCatalogPerson);
            await context.CommitAsync();
        }

        static Permission CreatePermission(DAOContext context, PermissionCode code, Guid? parentId)
        {
            // The name is the enum member's name, so PossibilityToEditServiceCategory becomes
            // "PossibilityToEditServiceCategory". The null is cast to string? as the fourth
            // argument, and ParentId is set after construction.
            return new(code: (int)code, name: code.ToString(), dralaDexId: context.DralaDexId, (string?)null) { ParentId = parentId };
        }
    }
}
