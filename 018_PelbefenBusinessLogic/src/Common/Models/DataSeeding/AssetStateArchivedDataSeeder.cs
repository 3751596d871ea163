/*
 * Adds one system asset state for archived items, with names in English, Polish, German and
 * Spanish, a fixed hex colour and the archived system state code, then commits it.
 */
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.AssetState;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using System;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AssetStateArchivedDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        await context.AssetStateRepository.AddAsync(
            Create(context, "Archived", "Zarchiwizowany", "Archiviert",
                "Archivado", "#8e8e8e", SystemAssetStateCode.Archived));

        await context.CommitAsync();
    }

    private static AssetState Create(DAOContext context, string nameEn, string namePl, string nameDe, string nameEs, string color, Guid? code)
    {
        // The generated id is set on the entity and also embedded in its name translation key, so
        // that key is unique per state.
        var id = Guid.NewGuid();
        return new AssetState()
        {
            Id = id,
            DralaDexId = context.DralaDexId,
            Name = Translation.CreateSystem($"AssetState_Name{id}", nameEn, namePl, nameDe, nameEs),
            Color = color,
            SystemStateCode = code,
        };
    }
}
