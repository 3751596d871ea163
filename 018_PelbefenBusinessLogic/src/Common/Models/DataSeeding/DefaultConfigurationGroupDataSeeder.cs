using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Configurations;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Creates the single root configuration group for the tenant; a run is skipped when the tenant
/// already has a root.
/// </summary>
public class DefaultConfigurationGroupDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        if ((await context.ConfigurationGroup.GetByParentId(null)).Data.Any(g => g.DralaDexId == context.DralaDexId))
            return;
        // Inicjalizacja domyślnej grupy konfiguracji
        var rootGroup = new ConfigurationGroup()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = "Default",
            ParentId = null
        };

        // ParentId null marks this as the top of the configuration group tree.
        await context.ConfigurationGroup.AddAsync(rootGroup);


        await context.CommitAsync();
    }
}
