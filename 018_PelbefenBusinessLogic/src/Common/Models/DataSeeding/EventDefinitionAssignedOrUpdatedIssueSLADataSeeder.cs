/*
 * Adds four HelpDesk event definitions for a ticket's SLA and commits them once: assigning it on
 * response, assigning it on resolution, updating it on response and updating it on resolution. The
 * four names are chosen together from the context's user language by an if/else-if chain, so at
 * most one block runs. A local factory closes over the context and turns each event type, business
 * object and name into an EventDefinition with a new Guid and the context's DralaDexId.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

/// <summary>
/// Seeds four SLA event definitions, assigned and updated, each on response and on resolution, all
/// under the service desk's issues.
/// </summary>
public class EventDefinitionAssignedOrUpdatedIssueSLADataSeeder  : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // All four names start empty and are filled only by the language chain below, so a
        // language other than EN_US, PL_PL or DE_DE seeds rows with empty names.
        string assignedSLAOnResponseNameMessage = string.Empty;
        string assignedSLAOnResolution_Name = string.Empty;
        string updatedSLAOnResponse_Name = string.Empty;
        string updatedSLAOnResolution_Name = string.Empty;

        if (context.UserLanguage == LanguageCode.EN_US)
        {
            assignedSLAOnResponseNameMessage = "Assigning SLA on response to ticket";
            assignedSLAOnResolution_Name = "Assigning SLA on resolution to ticket";
            updatedSLAOnResponse_Name = "Update SLA on response to ticket";
            updatedSLAOnResolution_Name = "Update SLA on resolution to ticket";
        }
        else if (context.UserLanguage == LanguageCode.PL_PL)
        {
            assignedSLAOnResponseNameMessage = "Przypisanie SLA na odpowiedź do zgłoszenia";
            assignedSLAOnResolution_Name = "Przypisanie SLA na rozwiązanie do zgłoszenia";
            updatedSLAOnResponse_Name = "Aktualizacja SLA na odpowiedź w zgłoszeniu";
            updatedSLAOnResolution_Name = "Aktualizacja SLA na rozwiązanie w zgłoszeniu";
        }
        else if (context.UserLanguage == LanguageCode.DE_DE)
        {
            assignedSLAOnResponseNameMessage = "Zuweisen eines SLA bei der Antwort auf ein Ticket";
            assignedSLAOnResolution_Name = "Zuweisen eines SLA zur Lösung eines Tickets";
            updatedSLAOnResponse_Name = "SLA bei Antwort auf Ticket aktualisieren";
            updatedSLAOnResolution_Name = "SLA zur Lösung des Tickets aktualisieren";
        }

        // Each row pairs an EventType with its name variable from the block above; for example,
        // AssignedIssueSLAOnResolution takes assignedSLAOnResolution_Name. Nothing checks that
        // pairing, so a swapped argument would silently mislabel a row.
        await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.AssignedIssueSLAOnResponse, MHModule.HelpDesk, BusinessObjectType.Issue, assignedSLAOnResponseNameMessage));
        await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.AssignedIssueSLAOnResolution, MHModule.HelpDesk, BusinessObjectType.Issue, assignedSLAOnResolution_Name));
        await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.UpdatedIssueSLAOnResponse, MHModule.HelpDesk, BusinessObjectType.Issue, updatedSLAOnResponse_Name));
        await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.UpdatedIssueSLAOnResolution, MHModule.HelpDesk, BusinessObjectType.Issue, updatedSLAOnResolution_Name));
        // CommitAsync runs once, after all four adds have been awaited; if an add throws, the
        // method leaves before reaching it.
        await context.CommitAsync();        

        // C# allows a local function to be declared after the code that calls it. This factory
        // takes businessObject before name, which is the reverse of the factory in the
        // asset-return seeder.
        EventDefinition CreateEventDefinition(EventType eventCode, MHModule module, BusinessObjectType businessObject, string name)
        {
            EventDefinition eventDefinition = new()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,

                Module = (int)module,
                BusinessObject = (int)businessObject,
                Code = (int)eventCode,
                Name = name,
                Description = string.Empty

            };

            return eventDefinition;
        }
    }

}
