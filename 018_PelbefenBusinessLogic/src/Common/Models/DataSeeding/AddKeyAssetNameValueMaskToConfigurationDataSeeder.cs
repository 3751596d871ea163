/*
 * Adds the asset name value mask configuration key with an empty value, or updates the key if it
 * already exists.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddKeyAssetNameValueMaskToConfigurationDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        await context.Configuration.AddOrUpdateConfiguration(ConfigurationKey.AssetNameValueMask,"");
    }
}
