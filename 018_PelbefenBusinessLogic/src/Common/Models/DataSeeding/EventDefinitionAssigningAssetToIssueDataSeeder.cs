/*
 * Adds two HelpDesk event definitions on an issue, one for assigning an asset and one for removing
 * that assignment, then commits them. English names are the defaults and are replaced only when
 * the context's language is Polish or German, so any other language gets the English text. Both
 * rows come from EventDefinition.CreateSystem with an empty description.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

public class EventDefinitionAssigningAssetToIssueDataSeeder  : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var eventDefinitionNameMessage = "Assigning an asset to a ticket";
        var left_Name = "Removing assignment an asset from a ticket";

        if (context.UserLanguage == LanguageCode.PL_PL)
        {            
            eventDefinitionNameMessage = "Przypisanie zasobu do zgłoszenia";
            left_Name = "Usunięcie przypisania zasobu ze zgłoszenia";
        }

        if (context.UserLanguage == LanguageCode.DE_DE)
        {            
            eventDefinitionNameMessage = "Zuordnen einer Ressource zu einer Serviceanfrage";
            left_Name = "Entfernen einer Ressourcenzuordnung aus einer Serviceanfrage";
        }

        // Rows are built through EventDefinition.CreateSystem instead of a local factory, with the
        // DralaDexId passed in explicitly.
        List<EventDefinition> list = [
            EventDefinition.CreateSystem(context.DralaDexId, EventType.AssignedAssetToIssue, MHModule.HelpDesk, BusinessObjectType.Issue, eventDefinitionNameMessage, ""),
            EventDefinition.CreateSystem(context.DralaDexId, EventType.RemovedAssignmentAssetFromIssue, MHModule.HelpDesk, BusinessObjectType.Issue, left_Name, "")
        ];

        // Each row is awaited before the next add starts, and CommitAsync runs only after both
        // adds have finished.
        foreach (EventDefinition item in list)
        {
            await context.EventDefinitionRepository.AddAsync(item);
        }

        await context.CommitAsync();        
    }
}
