/*
 * Passes each issue-related file resource's created date back to the repository, one edit call per
 * resource.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueAttachmentCreatedDateUpdateDataSeeder: IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
           var list = await context.FileResourceRepository.GetAllRelatedToIssues();
			foreach (var repo in list)
			{
                // Sends the resource's own loaded CreatedDate value, not a new one.
                await context.FileResourceRepository.EditCreatedDate(repo.Id, repo.CreatedDate);
		    }
        }
    }
}
