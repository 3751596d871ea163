/*
 * Seeds two permissions, one to assign a person to a knowledge base post and one to remove that
 * assignment. Both go under the same existing parent permission and are saved together. Both are
 * then granted to the admin role.
 */
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Shared;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class KnowledgeBasePostPersonAssignmentPermissionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The parent is the first permission from GetAll(193). If it is missing, the
            // null-forgiving access to parent.Id throws before either permission is added.
            var parent = (await context.Permissions.GetAll(193)).Data.FirstOrDefault();

            var add = new Permission((int)PermissionCode.PossibilityToAssignPersonToKnowledgeBasePost, nameof(PermissionCode.PossibilityToAssignPersonToKnowledgeBasePost), context.DralaDexId)
            {
                ParentId = parent!.Id
            };

            var delete = new Permission((int)PermissionCode.PossibilityToRemoveAssignmentPersonToKnowledgeBasePost, nameof(PermissionCode.PossibilityToRemoveAssignmentPersonToKnowledgeBasePost), context.DralaDexId)
            {
                ParentId = parent!.Id
            };

            await context.Permissions.AddAsync(add);
            await context.Permissions.AddAsync(delete);

            await context.CommitAsync();

            // This runs after CommitAsync, so both permissions already exist when the admin role
            // is given them in a single call.
            await MissingRolePermissionsService.AddForAdminRole(context, [
                (int)PermissionCode.PossibilityToAssignPersonToKnowledgeBasePost,
                (int)PermissionCode.PossibilityToRemoveAssignmentPersonToKnowledgeBasePost
            ]);
        }
    }
}
