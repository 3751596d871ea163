/*
 * Resets the stored assets' display value to its default through one repository call, and issues
 * no CommitAsync of its own.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AssetDisplayValueSetDefaultDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            await context.AssetRepository.ResetDisplayValueToDefault();
        }
    }
}
