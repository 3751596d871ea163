/*
 * Sets the ShowProtocolAsPDF configuration key to "1", adding the entry or updating an existing
 * one.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.AssetManagement;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ProtocolFileViewConfigurationDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        await context.Configuration.AddOrUpdateConfiguration(Shared.ConfigurationKey.ShowProtocolAsPDF,"1");
    }
}
