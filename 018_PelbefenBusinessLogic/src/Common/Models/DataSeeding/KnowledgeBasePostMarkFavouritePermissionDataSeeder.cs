/*
 * Seeds the permission to mark knowledge base posts as favourite. It sets the permission's parent
 * to an existing permission, saves it, and then grants it to the admin role.
 */
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Shared;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class KnowledgeBasePostMarkFavouritePermissionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The parent is the first permission returned by GetAll(193). Because of the
            // null-forgiving operator below, a missing parent throws when ParentId is set, before
            // anything is added.
            var permission = (await context.Permissions.GetAll(193)).Data.FirstOrDefault();

            var permissionsArticles = new Permission((int)PermissionCode.PossibilityToMarkFavoriteKnowledgeBasePost, nameof(PermissionCode.PossibilityToMarkFavoriteKnowledgeBasePost), context.DralaDexId)
            {
                ParentId = permission!.Id
            };

            await context.Permissions.AddAsync(permissionsArticles);

            await context.CommitAsync();

            // The admin role grant runs only after CommitAsync, so the new permission is already
            // saved when the role receives it.
            await MissingRolePermissionsService.AddForAdminRole(context, [
                (int)PermissionCode.PossibilityToMarkFavoriteKnowledgeBasePost
            ]);
        }
    }
}
