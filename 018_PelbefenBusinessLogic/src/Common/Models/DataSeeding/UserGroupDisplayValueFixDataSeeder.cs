/*
 * Recomputes DisplayValue for each user group returned by GetAllAsync, using DisplayName or
 * falling back to Name, then edits every group and commits once.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class UserGroupDisplayValueFixDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var userGroups = (await context.UserGroupRepository.GetAllAsync()).Data;

            foreach (var userGroup in userGroups)
            {
                // Null or empty DisplayName falls back to Name; for example, DisplayName "" with
                // Name "Sales" gives DisplayValue "Sales".
                userGroup.DisplayValue = string.IsNullOrEmpty(userGroup.DisplayName) ? userGroup.Name : userGroup.DisplayName;
                await context.UserGroupRepository.EditAsync(userGroup);
            }
            await context.CommitAsync();
        }
    }
}
