/*
 * Builds a two-level permission tree in two saves. The first save creates the
 * FullAccessToDiagnostics group under the permission with code 90. Its id is read back and used as
 * the parent for the view permissions. The permission with code 303 is also moved under it. A
 * second save stores all of this, and the admin grant runs last, once every code it names is
 * saved.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;


/// <summary>
/// Creates a Diagnostics group under code 90, adds four view permissions and the audit-logon and directory-synchronization-log views beneath it, moves the
/// permission with code 303 into the group, and grants those views to the administrator role.
/// </summary>
public class PermissionToDiagnosticsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The group code is created first because every permission added below needs its id as
        // ParentId.
        const PermissionCode dataCategoryCode = PermissionCode.FullAccessToDiagnostics;

        // These four constants hold the codes that are added under the group and granted to the
        // admin role below; the constant's name is not the permission's name, which comes from the
        // code.
        const PermissionCode applicationStateView = PermissionCode.AccessToListHttpRequests;
        const PermissionCode globalConfigurationParametersView = PermissionCode.AccessToAuditLogons;
        const PermissionCode internalizationView = PermissionCode.AccessToHostedServices;
        const PermissionCode dralaDexIdView = PermissionCode.AccessToDirectoryServiceSynchronizationLogs;

        // A missing permission with code 90 leaves this null, and .Value on the next line throws
        // before anything is added.
        var rolesAndPermission = await context.Permissions.GetPermissionIdByCode(90);
        await context.Permissions.AddAsync(Create(dataCategoryCode, rolesAndPermission!.Value, context));
        // This commit has to come before the lookup below, which reads the group's id back from
        // the saved data.
        await context.CommitAsync();

        // The group's id is read again by its code, not taken from the object just added.
        var diagnosticsParentId = await context.Permissions.GetPermissionIdByCode((int)dataCategoryCode);

        await context.Permissions.AddAsync(Create(applicationStateView, diagnosticsParentId!.Value, context));
        await context.Permissions.AddAsync(Create(globalConfigurationParametersView, diagnosticsParentId!.Value, context));
        await context.Permissions.AddAsync(Create(internalizationView, diagnosticsParentId!.Value, context));
        await context.Permissions.AddAsync(Create(dralaDexIdView, diagnosticsParentId!.Value, context));
        await context.Permissions.AddAsync(Create(PermissionCode.AccessToAuditLogons, diagnosticsParentId!.Value, context));
        await context.Permissions.AddAsync(Create(PermissionCode.AccessToDirectoryServiceSynchronizationLogs, diagnosticsParentId!.Value, context));

        // The permission with code 303 gets the Diagnostics group as its new parent. Only its
        // ParentId is set here, and the commit below is the only save after this change.
        var dbSchemaViewPermission = await context.Permissions.GetPermissionByCode(303);
        dbSchemaViewPermission.ParentId = diagnosticsParentId;

        // This one commit writes the child permissions and the reparenting together.
        await context.CommitAsync();

        // The grant runs after both commits, so each listed code is already saved.
        await MissingRolePermissionsService.AddForAdminRole(context,
            new List<int>() { 
                (int)applicationStateView,
                (int)globalConfigurationParametersView,
                (int)internalizationView,
                (int)dralaDexIdView,
                (int)PermissionCode.AccessToAuditLogons,
                (int)PermissionCode.AccessToDirectoryServiceSynchronizationLogs
            });
    }

    /// <summary>
    /// The permission takes its code's enum name as its name and the context's DralaDexId.
    /// </summary>
    private static Permission Create(PermissionCode code, Guid parentId, DAOContext context)
    {
        return new Permission((int)code, code.ToString(), context.DralaDexId)
        {
            ParentId = parentId
        };
    }
}
