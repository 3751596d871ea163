/*
 * Loads the file resources related to documents and, one id at a time, passes each resource's
 * current CreatedDate back to EditCreatedDate.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DocumentAttachmentCreatedDateUpdateDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var fileResources = await context.FileResourceRepository.GetAllRelatedToDocuments();
        foreach (var fileResource in fileResources)
        {
            await context.FileResourceRepository.EditCreatedDate(fileResource.Id, fileResource.CreatedDate);
        }
    }
}
