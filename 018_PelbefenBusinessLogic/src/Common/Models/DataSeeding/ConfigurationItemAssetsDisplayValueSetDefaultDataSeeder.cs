/*
 * Delegates to the repository to reset the assets display value of configuration items to its
 * default where it is empty; no commit happens here.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ConfigurationItemAssetsDisplayValueSetDefaultDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        await context.ConfigurationItemRepository.ResetCIAssetsDisplayValueToDefaultIfEmpty();
    }
}
