/*
 * Creates the CMDB permission entries as children of two existing parent permissions and then
 * grants them to the admin role. SeedDataAsync first resolves the parent ids by permission code.
 * It then queues each child through context.Permissions.AddAsync with the context's DralaDexId,
 * commits once, and only then hands the same codes to
 * MissingRolePermissionsService.AddForAdminRole. Both parents must already be seeded, because
 * every child reads its ParentId from a nullable lookup through .Value.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Holds no fields; everything the seeder needs comes from the DAOContext passed to SeedDataAsync.
/// </summary>
public class CMDBMainPermissionDataSeeder : IDataSeeder
{
    /// <summary>
    /// The steps run strictly in this order: parent lookups, child inserts, one commit, then the
    /// admin-role grant.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // Parent for every child permission below except the edit-CI one. GetPermissionIdByCode
        // returns a nullable id, so if FullAccessToCMDB is not found, the first manageCIId.Value
        // access throws InvalidOperationException and the seeder stops before committing.
        Guid? manageCIId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToCMDB);
        // Only PossibilityToEditConfigurationItem goes under this asset-management parent. A null
        // result throws at its .Value in the same way as manageCIId.
        Guid? configurationManagementPermissionId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToAssetManagement);

        // Each Permission is built from the enum's integer value and its member name as text, e.g.
        // PossibilityToEditConfigurationItem gets the name "PossibilityToEditConfigurationItem";
        // every entry below follows the same pattern.
        await context.Permissions.AddAsync(new Permission((int)PermissionCode.PossibilityToEditConfigurationItem, PermissionCode.PossibilityToEditConfigurationItem.ToString(), context.DralaDexId, null)
        {
            ParentId = configurationManagementPermissionId.Value,
        });

        // PossibilityToAddNewCI and every entry after it, loop included, share manageCIId as
        // parent, so the whole group depends on the FullAccessToCMDB lookup.
        await context.Permissions.AddAsync(new Permission((int)PermissionCode.PossibilityToAddNewCI, PermissionCode.PossibilityToAddNewCI.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.AccessToPreviewFormList, PermissionCode.AccessToPreviewFormList.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.FullAccessToForms, PermissionCode.FullAccessToForms.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.FullAccessToForms, PermissionCode.FullAccessToForms.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.AccessToPreviewIssueHistory, PermissionCode.AccessToPreviewIssueHistory.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.FullAccessToAccessesAndPermissions, PermissionCode.FullAccessToAccessesAndPermissions.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.PossibilityToEditDefaultViewDefinitions, PermissionCode.PossibilityToEditDefaultViewDefinitions.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.PossibilityToEditDefaultViewDefinitions, PermissionCode.PossibilityToEditDefaultViewDefinitions.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.AccessToPreviewAccessAndPermissionList, PermissionCode.AccessToPreviewAccessAndPermissionList.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.AccessToPreviewAccessAndPermissionList, PermissionCode.AccessToPreviewAccessAndPermissionList.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.FullAccessToAccessesAndPermissions, PermissionCode.FullAccessToAccessesAndPermissions.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        await context.Permissions.AddAsync(new Permission((int)PermissionCode.AccessToPreviewAccessAndPermissionList, PermissionCode.AccessToPreviewAccessAndPermissionList.ToString(), context.DralaDexId, null)
        {
            ParentId = manageCIId.Value,
        });

        // The CMDB screens' own permissions (CI types, relations, attributes, relation types, relation forms, rules, rule actions, reports, data-file import, data sources, configuration, notes, removal).
        foreach (var code in new[] { PermissionCode.FullAccessToCITypes, PermissionCode.FullAccessToCIRelations, PermissionCode.FullAccessToCIAttributes, PermissionCode.FullAccessToCIRelationTypes, PermissionCode.FullAccessToCIRelationAttributes, PermissionCode.FullAccessToCIRelationForms, PermissionCode.FullAccessToCMDBRuleDefinitions, PermissionCode.FullAccessToCMDBRuleActionDefinitions, PermissionCode.FullAccessToCMDBReports, PermissionCode.FullAccessToCMDBDataFileImport, PermissionCode.FullAccessToCMDBDataSources, PermissionCode.FullAccessToCMDBConfiguration, PermissionCode.PossibilityToCreateCINotes, PermissionCode.PossibilityToRemoveCINotes, PermissionCode.PossibilityToRemoveConfigurationItem })
        {
            // Each of the fifteen codes in the array becomes one child of the FullAccessToCMDB
            // permission, named after its enum member. The admin-role list below is written out
            // separately and is not derived from this array, so a code added here must also be
            // added there.
            await context.Permissions.AddAsync(new Permission((int)code, code.ToString(), context.DralaDexId, null) { ParentId = manageCIId.Value });
        }

        // A single commit covers all queued permissions. It runs before AddForAdminRole, so the
        // new permission rows are already saved when that step receives their codes.
        await context.CommitAsync();

        // Receives integer permission codes rather than ids. The list repeats the explicit inserts
        // above in the same order, followed by the fifteen codes from the loop array.
        await MissingRolePermissionsService.AddForAdminRole(context, 
        [

             (int)PermissionCode.PossibilityToEditConfigurationItem,
             (int)PermissionCode.PossibilityToAddNewCI,
             (int)PermissionCode.AccessToPreviewFormList,
             (int)PermissionCode.FullAccessToForms,
             (int)PermissionCode.FullAccessToForms,
             (int)PermissionCode.AccessToPreviewIssueHistory,
             (int)PermissionCode.FullAccessToAccessesAndPermissions,
             (int)PermissionCode.PossibilityToEditDefaultViewDefinitions,
             (int)PermissionCode.PossibilityToEditDefaultViewDefinitions,
             (int)PermissionCode.AccessToPreviewAccessAndPermissionList,
             (int)PermissionCode.AccessToPreviewAccessAndPermissionList,
             (int)PermissionCode.FullAccessToAccessesAndPermissions,
             (int)PermissionCode.AccessToPreviewAccessAndPermissionList,
             (int)PermissionCode.FullAccessToCITypes,
             (int)PermissionCode.FullAccessToCIRelations,
             (int)PermissionCode.FullAccessToCIAttributes,
             (int)PermissionCode.FullAccessToCIRelationTypes,
             (int)PermissionCode.FullAccessToCIRelationAttributes,
             (int)PermissionCode.FullAccessToCIRelationForms,
             (int)PermissionCode.FullAccessToCMDBRuleDefinitions,
             (int)PermissionCode.FullAccessToCMDBRuleActionDefinitions,
             (int)PermissionCode.FullAccessToCMDBReports,
             (int)PermissionCode.FullAccessToCMDBDataFileImport,
             (int)PermissionCode.FullAccessToCMDBDataSources,
             (int)PermissionCode.FullAccessToCMDBConfiguration,
             (int)PermissionCode.PossibilityToCreateCINotes,
             (int)PermissionCode.PossibilityToRemoveCINotes,
             (int)PermissionCode.PossibilityToRemoveConfigurationItem,
        ]);
    }
}
