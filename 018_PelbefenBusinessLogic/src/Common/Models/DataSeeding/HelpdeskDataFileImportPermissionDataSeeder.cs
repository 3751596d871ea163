using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Data seeder responsible for adding the new HelpDesk data file import permission (881),
/// placing it under the existing HelpDesk group and granting it to the administrator role.
/// </summary>
public class HelpdeskDataFileImportPermissionDataSeeder : IDataSeeder
{
    /// <inheritdoc />
    public async Task SeedDataAsync(DAOContext context)
    {
        //HELPDESK

        var groupHelpdesk = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToHelpDesk);
        // Assumes permission 16 exists; if it is missing, the null-forgiving Value throws
        // InvalidOperationException before anything is added.
        await context.Permissions.AddAsync(PermissionInstance(PermissionCode.FullAccessToHelpdeskDataFileImport, groupHelpdesk!.Value));
        // The permission has to be committed before the admin grant below can find it.
        await context.CommitAsync();

        // add new permissions for admin role
        await MissingRolePermissionsService.AddForAdminRole(context, [881]);

        // Name is the enum member name and the numeric code is the enum value; the fourth
        // constructor argument is passed as null.
        Permission PermissionInstance(PermissionCode code, Guid parentId) => new((int)code, code.ToString(), context.DralaDexId, null) { ParentId = parentId };
    }
}
