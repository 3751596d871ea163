/*
 * Brings the Name translations of a fixed list of rule action types, keyed by action code, in line
 * with the English, Polish and German texts given here. For each code the local FoundOrCreate
 * loads the type and either creates a missing Name translation or lets CheckOrAdd add or correct
 * one language entry. It returns the type only when something changed. Translations that gained an
 * entry are edited first, then every changed type, and a single commit saves both. CheckOrAdd
 * writes into translationsToUpdate, which the whole method shares.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <inheritdoc />
public class RuleActionTypeTranslationVerificationDataSeeder : IDataSeeder
{
    /// <inheritdoc />
    public async Task SeedDataAsync(DAOContext context)
    {
        // Collects Name translations that gained a new language entry inside CheckOrAdd, so they
        // can be edited explicitly before the commit.
        var translationsToUpdate = new List<Translation>();

        // Returns the rule action type only when its name was created or changed. It returns null
        // when the code is not found or all three texts already match, so unchanged types are not
        // edited.
        RuleActionType? FoundOrCreate(int actCode, string nameEn, string namePl, string nameDe)
        {
            // The local function is synchronous, so it blocks on the repository task through
            // Result and takes the first type returned for this code.
            var ruleActionType = context.RuleActionTypeRepository.GetAll(actCode).Result.Data.FirstOrDefault();

            // A code with no stored type is skipped rather than created; only names are handled
            // here.
            if (ruleActionType == null)
            {
                return null;
            }

            // A type with no Name id or no loaded Name gets a fresh translation instead of a
            // per-language check.
            if (ruleActionType.NameId == null || ruleActionType.Name == null)
            {
                // The key embeds the action code, e.g. code 12 gives RuleActionType_Name_12, so
                // codes that share a text, such as 33, 34, 52 and 81 with "Send an email", still
                // get separate translations; no Spanish text is supplied here.
                ruleActionType.Name = Translation.CreateSystem(key: $"RuleActionType_Name_{actCode}",
                    en: nameEn,
                    pl: namePl,
                    de: nameDe);
                // Returned directly without CheckOrAdd, so the new translation is not in
                // translationsToUpdate, while the type itself is still edited below.
                return ruleActionType;
            }

            // switch (true) with when guards runs CheckOrAdd for English, Polish, then German, and
            // the first guard that returns true ends the switch. At most one language entry
            // changes per call: if English matches but Polish and German both differ, only Polish
            // is updated and German is not checked.
            switch (true)
            {
                // Each guard may change the Name in memory before its case is chosen; true here
                // means the English entry was added or corrected.
                case var _ when CheckOrAdd(ruleActionType.Name, nameEn, LanguageCode.EN_US):
                    return ruleActionType;
                case var _ when CheckOrAdd(ruleActionType.Name, namePl, LanguageCode.PL_PL):
                    return ruleActionType;
                case var _ when CheckOrAdd(ruleActionType.Name, nameDe, LanguageCode.DE_DE):
                    return ruleActionType;
                // The default case does nothing, so control falls through to the null return
                // below.
                default:
                    break;
            }

            // Reached only when every guard returned false, meaning all three entries already hold
            // the given texts.
            return null;
        }

        // Each FoundOrCreate call runs while the list is built, so all lookups and in-memory
        // changes happen here. The list holds one slot per listed code, and missing or unchanged
        // codes leave null in it. Codes absent from the list, such as 57 or 67, are not looked up.
        var types = new List<RuleActionType?>()
        {
            FoundOrCreate(0, "Send an email", "Wyślij wiadomość Email", "Senden einer E-Mail"),
            FoundOrCreate(1, "Send an SMS message", "Wyślij wiadomość SMS", "Senden einer SMS-Nachricht"),
            FoundOrCreate(2, "Send a Portal message", "Wyślij wiadomość w Portalu", "Senden einer Portalnachricht"),
            FoundOrCreate(3, "Set ticket status", "Ustaw status zgłoszenia", "Festlegen des Problemstatus"),
            FoundOrCreate(4, "Set ticket priority", "Ustaw priorytet zgłoszenia", "Festlegen der Problempriorität"),
            FoundOrCreate(5, "Set ticket urgency", "Ustaw pilność zgłoszenia", "Problemdringlichkeit festlegen"),
            FoundOrCreate(6, "Set ticket impact", "Ustaw wpływ zgłoszenia", "Festlegen der Auswirkungen auf das Problem"),
            FoundOrCreate(7, "Assign persons", "Przypisz opiekuna", "Personen zuordnen"),
            FoundOrCreate(8, "Assign organizations to a ticket", "Przypisz firmy serwisowe do zgłoszenia", "Zuweisen von Organisationen zu"),
            FoundOrCreate(9, "Assign assignee group", "Przypisz grupę opiekunów", "Zugewiesene Gruppe zuweisen"),
            FoundOrCreate(10, "Add comment to a ticket", "Dodaj komentarz do zgłoszenia", "Hinzufügen eines Kommentars zum Problem"),
            FoundOrCreate(11, "Add ticket", "Dodaj zgłoszenie", "Ticket hinzufügen"),
            FoundOrCreate(12, "Close a ticket", "Zamknij zgłoszenie", "Close-Problem"),
            FoundOrCreate(13, "Resume a ticket", "Wznów zgłoszenie", "Resume-Problem"),
            FoundOrCreate(14, "Set ticket category", "Ustaw kategorię zgłoszenia", "Festlegen der Problemkategorie"),
            FoundOrCreate(15, "Set asset state", "Ustaw stan zasobu", "Festlegen des Anlagenstatus"),
            FoundOrCreate(16, "Confirm a ticket", "Zatwierdź zgłoszenie", "Bestätigen des Problems"),
            FoundOrCreate(17, "[Redmine] New ticket", "[Redmine] Nowe zagadnienie", "[Redmine] Neue Ausgabe"),
            FoundOrCreate(18, "Remotely wipe", "Zdalne czyszczenie", "Aus der Ferne wischen"),
            FoundOrCreate(19, "Take screenshot", "Zrzut ekranu", "Screenshot machen"),
            FoundOrCreate(20, "Get agent logs", "Pobierz logi", "Abrufen von Agentenprotokollen"),
            FoundOrCreate(21, "Send notification", "Wyślij powiadomienie", "Benachrichtigung senden"),
            FoundOrCreate(22, "Scan files", "Skanuj pliki", "Scannen von Dateien"),
            FoundOrCreate(23, "Make backup", "Wykonaj backup SMS, kontakty, rejestr połączeń", "Backup machen"),
            FoundOrCreate(24, "Restore backup", "Odtwórz backup", "Wiederherstellen von Backups"),
            FoundOrCreate(25, "[Redmine] Register work time", "[Redmine] Rejestracja czasu", "[Redmine] Arbeitszeit registrieren"),
            FoundOrCreate(26, "Assign policy", "Przypisz politykę", "Zuweisen von Richtlinien"),
            FoundOrCreate(27, "Assign profile", "Przypisz profil", "Profil zuweisen"),
            FoundOrCreate(28, "Create CI relation from a ticket", "Utwórz relacje CI na podstawie zgłoszenia", "Erstellen einer CI-Beziehung aus dem Problem"),
            FoundOrCreate(29, "Assign assets to a ticket", "Przypisz zasoby do zgłoszenia", "Zuweisen von Assets zu, die ausgehert werden sollen"),
            FoundOrCreate(30, "Assign configuration items to a ticket", "Przypisz elementy konfiguracji do zgłoszenia", "Zuweisen von Konfigurationselementen zu"),
            FoundOrCreate(31, "Http request", "Żądanie HTTP", "Http-Anforderung"),
            FoundOrCreate(32, "Assign tasks to a ticket", "Przypisz zadania do zgłoszenia", "Zuweisen von Aufgaben, die ausstellen sollen"),
            FoundOrCreate(33, "Send an email", "Wyślij wiadomość Email", "Senden einer E-Mail"),
            FoundOrCreate(34, "Send an email", "Wyślij wiadomość Email", "Senden einer E-Mail"),
            FoundOrCreate(35, "Generate a ticket protocol", "Wygeneruj protokół zgłoszenia", "Generieren des Problemprotokolls"),
            FoundOrCreate(36, "Assign observers", "Przypisz obserwującego", "Zuweisen von Beobachtern"),
            FoundOrCreate(37, "Copy reporter attributes to a ticket", "Kopiuj atrybuty zgłaszającego do zgłoszenia", "Kopieren von Reporterattributen, die ausgeschrieben werden sollen"),
            FoundOrCreate(38, "Set ticket mailbox configuration", "Ustaw konfigurację poczty", "Festlegen der Postfachkonfiguration für Problemfächer"),
            FoundOrCreate(39, "Add user to domain group", "Dodaj użytkownika do grupy domenowej", "Hinzufügen eines Benutzers zur Domänengruppe"),
            FoundOrCreate(40, "Add user to domain", "Dodaj użytkownika do domeny", "Hinzufügen von Benutzern zur Domäne"),
            FoundOrCreate(41, "Assign observer group to a ticket", "Przypisz grupę obserwatorów", "Zuweisen einer Beobachtergruppe zum Ausstellen"),
            FoundOrCreate(42, "Remove observer group from a ticket", "Usuń przypisaną grupę obserwatorów", "Entfernen der Beobachtergruppe aus dem Problem"),
            FoundOrCreate(43, "Set ticket type", "Ustaw typ zgłoszenia", "Festlegen des Problemtyps"),
            FoundOrCreate(44, "Update ticket description", "Ustaw opis zgłoszenia", "Update-issu-Beschreibung"),
            FoundOrCreate(45, "Add ticket approval", "Dodaj akceptację", "Hinzufügen der Problemgenehmigung"),
            FoundOrCreate(46, "Remove CI relations from a ticket", "Usuń relacje CI na podstawie zgłoszenia", "Entfernen Sie die CI-Beziehungen aus dem Problem"),
            FoundOrCreate(47, "Update CI relations from a ticket", "Aktualizuj relacje CI na podstawie zgłoszenia", "Aktualisieren Sie die CI-Beziehungen vom Problem"),
            FoundOrCreate(48, "Remove user from domain group", "Usuń użytkownika z grupy domenowej", "Benutzer aus Domänengruppe entfernen"),
            FoundOrCreate(49, "Import absences", "Importuj nieobecności", "Abwesenheiten importieren"),
            FoundOrCreate(50, "Set asset organizational structure", "Ustaw strukturę organizacyjną zasobu", "Festlegen der Organisationsstruktur für Anlagen"),
            FoundOrCreate(51, "Remove asset organizational structure", "Usuń strukturę organizacyjną zasobu", "Entfernen der Asset-Organisationsstruktur"),
            FoundOrCreate(52, "Send an email", "Wyślij wiadomość Email", "Senden einer E-Mail"),
            FoundOrCreate(53, "Set ticket communication channel", "Ustaw źródło zgłoszenia", "Kommunikationskanal für Probleme festlegen"),
            FoundOrCreate(54, "Assign assignee group/person", "Przypisz grupę opiekunów/opiekuna", "Zugewiesene Gruppe/Person zuordnen"),
            FoundOrCreate(55, "SyvafenCreateNewTicket", "SyvafenCreateNewTicket", "SyvafenCreateNewTicket"),
            FoundOrCreate(56, "SyvafenUpdateTicket", "SyvafenUpdateTicket", "SyvafenUpdateTicket"),
            FoundOrCreate(58, "SyvafenAddCommentToTicket", "SyvafenAddCommentToTicket", "SyvafenAddCommentToTicket"),
            FoundOrCreate(59, "Close all sub tickets", "Zamknij wszystkie zgłoszenia podrzędne", "Alle Unterprobleme schließen"),
            FoundOrCreate(60, "ITMUpdatePersonToWorkstationAssignment", "ITMUpdatePersonToWorkstationAssignment", "ITMUpdatePersonToWorkstationAssignment"),
            FoundOrCreate(61, "ITMRemovePersonToWorkstationAssignment", "ITMRemovePersonToWorkstationAssignment", "ITMRemovePersonToWorkstationAssignment"),
            FoundOrCreate(62, "ITMAddOrUpdateWorkstation", "ITMAddOrUpdateWorkstation", "ITMAddOrUpdateWorkstation"),
            FoundOrCreate(63, "ITMAddOrUpdatePerson", "ITMAddOrUpdatePerson", "ITMAddOrUpdatePerson"),
            FoundOrCreate(64, "ITMAddOrUpdateOu", "ITMAddOrUpdateOu", "ITMAddOrUpdateOu"),
            FoundOrCreate(65, "ITMAddOrUpdateLocUnit", "ITMAddOrUpdateLocUnit", "ITMAddOrUpdateLocUnit"),
            FoundOrCreate(66, "ITMRemoveUnit", "ITMRemoveUnit", "ITMRemoveUnit"),
            FoundOrCreate(70, "Add tags to a ticket", "Dodaj tagi do zgłoszenia", "Fügen Sie dem Problem Tags hinzu"),
            FoundOrCreate(71, "Install products", "Zainstaluj produkty", "Produkte installieren"),
            FoundOrCreate(72, "[Dell] Update warranty end date", "[Dell] Zaktualizuj datę zakończenia gwarancji", "[Dell] Enddatum der Garantie aktualisieren"),
            FoundOrCreate(73, "Grant mailbox permissions for user", "Nadaj użytkownikowi uprawnienia do skrzynki pocztowej", "Gewähren Sie dem Benutzer Postfachberechtigungen"),
            FoundOrCreate(74, "EZDUsersSynchronizationAction", "EZDUsersSynchronizationAction", "EZDUsersSynchronizationAction"),
            FoundOrCreate( 76, "Add ticket author to mail filters", "Dodaj autora zgłoszenia do filtrów mailowych", "Autor des Problems zu Mailfiltern hinzufügen"),
            FoundOrCreate( 77, "ITMArchiveResource", "ITMArchiveResource", "ITMArchiveResource"),
            FoundOrCreate( 78, "ITMLiquidateResource", "ITMLiquidateResource", "ITMLiquidateResource"),
            FoundOrCreate( 79, "ITMAddOrUpdateDomainPC", "ITMAddOrUpdateDomainPC", "ITMAddOrUpdateDomainPC"),
            FoundOrCreate( 80, "Install app", "Zainstaluj aplikację", "App installieren"),
            FoundOrCreate( 81, "Send an email", "Wyślij wiadomość Email", "Senden einer E-Mail"),
            FoundOrCreate( 82, "Set document color", "Ustaw kolor dokumentu", "Set document color"),
            FoundOrCreate( 83, "Add person access/permission list to tickets", "Dodaj listę uprawnień/dostępów osoby do zgłoszenia", "Personenzugriffs-/Berechtigungsliste zur Ausgabe hinzufügen"),
            FoundOrCreate( 84, "Update ticket subject", "Ustaw temat zgłoszenia", "Problembetreff aktualisieren"),
            FoundOrCreate( 85, "Synchronize with domain", "Synchronizuj z domeną", "Mit Domäne synchronisieren"),
            FoundOrCreate( 86, "Send an SMS message", "Wyślij wiadomość SMS", "Senden einer SMS-Nachricht"),
            FoundOrCreate(100, "[Jira] Create a ticket", "[Jira] Dodaj zgłoszenie", "[Jira] Problem erstellen"),
            FoundOrCreate(101, "[Jira] Create ticket comment", "[Jira] Dodaj komentarz", "[Jira] Problemkommentar erstellen"),
            FoundOrCreate(102, "[Jira] Transition ticket (change status)", "[Jira] Zmień status zgłoszenia (Jira transition)", "[Jira] Übergangsproblem (Änderungsstatus)"),
            FoundOrCreate(103, "Add access permission list to ticket based on permission group", "Dodaj listę uprawnień/dostępów do zgłoszenia na podstawie grupy uprawnień", "Fügen Sie eine Zugriffsberechtigungsliste hinzu, die basierend auf der Berechtigungsgruppe ausgegeben werden soll"),
            FoundOrCreate(110, "Set Asset Bit Atribute Value", "Ustaw wartość atrybutu logicznego dla zasobu", "Legen Sie den Asset-Bit-Attributwert fest"),
            FoundOrCreate(111, "Add a ticket", "Dodanie zgłoszenia", "Problem hinzufügen"),
            FoundOrCreate(112, "[KR] Send security incident register", "[KR] Wyślij rejestr incydentów bezpieczeństwa", "[KR] Versenden des Registers für Sicherheitsvorfälle"),
            FoundOrCreate(113, "[KR] Send report for Enova", "[KR] Wyślij raport dla Enova", "[KR] Bericht für Enova senden"),
            FoundOrCreate(114, "Assign workflow to a ticket", "Przypisz obieg do zgłoszenia", "Weisen Sie dem Problem einen Workflow zu"),
            FoundOrCreate(115, "Set dictionary attribute value", "Ustaw wartość atrybutu słownikowego", "Wert des Wörterbuchattributs festlegen"),
            FoundOrCreate(116, "Import users from external data base", "Importj użytkowników z zewnętrznej bazy danych", "Benutzer aus externer Datenbank importieren"),
            FoundOrCreate(123, "Reboot", "Uruchom ponownie", "Neustarten")
        };

        // This list holds only translations where CheckOrAdd added an entry. Translations whose
        // text was changed in place, and newly created ones, are not in it; their types are still
        // edited below.
        foreach (var translation in translationsToUpdate)
        {
            await context.TranslationRepository.EditAsync(translation);
        }

        // Types are edited in list order, one awaited call at a time.
        foreach (var type in types)
        {
            // Null marks a code that was missing or needed no change.
            if (type != null)
            {
                await context.RuleActionTypeRepository.EditAsync(type);
            }
        }

        // One commit saves all translation and type edits together after both loops.
        await context.CommitAsync();

        // Adds the language entry when it is absent, or overwrites its text when it differs,
        // returning true in either case. It returns false when the entry already holds the text.
        // It is declared after its use, which C# allows for local functions, and it captures
        // translationsToUpdate.
        bool CheckOrAdd(Translation transl, string text, LanguageCode lang)
        {
            // Only the first entry for the language is examined if several exist.
            var entry = transl.Entries.FirstOrDefault(x => x.LanguageCode == lang);
            if (entry == null)
            {
                // Only this branch adds the translation to translationsToUpdate; a text change
                // below is not recorded there.
                transl.Entries.Add(new TranslationEntryDO(text, lang));
                translationsToUpdate.Add(transl);
                // True tells FoundOrCreate the type changed and stops the remaining language
                // checks.
                return true;
            }

            // String != compares ordinally and case-sensitively, so a difference only in letter
            // case also counts as a change.
            if (entry.Text != text)
            {
                // The entry is changed in place and the translation is not added to
                // translationsToUpdate.
                entry.Text = text;
                return true;
            }

            // False lets the switch go on to the next language.
            return false;
        }
    }
}
