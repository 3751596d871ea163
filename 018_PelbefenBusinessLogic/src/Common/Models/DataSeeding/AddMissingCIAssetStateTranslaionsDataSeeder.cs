/*
 * Fills in missing German and Spanish names for asset states that carry a system code, and leaves
 * any existing non-empty text alone. An in-memory table keyed by system code supplies the text.
 * Each coded state's name translation is loaded with its entries. A DE_DE or ES_ES entry is added
 * when absent, or filled when its text is empty. A translation is marked edited only when
 * something changed, and one commit at the end persists the batch.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AddMissingCIAssetStateTranslaionsDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {

            // Lookup table of display names per system state code. Only the DE and ES columns are
            // read below; EN and PL are carried but unused here. A state whose code has no row
            // here gets null from the `?.` lookup.
            var translations = new List<Translation>
                {
                    new()
                    {
                        SystemCode = SystemAssetStateCode.InWarehouse,
                        EN = "In a warehouse",
                        PL = "W magazynie",
                        DE = "In einem Lagerhaus",
                        ES = "En el almacén",
                    },
                    new()
                    {
                        SystemCode = SystemAssetStateCode.Liquidated,
                        EN = "Decommissioned/Disposal",
                        PL = "Zlikwidowany/Zutylizowany",
                        DE = "Außerbetriebnahme/Entsorgung",
                        ES = "Desmantelado / Eliminación",
                    },
                    new()
                    {
                        SystemCode = SystemAssetStateCode.InUse,
                        EN = "In use",
                        PL = "W użyciu",
                        DE = "In Benutzung",
                        ES = "En uso",
                    },
                    new()
                    {
                        SystemCode = SystemAssetStateCode.Archived,
                        EN = "Archived",
                        PL = "Zarchiwizowany",
                        DE = "Archiviert",
                        ES = "Archivado",
                    }
                };


            // States without a SystemStateCode have no row in the table, so they are filtered out
            // and never touched.
            var allStates = (await context.AssetStateRepository.GetAllAsync()).Data.Where(x => x.SystemStateCode.HasValue);
            foreach (var state in allStates)
            {
                // Entries must be eagerly included because the code below searches and appends to
                // that collection. A state whose NameId resolves to nothing is skipped.
                var translation = await context.TranslationRepository.GetAsync(new DataQuery().AddWith("Entries"), state.NameId);
                if (translation != null)
                {
                    // Tracks whether either language was changed, so unchanged translations are
                    // not sent to EditAsync.
                    bool refresh = false;

                    // A missing entry is appended as a new entry. An existing entry is only
                    // overwritten when its text is null or empty, so manually edited text survives
                    // reruns.
                    var txtDE = translation.Entries.FirstOrDefault(x => x.LanguageCode == LanguageCode.DE_DE);
                    if (txtDE == null)
                    {
                        translation.Entries.Add(new TranslationEntryDO(translations.FirstOrDefault(x=>x.SystemCode==state.SystemStateCode)?.DE, LanguageCode.DE_DE));
                        refresh = true;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(txtDE.Text))
                        {
                            txtDE.Text = translations.FirstOrDefault(x => x.SystemCode == state.SystemStateCode)?.DE;
                            refresh = true;
                        }
                    }

                    // Same add-or-fill rule as German, applied to the Spanish entry.
                    var txtES = translation.Entries.FirstOrDefault(x => x.LanguageCode == LanguageCode.ES_ES);
                    if (txtES == null)
                    {
                        translation.Entries.Add(new TranslationEntryDO(translations.FirstOrDefault(x => x.SystemCode == state.SystemStateCode)?.ES, LanguageCode.ES_ES));
                        refresh = true;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(txtES.Text))
                        {
                            txtES.Text = translations.FirstOrDefault(x => x.SystemCode == state.SystemStateCode)?.ES;
                            refresh = true;
                        }
                    }

                    if (refresh)
                    {
                        await context.TranslationRepository.EditAsync(translation);
                    }
                }
            }
            // Runs once after every state is processed, so all edits go out in a single commit.
            await context.CommitAsync();
        }

        /// <summary>
        /// Row shape for the local table. Name is never set by this seeder.
        /// </summary>
        public class Translation
        {
            public Guid SystemCode { get; set; }
            public string? Name { get; set; }
            public string? EN { get; set; }
            public string? PL { get; set; }
            public string? DE { get; set; }
            public string? ES { get; set; }
        }
    }
}
