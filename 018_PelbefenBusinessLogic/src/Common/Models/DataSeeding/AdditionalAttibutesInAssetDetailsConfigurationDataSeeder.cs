/*
 * Sets the three asset-details display keys for used-by, managed-by and inventory number to "1",
 * adding each key that is absent or updating it if it exists.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AdditionalAttibutesInAssetDetailsConfigurationDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        await context.Configuration.AddOrUpdateConfiguration(ConfigurationKey.ShowAssetUsedByInAssetDetails, "1");
        await context.Configuration.AddOrUpdateConfiguration(ConfigurationKey.ShowAssetManagedByInAssetDetails, "1");
        await context.Configuration.AddOrUpdateConfiguration(ConfigurationKey.ShowAssetInventoryNoInAssetDetails, "1");
    }
}
