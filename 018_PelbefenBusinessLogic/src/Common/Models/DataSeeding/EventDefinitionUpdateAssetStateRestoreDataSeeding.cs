/*
 * Adds two event definitions in module 3, codes 69 and 70, with names picked for the user's
 * language, and commits them together. The names come from an if/else chain over the language.
 * Both entities are built by the local createEventDefinition helper before being added.
 */
using System;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EventDefinitionUpdateAssetStateRestoreDataSeeding : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var langCode = context.UserLanguage;

            // Both names start as empty strings and stay empty for any language other than EN_US,
            // PL_PL or DE_DE.
            var assetUpdateState = string.Empty;
            var assetRestoreState = string.Empty;
            if (langCode == LanguageCode.EN_US)
            {
                assetUpdateState = "Asset state update";
                assetRestoreState = "Asset restore";
            }
            else if (langCode == LanguageCode.PL_PL)
            {
                assetUpdateState = "Aktualizacja stanu zasobu";
                assetRestoreState = "Przywrócenie zasobu";
            }
            else if (langCode == LanguageCode.DE_DE)
            {
                assetUpdateState = "Aktualisierung des Asset-Status";
                assetRestoreState = "Asset-Wiederherstellung";
            }

            // Code 69 takes the state update name and code 70 the restore name. No check is made
            // for existing definitions with these codes.
            var assetStateUpdated = createEventDefinition(69, 3, assetUpdateState, context);
            var assetRestored = createEventDefinition(70, 3, assetRestoreState, context);
            await context.EventDefinitionRepository.AddAsync(assetStateUpdated);
            await context.EventDefinitionRepository.AddAsync(assetRestored);

            // The single commit saves both additions.
            await context.CommitAsync();
        }

        /// <summary>
        /// Builds a new event definition with a fresh Id, the current DralaDexId and an empty
        /// description.
        /// </summary>
        private static EventDefinition createEventDefinition(int eventCode, int module, string name, DAOContext context)
        {
            return new EventDefinition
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
