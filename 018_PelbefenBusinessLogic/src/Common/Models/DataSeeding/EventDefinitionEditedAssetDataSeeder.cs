/*
 * Adds one AssetManagement event definition of type EditedAssetData, named in the context's user
 * language, and commits it. If the language matches none of the three checks, the name stays
 * empty.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

public class EventDefinitionEditedAssetDataSeeder  : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        string eventDefinitionNameMessage = string.Empty;

        if (context.UserLanguage == LanguageCode.EN_US)
        {
            eventDefinitionNameMessage = "Editing asset data";
        }
        if (context.UserLanguage == LanguageCode.PL_PL)
        {
            eventDefinitionNameMessage = "Edycja danych zasobu";
        }
        if (context.UserLanguage == LanguageCode.DE_DE)
        {
            eventDefinitionNameMessage = "Bearbeiten von Asset-Daten";
        }

        // The business object is passed as the literal int 1 instead of a cast BusinessObjectType
        // value, and it is stored on the row unchanged.
        await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.EditedAssetData, MHModule.AssetManagement, eventDefinitionNameMessage, 1));
        
        await context.CommitAsync();        

        // This factory's businessObject parameter is a plain int, so it accepts any number without
        // going through an enum first.
        EventDefinition CreateEventDefinition(EventType eventCode, MHModule module, string name, int businessObject)
        {
            EventDefinition eventDefinition = new()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,

                Module = (int)module,
                BusinessObject = businessObject,
                Code = (int)eventCode,
                Name = name,
                Description = string.Empty

            };

            return eventDefinition;
        }
    }

}
