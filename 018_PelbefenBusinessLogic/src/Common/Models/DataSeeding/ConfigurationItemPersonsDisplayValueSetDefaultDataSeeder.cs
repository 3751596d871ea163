/*
 * Calls the repository once to reset configuration items' persons display value to its default
 * when it is empty; no commit happens here.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ConfigurationItemPersonsDisplayValueSetDefaultDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        await context.ConfigurationItemRepository.ResetCIPersonsDisplayValueToDefaultIfEmpty();
    }
}
