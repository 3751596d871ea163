/*
 * Fills in missing German, Spanish, French, Vietnamese and Dutch names for the built-in asset
 * states. A fixed table maps each system state code to texts in seven languages. Each asset state
 * that has a system code has its name translation loaded and handed to TranslationHelper, which
 * adds absent language entries and fills empty ones from the table. One commit at the end saves
 * all the edits.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.AssetState;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddMissingAssetStateTranslationDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The helper matches rows by SystemCode, so each row must carry its state's system code.
        // The EN and PL texts are not read, because the helper fills only DE, ES, FR, VI and NL.
        var translations = new List<Translation_EN_PL_DE_ES_FR_VI_NL>
        {
            new()
            {
                SystemCode = SystemAssetStateCode.InWarehouse,
                EN = "In a warehouse",
                DE = "In einem Lagerhaus",
                ES = "En un almacén",
                FR = "Dans un entrepôt",
                PL = "W magazynie",
                VI = "Trong kho",
                NL = "In een magazijn"
            },
            new()
            {
                SystemCode = SystemAssetStateCode.Liquidated,
                EN = "Decommissioned / Disposal",
                DE = "Außerbetriebnahme/Entsorgung",
                ES = "Desmantelado / Eliminación",
                FR = "Mise hors service / Élimination",
                PL = "Zlikwidowany/Zutylizowany",
                VI = "Ngừng sử dụng / Thanh lý",
                NL = "Buiten gebruik / Afvoer"
            },
            new()
            {
                SystemCode = SystemAssetStateCode.InUse,
                EN = "In use",
                PL = "W użyciu",
                DE = "In Benutzung",
                ES = "En uso",
                FR = "En cours d'utilisation",
                VI = "Đang sử dụng",
                NL = "In gebruik"
            },
            new()
            {
                SystemCode = SystemAssetStateCode.Archived,
                EN = "Archived",
                DE = "Archiviert",
                ES = "Archivado",
                FR = "Archivé",
                PL = "Zarchiwizowany",
                VI = "Đã lưu trữ",
                NL = "Gearchiveerd"
            }
        };


        var statuses = (await context.AssetStateRepository.GetAllAsync()).Data;
        // A state without a system code cannot match any row in the table, so it is skipped.
        foreach (var state in statuses.Where(x => x.SystemStateCode.HasValue))
        {
            // Entries are loaded with the translation because the helper reads tr.Entries and
            // appends to it.
            var tr = await context.TranslationRepository.GetAsync(new DataQuery().AddWith("Entries"), state.NameId);
            await TranslationHelper.UpdateTranslation(
                context,
                tr,
                state.SystemStateCode!.Value, translations);
        }

        await context.CommitAsync();
    }
}
