/*
 * Backfills translated names for asset states that still have only the older NameOld text. It
 * loads every asset state with its name translation entries, gives each one that has no Name but
 * has a NameOld a new translation, marks it edited, and commits once after the loop.
 */
using System;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.AssetState;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

internal class AssetStateTranslationDateSeeder : IDataSeeder
{


    public async Task SeedDataAsync(DAOContext context)
    {
        var assetStatusdata = (await context.AssetStateRepository.GetAllAsync(new DataQuery().AddWith("Name.Entries"))).Data;

        foreach (var entity in assetStatusdata)
        {
            if (entity.Name == null)
            {
                if (entity.NameOld != null)
                {
                    // NameOld is passed for all four languages, so every language shows the old
                    // text until it is translated.
                    entity.Name = Translation.Create($"AssetState_{entity.Id}_Name", entity.NameOld, entity.NameOld, entity.NameOld, entity.NameOld);
                    await context.AssetStateRepository.EditAsync(entity);
                }
            }
        }

        await context.CommitAsync();

    }
}
