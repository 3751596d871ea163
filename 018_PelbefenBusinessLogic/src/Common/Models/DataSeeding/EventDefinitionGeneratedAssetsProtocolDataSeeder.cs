/*
 * Adds one AssetManagement event definition of type GeneratedAssetsProtocol, named from the
 * context's user language, and commits it.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

public class EventDefinitionGeneratedAssetsProtocolDataSeeder  : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        string eventDefinitionNameMessage = string.Empty;

        // This is an if/else-if chain, so at most one language block runs; any other language
        // leaves the name empty.
        if (context.UserLanguage == LanguageCode.EN_US)
        {
            eventDefinitionNameMessage = "Assets protocol generation";
        }
        else if (context.UserLanguage == LanguageCode.PL_PL)
        {
            eventDefinitionNameMessage = "Wygenerowanie protokołu zasobów";
        }
        else if (context.UserLanguage == LanguageCode.DE_DE)
        {
            eventDefinitionNameMessage = "Erzeugen eines Ressourcenprotokolls";
        }

        await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.GeneratedAssetsProtocol, MHModule.AssetManagement, eventDefinitionNameMessage));

        await context.CommitAsync();        

        // The factory stores Module and Code as int and leaves BusinessObject unset. This differs
        // from the asset-return seeder, which passes BusinessObjectType.Asset for its
        // AssetManagement event.
        EventDefinition CreateEventDefinition(EventType eventCode, MHModule module, string name)
        {
            EventDefinition eventDefinition = new()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,

                Module = (int)module,
                Code = (int)eventCode,
                Name = name,
                Description = ""

            };

            return eventDefinition;
        }
    }

}
