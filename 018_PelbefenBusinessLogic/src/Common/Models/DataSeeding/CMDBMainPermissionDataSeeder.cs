using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Adds CI-management permissions under two existing parent permissions and then grants all of them
/// to the admin role.
/// </summary>
public class CMDBMainPermissionDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Both parents must already exist; a null result makes every .Value below throw before
        // anything is added.
        Guid? manageCIId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.ManageCIs);
        Guid? configurationManagementPermissionId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.HDConfigurationManagement_AssetOperation_VIEW);

        // This one hangs under the asset-view permission, while every other permission here sits
        // under ManageCIs.
        await context.Permissions.AddAsync(new Permission((int)PermissionCode.HDConfigurationManagement_CIOperation_MODIFY, PermissionCode.HDConfigurationManagement_CIOperation_MODIFY.ToString(), context.DralaDexId, null)
        {
            ParentId = configurationManagementPermissionId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.ManageCIs_AddCI, PermissionCode.ManageCIs_AddCI.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.ManageCIs_FormSchema_VIEW, PermissionCode.ManageCIs_FormSchema_VIEW.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.ManageCIs_FormSchema_ADD, PermissionCode.ManageCIs_FormSchema_ADD.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.ManageCIs_FormSchema_DELETE, PermissionCode.ManageCIs_FormSchema_DELETE.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.ManageCIs_History_VIEW, PermissionCode.ManageCIs_History_VIEW.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.ManageCIs_ReloadAll, PermissionCode.ManageCIs_ReloadAll.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.ManageCIs_ResetToDefaultOrReload, PermissionCode.ManageCIs_ResetToDefaultOrReload.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.ManageCIs_ResetToDefault, PermissionCode.ManageCIs_ResetToDefault.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.ManageCIs_TreeView_UPDATE, PermissionCode.ManageCIs_TreeView_UPDATE.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.ManageCIs_VIEW, PermissionCode.ManageCIs_VIEW.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.ManageCIs_Visualizations_AddEdit, PermissionCode.ManageCIs_Visualizations_AddEdit.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.ManageCIs_Visualizations_VIEW, PermissionCode.ManageCIs_Visualizations_VIEW.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        // Commits before granting so the admin role step can find the new permissions by code.
        await context.CommitAsync();

        // This list must match the permissions added above; a code added there but left out here
        // is not given to the admin role.
        await MissingRolePermissionsService.AddForAdminRole(context, 
        [

             (int)PermissionCode.HDConfigurationManagement_CIOperation_MODIFY,
             (int)PermissionCode.ManageCIs_AddCI,
             (int)PermissionCode.ManageCIs_FormSchema_VIEW,
             (int)PermissionCode.ManageCIs_FormSchema_ADD,
             (int)PermissionCode.ManageCIs_FormSchema_DELETE,
             (int)PermissionCode.ManageCIs_History_VIEW,
             (int)PermissionCode.ManageCIs_ReloadAll,
             (int)PermissionCode.ManageCIs_ResetToDefaultOrReload,
             (int)PermissionCode.ManageCIs_ResetToDefault,
             (int)PermissionCode.ManageCIs_TreeView_UPDATE,
             (int)PermissionCode.ManageCIs_VIEW,
             (int)PermissionCode.ManageCIs_Visualizations_AddEdit,
             (int)PermissionCode.ManageCIs_Visualizations_VIEW,
        ]);
    }
}
