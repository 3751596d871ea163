/*
 * Marks every issue status as available for comments through one repository call, with no separate
 * commit here.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueStatusSetAvailableForCommentForAll : IDataSeeder
    {
        public async Task SeedDataAsync(DataAccess.Core.Context.DAOContext context)
        {
            await context.IssueStatusRepository.SetAvailableForCommentForAll(true);
        }
    }
}
