/*
 * Seeds permission entries for the asset related asset list (parent/child) section and grants them
 * to the admin role. SeedDataAsync first reads an existing permission's id to use as the parent.
 * It then builds each new Permission through GetPermissionForRelatedListSection with the context's
 * DralaDexId, commits, and passes the integer codes to
 * MissingRolePermissionsService.AddForAdminRole.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    #region Using Directives

    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Core.Repositories.Common;
    using Pelbefen.DataAccess.Entities.Models.Permissions;
    using Pelbefen.Domain.Entities.Permissions;
    using Pelbefen.Shared;

    using System.Collections.Generic;
    using System.Threading.Tasks;

    #endregion

    /// <summary>
    ///   Permissions related to Asset Related Asset List (Parent/Child) section.
    /// </summary>
    public class AssetRelatedAssetListPermissionsDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The parent is the permission stored under code
            // PossibilityToRemovePersonAssignedContact; its id must be read before any new row is
            // built, since every new Permission carries it as ParentId.
            var assetsPermissionId = (await context.Permissions.GetPermissionIdByCode((int)PermissionCode.PossibilityToRemovePersonAssignedContact)).Value;

            await context.Permissions.AddAsync (GetPermissionForRelatedListSection(PermissionCode.AccessToPreviewAssetRelatedAssetList, assetsPermissionId, context));
            await context.Permissions.AddAsync (GetPermissionForRelatedListSection(PermissionCode.AccessToPreviewAssetRelatedAssetList, assetsPermissionId, context));
            await context.Permissions.AddAsync (GetPermissionForRelatedListSection(PermissionCode.AccessToPreviewAssetRelatedAssetList, assetsPermissionId, context));

            // Commit runs before the admin-role step, which receives only integer codes, not the
            // Permission objects added above.
            await context.CommitAsync ();
            await MissingRolePermissionsService.AddForAdminRole(context, new List<int> {
                (int)PermissionCode.AccessToPreviewAssetRelatedAssetList,
                (int)PermissionCode.AccessToPreviewAssetRelatedAssetList,
                (int)PermissionCode.AccessToPreviewAssetRelatedAssetList,

            });
        }

        /// <summary>
        /// The context default of null is not usable: the body reads context.DralaDexId, so a
        /// caller must always pass it.
        /// </summary>
        private static Permission GetPermissionForRelatedListSection (PermissionCode code, System.Guid parentId, DAOContext context = null)
        {
            // The numeric id is the enum's integer value and the name is its member name, so
            // AccessToPreviewAssetRelatedAssetList is stored with the name
            // "AccessToPreviewAssetRelatedAssetList".
            return new Permission ((int)code, code.ToString(), context.DralaDexId)
            {
                ParentId = parentId,
            };
        }
    }
}
