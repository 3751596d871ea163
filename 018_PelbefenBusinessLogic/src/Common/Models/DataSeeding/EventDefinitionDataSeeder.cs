/*
 * Seeds the core set of 26 event definitions: 24 under MHModule.HelpDesk, one under
 * AssetManagement and one under MobileDeviceManagement. The user language selects one of three
 * blocks, and each block fills all 26 names at once. The adds then pair each EventType with its
 * name variable in a fixed order, and a single commit follows at the end. A local factory closes
 * over the context, stamps each row with a new Guid and the context's DralaDexId, and leaves the
 * business object unset.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

/// <summary>
/// The class is declared without an access modifier, so it is internal to its assembly, while the
/// other seeders here are public.
/// </summary>
class EventDefinitionDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The language is read once. Each of the three blocks below compares it against its own
        // code, and because they are separate ifs rather than an else-if chain, a value that
        // matches none leaves every name empty.
        LanguageCode languageCode = context.UserLanguage;

        // These locals are aliases for the three supported languages and only shorten the
        // comparisons below.
        LanguageCode eng = LanguageCode.EN_US;
        LanguageCode pl = LanguageCode.PL_PL;
        LanguageCode de = LanguageCode.DE_DE;

        // There is one name variable per seeded row, numbered in the order the rows are added: the
        // first holds the incident name, and transl2 through transl26 follow the AddAsync calls
        // one to one. To add an event, add a variable here, a text in each language block and an
        // add call below.
        string eventDefinitionNameMessage_NEW_ISSUE_INCIDENT = "";
        // The names transl2 to transl26 carry no meaning of their own; the number is the only link
        // to the EventType each one labels.
        string transl2 = "";
        string transl3 = "";
        string transl4 = "";
        string transl5 = "";
        string transl6 = "";
        string transl7 = "";
        string transl8 = "";
        string transl9 = "";
        string transl10 = "";
        string transl11 = "";
        string transl12 = "";
        string transl13 = "";
        string transl14 = "";
        string transl15 = "";
        string transl16 = "";
        string transl17 = "";
        string transl18 = "";
        string transl19 = "";
        string transl20 = "";
        string transl21 = "";
        string transl22 = "";
        string transl23 = "";
        string transl24 = "";
        string transl25 = "";
        string transl26 = "";

        // Each language block assigns all 26 variables. A block that skipped one would leave that
        // row's name empty for that language only.
        if (languageCode == eng)
        {
            eventDefinitionNameMessage_NEW_ISSUE_INCIDENT = "Registering a new incident";
            transl2 = "Closing a ticket";
            transl3 = "Updating the status of a ticket";
            transl4 = "Updating the priority of a ticket";
            transl5 = "Updating the urgency of a tickete";
            transl6 = "Assigning an agent to a ticket";
            transl7 = "Updating the impact of a ticket";
            transl8 = "Updating the requester";
            transl9 = "Adding a comment to the report";
            transl10 = "Resuming a ticket";
            transl11 = "Assigning a service company to a ticket";
            transl12 = "Assigning an observer to a ticket";
            transl13 = "Assigning a support group to a ticket";
            transl14 = "Assigning an observer group to a ticket";
            transl15 = "Registering a new task";
            transl16 = "Choosing an action in the ticket details";
            transl17 = "Approving a ticket";
            transl18 = "Assigning a support group and agent to a ticket";
            transl19 = "Assigning oneself to a ticket";
            transl20 = "Logging work time for a ticket";
            transl21 = "Starting time tracking for a ticket";
            transl22 = "Ending time tracking for a ticket";
            transl23 = "Registering a new asset";
            transl24 = "Registering a new mobile agent";
            transl25 = "Registering a new service";
            transl26 = "Registering a new reservation";
        }

        // The Polish block follows the same variable order as the English one; for example,
        // transl2 here becomes the Name of the ClosedIssue row.
        if (languageCode == pl)
        {
            eventDefinitionNameMessage_NEW_ISSUE_INCIDENT = "Rejestracja nowego incydentu";
            transl2 = "Zamknięcie zgłoszenia";
            transl3 = "Aktualizacja statusu zgłoszenia";
            transl4 = "Aktualizacja priorytetu zgłoszenia";
            transl5 = "Aktualizacja pilności zgłoszenia";
            transl6 = "Przypisanie opiekuna do zgłoszenia";
            transl7 = "Aktualizacja wpływu zgłoszenia";
            transl8 = "Aktualizacja osoby zgłaszającej";
            transl9 = "Dodanie komentarza do zgłoszenia";
            transl10 = "Wznowienie zgłoszenia";
            transl11 = "Przypisanie firmy serwisowej do zgłoszenia";
            transl12 = "Przypisanie obserwatora do zgłoszenia";
            transl13 = "Przypisanie grupy opiekunów do zgłoszenia";
            transl14 = "Przypisanie grupy obserwatorów do zgłoszenia";
            transl15 = "Rejestracja nowego zadania";
            transl16 = "Wybranie akcji w szczegółach zgłoszenia";
            transl17 = "Zatwierdzenie zgłoszenia";
            transl18 = "Przypisanie grupy opiekunów i opiekuna";
            transl19 = "Przypisanie siebie do zgłoszenia";
            transl20 = "Rejestracja czasu pracy dla zgłoszenia";
            transl21 = "Rozpoczęcie rejestracji czasu pracy dla zgłoszenia";
            transl22 = "Zakończenie rejestracji czasu pracy dla zgłoszenia";
            transl23 = "Rejestracja nowego zasobu";
            transl24 = "Rejestracja nowego agenta mobilnego";
            transl25 = "Rejestracja nowej usługi";
            transl26 = "Rejestracja nowej rezerwacji";
        }

        // The German block also covers all 26 variables in the same order.
        if (languageCode == de)
        {
            eventDefinitionNameMessage_NEW_ISSUE_INCIDENT = "Registrierung eines neuen Vorfalls";
            transl2 = "Schließen der Anfrage";
            transl3 = "Statusaktualisierung melden";
            transl4 = "Prioritätsaktualisierung melden";
            transl5 = "Dringlichkeitsaktualisierung melden";
            transl6 = "Dem Antrag einen Betreuer zuweisen";
            transl7 = "Aktualisierung der Auswirkungen melden";
            transl8 = "Aktualisierung des Anfragenden zu einer Ausgabe";
            transl9 = "Hinzufügen eines Kommentars zum Bericht";
            transl10 = "Fortsetzung einer Ausgabe";
            transl11 = "Der Anfrage ein Serviceunternehmen zuordnen";
            transl12 = "Zuweisung eines Beobachters zu einer Ausgabe";
            transl13 = "Zuweisung einer Supportgruppe zu einer Ausgabe";
            transl14 = "Zuweisung einer Beobachtergruppe zu einer Ausgabe";
            transl15 = "Registrierung einer neuen Aufgabe";
            transl16 = "Auswahl einer Aktion in den Ausgabedetails";
            transl17 = "Genehmigung einer Ausgabe";
            transl18 = "Zuweisung einer Supportgruppe und eines Agenten zu einer Ausgabe";
            transl19 = "Selbstzuweisung zu einer Ausgabe";
            transl20 = "Arbeitszeit für eine Ausgabe erfassen";
            transl21 = "Beginn der Zeiterfassung für eine Ausgabe";
            transl22 = "Ende der Zeiterfassung für eine Ausgabe";
            transl23 = "Registrierung eines neuen Vermögenswertes";
            transl24 = "Registrierung eines neuen mobilen Agenten";
            transl25 = "Registrierung eines neuen Dienstes";
            transl26 = "Registrierung einer neuen Reservierung";
        }
        
                // Worked example: with UserLanguage set to PL_PL, this first row gets Code
                // (int)EventType.RegisteredNewIcident, Module (int)MHModule.HelpDesk and Name
                // "Rejestracja nowego incydentu".
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.RegisteredNewIcident, MHModule.HelpDesk, eventDefinitionNameMessage_NEW_ISSUE_INCIDENT));
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.ClosedIssue, MHModule.HelpDesk, transl2));
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.UpdatedIssueStatus, MHModule.HelpDesk, transl3));
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.UpdatedIssuePriority, MHModule.HelpDesk, transl4));
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.UpdatedIssueUrgency, MHModule.HelpDesk, transl5));
                // Only the position of each transl variable ties a name to its EventType. Moving a
                // line in the language blocks without moving the matching add here would give rows
                // the wrong names.
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.AssignedPersonToIssue, MHModule.HelpDesk, transl6));
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.UpdatedIssueImpact, MHModule.HelpDesk, transl7));
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.UpdatedIssueReporter, MHModule.HelpDesk, transl8));
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.AddedCommnetToIssue, MHModule.HelpDesk, transl9));
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.ResumedIssue, MHModule.HelpDesk, transl10));
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.AssignedServiceCompanyToIssue, MHModule.HelpDesk, transl11));
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.AssignIssueObserver, MHModule.HelpDesk, transl12));
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.AssignedAssigneeGroupToIssue, MHModule.HelpDesk, transl13));
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.AssignedObserverGroupToIssue, MHModule.HelpDesk, transl14));
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.RegisteredNewTask, MHModule.HelpDesk, transl15));
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.IssueActionOnClick, MHModule.HelpDesk, transl16));
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.ApproveIssue, MHModule.HelpDesk, transl17));
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.AssignedAssigneeGroupAndAssigneePersonToIssue, MHModule.HelpDesk, transl18));
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.AssignedMeToIssue, MHModule.HelpDesk, transl19));
                // RegisteredNewWorklog takes transl20, and the next two rows, StartNewWorklog and
                // StopWorkWorklog, take transl21 and transl22.
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.RegisteredNewWorklog, MHModule.HelpDesk, transl20));

                // These two time-tracking rows still use MHModule.HelpScope? No: like
                // RegisteredNewWorklog above them, they use MHModule.HelpDesk.
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.StartNewWorklog, MHModule.HelpDesk, transl21));
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.StopWorkWorklog, MHModule.HelpDesk, transl22));
                // Asset registration is tagged with the Assets module and mobile agent
                // registration with MobileApp; every other event here uses MHModule.HelpDesk.
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.RegisterNewAsset, MHModule.AssetManagement, transl23));
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.RegisterNewAndroidAgent, MHModule.MobileDeviceManagement, transl24));

                // The last two rows, RegisteredNewRequest and RegisteredNewReservation, return to
                // MHModule.HelpDesk and take transl25 and transl26.
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.RegisteredNewRequest, MHModule.HelpDesk, transl25));
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.RegisteredNewReservation, MHModule.HelpDesk, transl26));
        
        // There is a single commit after all 26 adds have been awaited. An exception from any add
        // leaves the method before this line.
        await context.CommitAsync();


        // The local function captures context to read DralaDexId. It gives each row a fresh Guid,
        // stores both enums as int, leaves Description empty and never sets BusinessObject.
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
