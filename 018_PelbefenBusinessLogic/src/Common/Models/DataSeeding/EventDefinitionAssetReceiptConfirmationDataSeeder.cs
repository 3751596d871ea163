/*
 * Adds the AssetManagement event definition for asset receipt confirmation. The name comes from
 * the user language, and the entity is built by a local function and then committed.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EventDefinitionAssetReceiptConfirmationDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Each language check is a separate if. At most one can match, and any other language
            // leaves the name empty.
            var name = string.Empty;

            if (context.UserLanguage == LanguageCode.EN_US)
                name = "Asset receipt confirmation";
            
            if(context.UserLanguage == LanguageCode.PL_PL)
                name = "Potwierdzenie otrzymania zasobów";

            if (context.UserLanguage == LanguageCode.DE_DE)
                name = "Bestätigung des Anlagenerhalts";

            // New is a local function declared below. The add runs without checking for an
            // existing definition.
            await context.EventDefinitionRepository.AddAsync(New((int)EventType.AssetReceiptConfirmation, (int)MHModule.AssetManagement, name));
            await context.CommitAsync();

            // Description is set to string.Empty, and BusinessObject is not assigned, so it keeps
            // its type's default.
            EventDefinition New(int eventCode, int module, string name) => new EventDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Module = module,
                Code = eventCode,
                Name = name,
                Description = string.Empty,
            };
        }
    }
}
