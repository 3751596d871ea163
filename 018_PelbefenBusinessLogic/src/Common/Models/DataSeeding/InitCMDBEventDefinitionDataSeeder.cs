/*
 * Seeds two CMDB event definitions, one for a new configuration item and one for a new CI
 * relationship. Each is named in the context's user language, and both are saved in one commit.
 * The local Init function gives each a fresh Guid, the context's DralaDexId, the CMDB module and
 * an empty description.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class InitCMDBEventDefinitionDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var userLanguage = context.UserLanguage;

        var addCiName = "";
        var addcirelationName = "";
        // Only EN_US, PL_PL and DE_DE set names; any other language code keeps the initial values.
        if (userLanguage == LanguageCode.EN_US)
        {
            addCiName = "Adding a new configuration item";
            addcirelationName = "Adding a new CI relationship";
        }
        else if (userLanguage == LanguageCode.PL_PL)
        {
            addCiName = "Dodanie nowego elementu konfiguracji";
            addcirelationName = "Dodanie nowej relacji CI";
        }
        else if (userLanguage == LanguageCode.DE_DE)
        {
            addCiName = "Hinzufügen eines neuen Konfigurationselements";
            addcirelationName = "Hinzufügen einer neuen CI-Beziehung zu einer Ausgabe";
        }

        await context.EventDefinitionRepository.AddAsync(Init((int)Pelbefen.Shared.EventType.AddedNewConfigurationItem, addCiName, (int)Pelbefen.Shared.Common.BusinessObjectType.ConfigurationItem));
        await context.EventDefinitionRepository.AddAsync(Init((int)Pelbefen.Shared.EventType.AddedNewCIRelation, addcirelationName, (int)Pelbefen.Shared.Common.BusinessObjectType.CIRelation));
        // This one commit saves both AddAsync calls above.
        await context.CommitAsync();

        // Local function capturing context; the event code and business object type arrive as enum
        // values cast to int.
        EventDefinition Init(int eventCode, string name, int? bussinessObject) => new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Module = (int)Pelbefen.Shared.Common.MHModule.CMDB,
            BusinessObject = bussinessObject,
            Code = eventCode,
            Name = name,
            Description = ""
        };
    }
}
