/*
 * Adds FullAccessToDocumentProtocols permissions under the FullAccessToManageDocument permission
 * and grants the code to the admin role. The parent is looked up by its code, and its Id becomes
 * ParentId on each new permission. The new rows are committed before
 * MissingRolePermissionsService.AddForAdminRole is called.
 */
using Pelbefen.BusinessLogic.Common;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Permissions;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DocumentProtocolsPermissionsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // FirstOrDefault takes the first permission returned for the FullAccessToManageDocument
        // code; its Id becomes the ParentId below.
        var documentManagementPermissions = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToManageDocument)).Data.FirstOrDefault();

        // The permission's name comes from ToString on the enum member, so it reads
        // FullAccessToDocumentProtocols.
        var protocolPermission = new Permission((int)PermissionCode.FullAccessToDocumentProtocols, ((PermissionCode)PermissionCode.FullAccessToDocumentProtocols).ToString(), context.DralaDexId) { ParentId = documentManagementPermissions.Id };
        await context.Permissions.AddAsync(protocolPermission);

        var dashboardsPermissions = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToManageDocument)).Data.FirstOrDefault();
        var dashboardDocumentProcessActivityPermissionCode = new Permission((int)PermissionCode.FullAccessToDocumentProtocols, ((PermissionCode)PermissionCode.FullAccessToDocumentProtocols).ToString(), context.DralaDexId) { ParentId = dashboardsPermissions.Id };
        await context.Permissions.AddAsync(dashboardDocumentProcessActivityPermissionCode);
        // This commit comes before the admin role grant, so the grant runs after the new
        // permissions are saved.
        await context.CommitAsync();

        await MissingRolePermissionsService.AddForAdminRole(context, new List<int> { (int)PermissionCode.FullAccessToDocumentProtocols, (int)PermissionCode.FullAccessToDocumentProtocols });
    }

}
