namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

/// <summary>
/// Seeds the single event definition for asset return confirmation, named in the context's user
/// language and scoped to the context's DralaDexId.
/// </summary>
public class EventDefinitionAssetReturnConfirmationDataSeeder  : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        string eventDefinitionNameMessage = string.Empty;

        // The three checks are independent, so a language other than en, pl or de leaves the name
        // as an empty string.
        if (context.UserLanguage == LanguageCode.EN_US)
        {
            eventDefinitionNameMessage = "Asset return confirmation";
        }
        if (context.UserLanguage == LanguageCode.PL_PL)
        {
            eventDefinitionNameMessage = "Potwierdzenie zwrotu zasobów";
        }
        if (context.UserLanguage == LanguageCode.DE_DE)
        {
            eventDefinitionNameMessage = "Bestätigung der Vermögensrückgabe";
        }

        await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.AssetReturnConfirmation, MHModule.AssetManagement, eventDefinitionNameMessage, BusinessObjectType.Asset));

        // Nothing is written to the store until this commit, so a failure before it leaves no
        // definition behind.
        await context.CommitAsync();        

        // Local function so it can read DralaDexId from the captured context; each call gets
        // a fresh Guid.
        EventDefinition CreateEventDefinition(EventType eventCode, MHModule module, string name, BusinessObjectType businessObject)
        {
            EventDefinition eventDefinition = new()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,

                Module = (int)module,
                Code = (int)eventCode,
                Name = name,
                Description = string.Empty,
                BusinessObject = (int)businessObject

            };

            return eventDefinition;
        }
    }

}
