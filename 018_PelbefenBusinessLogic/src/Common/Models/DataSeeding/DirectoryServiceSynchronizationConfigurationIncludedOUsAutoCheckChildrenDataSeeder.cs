/*
 * Sets IncludedOUsAutoCheckChildren to true in the advanced options of every directory service
 * synchronization configuration, editing each one and committing once at the end. Running it again
 * leaves the flag true.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DirectoryServiceSynchronizationConfigurationIncludedOUsAutoCheckChildrenDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var configurations = (await context.DirectoryServiceSynchronizationConfiguration.GetAllAsync()).Data;
        foreach (var configuration in configurations)
        {
            configuration.AdvancedOptions.IncludedOUsAutoCheckChildren = true;
            await context.DirectoryServiceSynchronizationConfiguration.EditAsync(configuration);
        }

        await context.CommitAsync();
    }
}
