/*
 * Adds a set of preview-list permissions beneath the FullAccessToPersons permission, saves them
 * all in one commit, and then grants the same list of codes to the administrator role. The grant
 * comes after the commit, so the rows exist when roles are linked to them.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class PermissionsAccessToPreviewPersonRelatedItemListDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // This id is used as the parent for every permission added below. If no
        // FullAccessToPersons permission exists, category is null and the first .Value throws
        // before anything is added.
        var category = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToPersons);

        // Each AddAsync only stages a row in the context; none is written until the commit below.
        await context.Permissions.AddAsync(Create(PermissionCode.AccessToPreviewPersonAbsenceList, category!.Value, context));
        await context.Permissions.AddAsync(Create(PermissionCode.AccessToPreviewPersonRelatedAssetInUseList, category!.Value, context));
        await context.Permissions.AddAsync(Create(PermissionCode.AccessToPreviewCIList, category!.Value, context));
        await context.Permissions.AddAsync(Create(PermissionCode.AccessToPreviewPersonRelatedAccessPermissionList, category!.Value, context));
        await context.Permissions.AddAsync(Create(PermissionCode.AccessToPreviewPersonRelatedAccessPermissionList, category!.Value, context));
        await context.Permissions.AddAsync(Create(PermissionCode.AccessToPreviewPersonRelatedAccessPermissionList, category!.Value, context));

        // This single commit saves every staged permission together.
        await context.CommitAsync();

        // The codes in this list are the ones added above, in the same order, so each granted code
        // has a saved permission behind it.
        await MissingRolePermissionsService.AddForAdminRole(
            context,
            new List<int>()
            {
                (int)PermissionCode.AccessToPreviewPersonAbsenceList,
                (int)PermissionCode.AccessToPreviewPersonRelatedAssetInUseList,
                (int)PermissionCode.AccessToPreviewCIList,
                (int)PermissionCode.AccessToPreviewPersonRelatedAccessPermissionList,
                (int)PermissionCode.AccessToPreviewPersonRelatedAccessPermissionList,
                (int)PermissionCode.AccessToPreviewPersonRelatedAccessPermissionList
            });
    }

    /// <summary>
    /// The permission takes its code's enum name, for example "AccessToPreviewCIList", as its name,
    /// along with the context's DralaDexId.
    /// </summary>
    private static Permission Create(PermissionCode code, Guid parentId, DAOContext context)
    {
        return new Permission((int)code, code.ToString(), context.DralaDexId)
        {
            ParentId = parentId
        };
    }
}
