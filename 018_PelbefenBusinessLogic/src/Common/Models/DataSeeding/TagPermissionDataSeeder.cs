/*
 * Adds a FullAccessToTags permission under the first permission returned by GetAll(90). It has
 * four children: preview tag list, add, edit and remove tag. After a commit, the admin role is
 * granted all five codes. Each permission's id is its enum value cast to int, and its name is the
 * enum member's name. If GetAll(90) returns nothing, template is null and reading template.Id
 * throws before anything is added.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class TagPermissionDataSeeder : IDataSeeder
{
    // Parent permission
    public async System.Threading.Tasks.Task SeedDataAsync(DAOContext context)
    {
        Permission template = (await context.Permissions.GetAll(90))
            .Data.FirstOrDefault();

        // The children are attached through Children, so the single AddAsync below covers the
        // parent and all four of them.
        var tagPermission = new Permission((int)PermissionCode.FullAccessToTags,
            nameof(PermissionCode.FullAccessToTags), context.DralaDexId, null)
        {
            ParentId = template.Id,
            Children =
            [
                new Permission((int)PermissionCode.PossibilityToPreviewTagList, nameof(PermissionCode.PossibilityToPreviewTagList),
                    context.DralaDexId, null),
                new Permission((int)PermissionCode.PossibilityToAddTag, nameof(PermissionCode.PossibilityToAddTag),
                    context.DralaDexId, null),
                new Permission((int)PermissionCode.PossibilityToEditTag, nameof(PermissionCode.PossibilityToEditTag),
                    context.DralaDexId, null),
                new Permission((int)PermissionCode.PossibilityToRemoveTag, nameof(PermissionCode.PossibilityToRemoveTag),
                    context.DralaDexId, null),
            ]
        };

        await context.Permissions.AddAsync(tagPermission);

        await context.CommitAsync();

        // The grant runs after the commit and lists the parent code plus each of the four child
        // codes.
        await MissingRolePermissionsService.AddForAdminRole(context,
        [
            (int)PermissionCode.FullAccessToTags,
            (int)PermissionCode.PossibilityToPreviewTagList,
            (int)PermissionCode.PossibilityToAddTag,
            (int)PermissionCode.PossibilityToEditTag,
            (int)PermissionCode.PossibilityToRemoveTag
        ]);
    }
}
