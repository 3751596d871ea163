using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Moves permission 386 under permission 21, leaving all other fields as they are.
    /// </summary>
    public class FullAccessToUserConditionalGroupsPermission_ChangeParentToFullAccessToManage : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Get the permission object by its code (386), and the parent code object (21)
            var permission = (await context.Permissions.GetAll(386)).Data?.FirstOrDefault();
            var parentPermissionId = await context.Permissions.GetPermissionIdByCode(21);

            // edit the permission if found
            if (permission != null && parentPermissionId.HasValue)
            {
                // When either code is missing, nothing is changed or committed, so a rerun on such
                // data is a no-op.
                permission.ParentId = parentPermissionId.Value;
                await context.Permissions.EditAsync(permission);
                await context.CommitAsync();
            }
        }
    }
}
