/*
 * Adds the AssetManagement event definition for updating an asset's inventory number. The name is
 * picked from the user language, and the definition is committed right away.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EventDefinitionAssetInventoryNoUpdated : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The chained conditional checks English, then Polish, then German, and falls back to
            // an empty string for any other language.
            var name = context.UserLanguage == LanguageCode.EN_US ? "Updating the asset inventory number"
                     : context.UserLanguage == LanguageCode.PL_PL ? "Aktualizacja numeru inwentaryzacyjnego zasobu"
                     : context.UserLanguage == LanguageCode.DE_DE ? "Aktualisierung der Anlageninventarnummer" : "";
         
            // No existence check is made, so each run adds another definition with this code.
            await context.EventDefinitionRepository.AddAsync(New((int)EventType.UpdatedAssetInventoryNo, (int)MHModule.AssetManagement, name));
            await context.CommitAsync();

            // The helper sets Id, tenant, module, code, name and an empty description. It leaves
            // BusinessObject unset.
            EventDefinition New(int eventCode, int module, string name) => new EventDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Module = module,
                Code = eventCode,
                Name = name,
                Description = "",
            };
        }
    }
}
