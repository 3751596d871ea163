/*
 * Adds the permission for creating an issue from a knowledge base post under the first permission
 * returned by the query with argument 193. It then commits and passes a fixed code list to the
 * admin-role grant.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddIssueFromKnowledgeBasePostPermissionDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var getAll = await context.Permissions.GetAll(193);
        var parent = getAll.Data.FirstOrDefault();
        // No existence check comes before this add, so every run calls AddAsync.
        await context.Permissions.AddAsync(MakePermission(PermissionCode.PossibilityToAddIssueFromKnowledgeBasePost, parent.Id));
        await context.CommitAsync();
        await MissingRolePermissionsService.AddForAdminRole(context, new List<int> { 848 });

        Permission MakePermission(PermissionCode code, Guid parentId)
        {
            return new Permission((int)code, code.ToString(), context.DralaDexId) { ParentId = parentId };
        }
    }
}
