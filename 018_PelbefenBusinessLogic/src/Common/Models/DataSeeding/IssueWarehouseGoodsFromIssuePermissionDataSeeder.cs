/*
 * Adds the PossibilityToIssueWarehouseGoodsFromIssue permission under the
 * FullAccessToAssetManagement permission and commits it. It then grants that permission to the
 * admin role and the issue assignee role through MissingRolePermissionsService.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Adds required permissions for our shiny features
/// </summary>
public class IssueWarehouseGoodsFromIssuePermissionDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The lookup returns a nullable Guid. If no parent with that code exists, calling .Value
        // on the next line throws an InvalidOperationException before anything is added.
        var createPermissionId = (await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToAssetManagement))!;
        await context.Permissions.AddAsync(CreatePermission(PermissionCode.PossibilityToIssueWarehouseGoodsFromIssue, createPermissionId.Value));
        await context.CommitAsync();

        await MissingRolePermissionsService.AddForAdminRole(context, new()
        {
            (int)PermissionCode.PossibilityToIssueWarehouseGoodsFromIssue,
        });
        await MissingRolePermissionsService.AddForIssueAsigneePerson(context, new()
        {
            (int)PermissionCode.PossibilityToIssueWarehouseGoodsFromIssue,
        });

        // The permission's name is the enum member's name, and its numeric code is the enum value,
        // scoped to the context's DralaDexId.
        Permission CreatePermission(PermissionCode code, Guid parentId)
        {
            return new Permission((int)code, code.ToString(),
                context.DralaDexId)
            {
                ParentId = parentId,
            };
        }
    }
}
