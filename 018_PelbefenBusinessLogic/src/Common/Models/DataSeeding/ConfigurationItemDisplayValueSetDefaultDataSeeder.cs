/*
 * Hands the whole job to ConfigurationItemRepository.ResetCIDisplayValueToDefault and awaits it,
 * with no other work or commit here.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ConfigurationItemDisplayValueSetDefaultDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        await context.ConfigurationItemRepository.ResetCIDisplayValueToDefault();
    }
}
