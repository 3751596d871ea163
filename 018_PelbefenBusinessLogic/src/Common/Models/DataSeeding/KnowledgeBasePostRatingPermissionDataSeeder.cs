/*
 * Seeds the permission to rate knowledge base posts. It goes under an existing parent permission,
 * is saved, and is then granted to the admin role.
 */
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Shared;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class KnowledgeBasePostRatingPermissionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The parent is the first permission from GetAll(193). If it is missing, setting
            // ParentId throws, and no permission is added.
            var permission = (await context.Permissions.GetAll(193)).Data.FirstOrDefault();

            var knowledgeBasePostRatingAdd = new Permission((int)PermissionCode.PossibilityToRateKnowledgeBasePost, nameof(PermissionCode.PossibilityToRateKnowledgeBasePost), context.DralaDexId)
            {
                ParentId = permission!.Id
            };
          

            await context.Permissions.AddAsync(knowledgeBasePostRatingAdd);
           
            await context.CommitAsync();
            

             // Granting to the admin role comes after the commit, so the saved permission can be
             // referenced.
             await MissingRolePermissionsService.AddForAdminRole(context, [
                (int)PermissionCode.PossibilityToRateKnowledgeBasePost
           ]);
        }
    }
}
