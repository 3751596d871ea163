/*
 * Reads every file resource tied to assets and, one at a time, passes each resource's id together
 * with its current created date to EditCreatedDate.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AssetAttachmentCreatedDateUpdateDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var assetFilesResources = await context.FileResourceRepository.GetAllRelatedToAssets();

            foreach (var resource in assetFilesResources)
            {
                await context.FileResourceRepository.EditCreatedDate(resource.Id, resource.CreatedDate);
            }
        }
    }
}
