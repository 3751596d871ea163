/*
 * Builds a data source definitions branch in the permission tree and grants its codes to the admin
 * role. The steps run in order, each followed by a commit. First the branch root is created under
 * the management rule definitions permission. Then the database connections permission and its
 * children are added under that root. Then existing permissions are re-parented to it, and finally
 * the admin role receives the six new codes. The second and third steps depend on the root's Id,
 * which is only read back after the first commit.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DataSourceDefinitionsPermissionDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        //add the DataSources permission
        var managementId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToManagementRuleDefinitions);
        // The null-forgiving operator assumes the management permission exists. If the lookup
        // returns null, .Value throws before anything is added.
        await context.Permissions.AddAsync(NewDAOPermission(PermissionCode.FullAccessToDataSourceDefinitions, managementId!.Value, context));
        await context.CommitAsync();

        //add subcodes to that permission
        var parentDataSources = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToDataSourceDefinitions);
        // The database connections permission and its four viewer, creator, editor and remover children are
        // saved in one add.
        var dataSourcePermission = new Permission((int)PermissionCode.FullAccessToDatabaseConnections,
            PermissionCode.FullAccessToDatabaseConnections.ToString(), context.DralaDexId)
        {
            ParentId = parentDataSources!.Value,
            Children = new List<Permission>()
            {
                new((int)PermissionCode.AccessToPreviewDatabaseConnectionsList, PermissionCode.AccessToPreviewDatabaseConnectionsList.ToString(), context.DralaDexId),
                new((int)PermissionCode.PossibilityToAddDatabaseConnection, PermissionCode.PossibilityToAddDatabaseConnection.ToString(), context.DralaDexId),
                new((int)PermissionCode.PossibilityToEditDatabaseConnection, PermissionCode.PossibilityToEditDatabaseConnection.ToString(), context.DralaDexId),
                new((int)PermissionCode.PossibilityToRemoveDatabaseConnection, PermissionCode.PossibilityToRemoveDatabaseConnection.ToString(), context.DralaDexId),
            }
        };
        await context.Permissions.AddAsync(dataSourcePermission);
        await context.CommitAsync();

        //move some permissions
        var dataSharingPermission = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToDataSourceDefinitions)).Data.FirstOrDefault()!;
        dataSharingPermission.ParentId = parentDataSources!.Value;
        await context.Permissions.EditAsync(dataSharingPermission);
        // The asset data file imports permission is found by its code. The null-forgiving operator
        // assumes at least one match, and only the first one is moved.
        var dataImportsPermission = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToAssetDataFileImports)).Data.FirstOrDefault()!;
        dataImportsPermission.ParentId = parentDataSources!.Value;
        await context.Permissions.EditAsync(dataImportsPermission);
        await context.CommitAsync();

        //all permissions that  will be added
        await MissingRolePermissionsService.AddForAdminRole(
            context,
            [(int)PermissionCode.FullAccessToDataSourceDefinitions, (int)PermissionCode.FullAccessToDatabaseConnections,
                (int)PermissionCode.AccessToPreviewDatabaseConnectionsList, (int)PermissionCode.PossibilityToAddDatabaseConnection,
                (int)PermissionCode.PossibilityToEditDatabaseConnection, (int)PermissionCode.PossibilityToRemoveDatabaseConnection]);
    }

    /// <summary>
    /// Builds a permission whose code is the enum's int value and whose name is the enum member's
    /// name. It belongs to the context's DralaDexId and sits under the given parent.
    /// </summary>
    private static Permission NewDAOPermission(PermissionCode code, Guid parentId, DAOContext context) => new((int)code,
        code.ToString(), context.DralaDexId)
    {
        ParentId = parentId
    };
}
