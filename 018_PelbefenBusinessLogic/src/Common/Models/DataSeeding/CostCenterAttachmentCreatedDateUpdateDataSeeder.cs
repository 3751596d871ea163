/*
 * For each file resource related to cost centers, passes that resource's own Id and CreatedDate to
 * EditCreatedDate. No CommitAsync is called here, so saving depends on EditCreatedDate itself.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class CostCenterAttachmentCreatedDateUpdateDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var models = await context.FileResourceRepository.GetAllRelatedToCostCenters();
            foreach (var model in models)
            {
                await context.FileResourceRepository.EditCreatedDate(model.Id, model.CreatedDate);
            }
        }
    }
}
