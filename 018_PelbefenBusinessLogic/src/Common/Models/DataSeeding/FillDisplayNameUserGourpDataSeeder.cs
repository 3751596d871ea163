/*
 * Fills each user group's missing DisplayName with its Name, leaving groups that already have one
 * unchanged, then commits once after the loop.
 */
using Pelbefen.DataAccess.Core.Context;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class FillDisplayNameUserGourpDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var list = (await context.UserGroupRepository.GetAllAsync()).Data;

            foreach(var item in list)
            {
                if(item.DisplayName == null)
                {
                    item.DisplayName = item.Name;
                }
                          
                // EditAsync runs for every group, changed or not; an empty list still reaches the
                // commit.
                await context.UserGroupRepository.EditAsync(item);
            }
            await context.CommitAsync();
        }
    }

}
