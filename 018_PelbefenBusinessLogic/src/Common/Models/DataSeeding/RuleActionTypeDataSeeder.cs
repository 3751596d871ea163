/*
 * Seeds the catalogue of rule action types for the current context's DralaDexId. A single list is
 * built in memory through the local factory CreateRuleActionType. Every entry is then passed to
 * RuleActionTypeRepository.AddAsync one at a time, and one CommitAsync follows the loop. The
 * factory is the one place that turns a row's arguments into an entity: it stamps a fresh Guid and
 * the context's DralaDexId, and wraps the four display names in a system translation keyed by the
 * action code. The steps run in a fixed order of build, add, then commit, and the rows cover the
 * HelpDesk, CMDB, MobileDeviceManagement, DocumentManagement and Structures modules.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Implements IDataSeeder, so its only entry point is SeedDataAsync, which takes the DAOContext
/// that supplies the repository, the commit and the DralaDexId. The class holds no fields and keeps
/// everything in locals of that one call, so each call works only on the context it is given. Each
/// entry's ActionName is a literal string kept apart from the enum member cast for its code, and
/// the two need not match. For example, ActionName "SetIssueStatus" is paired with
/// RuleActionTypeEnum.SetTicketStatus, so renaming one leaves the other unchanged.
/// </summary>
public class RuleActionTypeDataSeeder : IDataSeeder
{
    /// <summary>
    /// Runs in three dependent stages. First the whole list is built, which calls the local factory
    /// once per row and reads context.DralaDexId each time. Then each entity is awaited through
    /// AddAsync in list order. Finally the context is committed once. Because the factory is a
    /// local function, the list initializer can call it even though it is declared further down,
    /// and it still sees the context parameter. The method returns no count or status, so a caller
    /// learns of failure only through an exception escaping one of the awaited calls.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
		#region RuleActionType Seeding

		// Each row passes, in order: the ActionName string, the enum member cast to int as the
		// action code, the owning MHModule, display names in English, Polish, German and Spanish,
		// the OrderIndex, and for some rows true for hidden. List position is not the ordering:
		// SetIssueCategory appears after ResumeIssue yet has 400 against 2200, so the insert
		// sequence does not follow OrderIndex. Several rows share display text, such as "Send an
		// email" for SendEmail, SendAssetEmail, SendDocumentEmail, SendPersonEmail and
		// SendCIRelationEmail. They stay distinct because their action codes, and so their
		// translation keys, differ. Most rows passing true repeat the ActionName as the text in
		// all four languages.
		List<RuleActionType> ruleActionTypes =
		[
			CreateRuleActionType("SendEmail", (int)RuleActionTypeEnum.SendEmail, MHModule.HelpDesk, "Send an email", "Wyślij wiadomość Email",  "Senden einer E-Mail", "Enviar un correo electrónico", 100),
			CreateRuleActionType("SendSMS", (int)RuleActionTypeEnum.SendSMS, MHModule.HelpDesk, "Send an SMS message", "Wyślij wiadomość SMS",  "Senden einer SMS-Nachricht", "Enviar un mensaje SMS", 200),
			CreateRuleActionType("SendPortalMessage", (int)RuleActionTypeEnum.SendPortalMessage, MHModule.HelpDesk, "Send a Portal message", "Wyślij wiadomość w Portalu",  "Senden einer Portalnachricht", "Enviar un mensaje del portal", 300),
			CreateRuleActionType("SetIssueStatus", (int)RuleActionTypeEnum.SetTicketStatus, MHModule.HelpDesk, "Set ticket status", "Ustaw status zgłoszenia",  "Festlegen des Problemstatus", "Establecer el estado del ticket", 500),
			CreateRuleActionType("SetIssuePriority", (int)RuleActionTypeEnum.SetTicketPriority, MHModule.HelpDesk, "Set ticket priority", "Ustaw priorytet zgłoszenia",  "Festlegen der Problempriorität", "Establecer la prioridad del ticket", 600),
			CreateRuleActionType("SetIssueUrgency", (int)RuleActionTypeEnum.SetTicketUrgency, MHModule.HelpDesk, "Set ticket urgency", "Ustaw pilność zgłoszenia",  "Problemdringlichkeit festlegen", "Establecer la urgencia del ticket", 900),
			CreateRuleActionType("SetIssueImpact", (int)RuleActionTypeEnum.SetTicketImpact, MHModule.HelpDesk, "Set ticket impact", "Ustaw wpływ zgłoszenia",  "Festlegen der Auswirkungen auf das Problem", "Establecer el impacto del ticket", 1000),
			CreateRuleActionType("AssignPersonsToIssue", (int)RuleActionTypeEnum.AssignPersonsToTicket, MHModule.HelpDesk, "Assign persons", "Przypisz opiekuna",  "Personen zuordnen", "Asignar personas", 1400),
			CreateRuleActionType("AssignOrganizationsToIssue", (int)RuleActionTypeEnum.AssignOrganizationsToTicket, MHModule.HelpDesk, "Assign organizations to a ticket", "Przypisz firmy serwisowe do zgłoszenia",  "Zuweisen von Organisationen zu", "Asignar organizaciones al ticket", 1700),
			CreateRuleActionType("AssignAssigneeGroupToIssue", (int)RuleActionTypeEnum.AssignAssigneeGroupToTicket, MHModule.HelpDesk, "Assign assignee group", "Przypisz grupę opiekunów",  "Zugewiesene Gruppe zuweisen", "Asignar grupo de responsables", 1500),
			CreateRuleActionType("AddCommentToIssue", (int)RuleActionTypeEnum.AddCommentToTicket, MHModule.HelpDesk, "Add comment to a ticket", "Dodaj komentarz do zgłoszenia",  "Hinzufügen eines Kommentars zum Problem", "Agregar comentario al ticket", 1800),
			CreateRuleActionType("AddIssue", (int)RuleActionTypeEnum.AddTicket, MHModule.HelpDesk, "Add ticket", "Dodaj zgłoszenie",  "Ticket hinzufügen", "Agregar ticket", 1900),
			CreateRuleActionType("CloseIssue", (int)RuleActionTypeEnum.CloseTicket, MHModule.HelpDesk, "Close a ticket", "Zamknij zgłoszenie",  "Close-Problem", "Cerrar el ticket", 2000),
			CreateRuleActionType("ResumeIssue", (int)RuleActionTypeEnum.ResumeTicket, MHModule.HelpDesk, "Resume a ticket", "Wznów zgłoszenie",  "Resume-Problem", "Reanudar el ticket", 2200),
			CreateRuleActionType("SetIssueCategory", (int)RuleActionTypeEnum.SetTicketCategory, MHModule.HelpDesk, "Set ticket category", "Ustaw kategorię zgłoszenia",  "Festlegen der Problemkategorie", "Establecer la categoría del ticket", 400),
			CreateRuleActionType("SetAssetState", (int)RuleActionTypeEnum.SetAssetState, MHModule.CMDB, "Set asset state", "Ustaw stan zasobu",  "Festlegen des Anlagenstatus", "Establecer el estado del activo", 5600),
			CreateRuleActionType("ConfirmIssue", (int)RuleActionTypeEnum.ConfirmTicket, MHModule.HelpDesk, "Confirm a ticket", "Zatwierdź zgłoszenie",  "Bestätigen des Problems", "Confirmar el ticket", 2300),
			CreateRuleActionType("AddRedmineIssue", (int)RuleActionTypeEnum.AddRedmineTicket, MHModule.HelpDesk, "[Redmine] New ticket", "[Redmine] Nowe zagadnienie",  "[Redmine] Neue Ausgabe", "[Redmine] Nuevo ticket", 2400),
			CreateRuleActionType("MDRemotelyWipe", (int)RuleActionTypeEnum.MDRemotelyWipe, MHModule.MobileDeviceManagement, "Remotely wipe", "Zdalne czyszczenie",  "Aus der Ferne wischen", "Borrado remoto", 6500),
			CreateRuleActionType("MDTakeScreenshot", (int)RuleActionTypeEnum.MDTakeScreenshot, MHModule.MobileDeviceManagement, "Take screenshot", "Zrzut ekranu",  "Screenshot machen", "Tomar captura de pantalla", 6600),
			CreateRuleActionType("MDGetAgentLogs", (int)RuleActionTypeEnum.MDGetAgentLogs, MHModule.MobileDeviceManagement, "Get agent logs", "Pobierz logi",  "Abrufen von Agentenprotokollen", "Obtener registros del agente", 6700),
			CreateRuleActionType("MDSendNotification", (int)RuleActionTypeEnum.MDSendNotification, MHModule.MobileDeviceManagement, "Send notification", "Wyślij powiadomienie",  "Benachrichtigung senden", "Enviar notificación", 6800),
			CreateRuleActionType("MDScanFiles", (int)RuleActionTypeEnum.MDScanFiles, MHModule.MobileDeviceManagement, "Scan files", "Skanuj pliki",  "Scannen von Dateien", "Escanear archivos", 6900),
			CreateRuleActionType("MDMakeBackup", (int)RuleActionTypeEnum.MDMakeBackup, MHModule.MobileDeviceManagement, "Make backup", "Wykonaj backup SMS, kontakty, rejestr połączeń",  "Backup machen", "Realizar copia de seguridad", 7000),
			CreateRuleActionType("MDRestoreBackup", (int)RuleActionTypeEnum.MDRestoreBackup, MHModule.MobileDeviceManagement, "Restore backup", "Odtwórz backup",  "Wiederherstellen von Backups", "Restaurar copia de seguridad", 7100),
			CreateRuleActionType("AddRedmineTimeEntry", (int)RuleActionTypeEnum.AddRedmineTimeEntry, MHModule.HelpDesk, "[Redmine] Register work time", "[Redmine] Rejestracja czasu",  "[Redmine] Arbeitszeit registrieren", "[Redmine] Registrar tiempo de trabajo", 2500),
			CreateRuleActionType("MDAssignPolicy", (int)RuleActionTypeEnum.MDAssignPolicy, MHModule.MobileDeviceManagement, "Assign policy", "Przypisz politykę",  "Zuweisen von Richtlinien", "Asignar política", 7200),
			CreateRuleActionType("MDAssignProfile", (int)RuleActionTypeEnum.MDAssignProfile, MHModule.MobileDeviceManagement, "Assign profile", "Przypisz profil",  "Profil zuweisen", "Asignar perfil", 7300),
			CreateRuleActionType("CreateCIRelation", (int)RuleActionTypeEnum.CreateCIRelation, MHModule.HelpDesk, "Create CI relation from a ticket", "Utwórz relacje CI na podstawie zgłoszenia",  "Erstellen einer CI-Beziehung aus dem Problem", "Crear relación CI desde el ticket", 2900),
			CreateRuleActionType("AssignAssetsToIssue", (int)RuleActionTypeEnum.AssignAssetsToTicket, MHModule.HelpDesk, "Assign assets to a ticket", "Przypisz zasoby do zgłoszenia",  "Zuweisen von Assets zu, die ausgehert werden sollen", "Asignar activos al ticket", 3200),
			CreateRuleActionType("AssignCIsToIssue", (int)RuleActionTypeEnum.AssignCIsToTicket, MHModule.HelpDesk, "Assign configuration items to a ticket", "Przypisz elementy konfiguracji do zgłoszenia",  "Zuweisen von Konfigurationselementen zu", "Asignar elementos de configuración al ticket", 3300),
			CreateRuleActionType("IssueHttpRequest", (int)RuleActionTypeEnum.TicketHttpRequest, MHModule.HelpDesk, "Http request", "Żądanie HTTP",  "Http-Anforderung", "Solicitud HTTP", 3500),
			CreateRuleActionType("AssignTasksToIssue", (int)RuleActionTypeEnum.AssignTasksToTicket, MHModule.HelpDesk, "Assign tasks to a ticket", "Przypisz zadania do zgłoszenia",  "Zuweisen von Aufgaben, die ausstellen sollen", "Asignar tareas al ticket", 3400),
			CreateRuleActionType("SendAssetEmail", (int)RuleActionTypeEnum.SendAssetEmail, MHModule.CMDB, "Send an email", "Wyślij wiadomość Email",  "Senden einer E-Mail", "Enviar un correo electrónico", 5700),
			CreateRuleActionType("SendDocumentEmail", (int)RuleActionTypeEnum.SendDocumentEmail, MHModule.DocumentManagement, "Send an email", "Wyślij wiadomość Email",  "Senden einer E-Mail", "Enviar un correo electrónico", 7500),
			CreateRuleActionType("GenerateIssueProtocol", (int)RuleActionTypeEnum.GenerateTicketProtocol, MHModule.HelpDesk, "Generate a ticket protocol", "Wygeneruj protokół zgłoszenia",  "Generieren des Problemprotokolls", "Generar el protocolo del ticket", 3600),
			CreateRuleActionType("AssignObserversToIssue", (int)RuleActionTypeEnum.AssignObserversToTicket, MHModule.HelpDesk, "Assign observers", "Przypisz obserwującego",  "Zuweisen von Beobachtern", "Asignar observadores", 3700),
			CreateRuleActionType("CopyReporterAttributesToIssue", (int)RuleActionTypeEnum.CopyReporterAttributesToTicket, MHModule.HelpDesk, "Copy reporter attributes to a ticket", "Kopiuj atrybuty zgłaszającego do zgłoszenia",  "Kopieren von Reporterattributen, die ausgeschrieben werden sollen", "Copiar atributos del reportante al ticket", 3800),
			CreateRuleActionType("SetIssueMailboxConfiguration", (int)RuleActionTypeEnum.SetTicketMailboxConfiguration, MHModule.HelpDesk, "Set ticket mailbox configuration", "Ustaw konfigurację poczty",  "Festlegen der Postfachkonfiguration für Problemfächer", "Configurar el buzón del ticket", 3900),
			CreateRuleActionType("AddUserToDomainGroup", (int)RuleActionTypeEnum.AddUserToDomainGroup, MHModule.HelpDesk, "Add user to domain group", "Dodaj użytkownika do grupy domenowej",  "Hinzufügen eines Benutzers zur Domänengruppe", "Agregar usuario al grupo de dominio", 4000),
			CreateRuleActionType("AddUserToDomain", (int)RuleActionTypeEnum.AddUserToDomain, MHModule.HelpDesk, "Add user to domain", "Dodaj użytkownika do domeny",  "Hinzufügen von Benutzern zur Domäne", "Agregar usuario al dominio", 4500),
			CreateRuleActionType("AssignObserverGroupToIssue", (int)RuleActionTypeEnum.AssignObserverGroupToTicket, MHModule.HelpDesk, "Assign observer group to a ticket", "Przypisz grupę obserwatorów",  "Zuweisen einer Beobachtergruppe zum Ausstellen", "Asignar grupo de observadores al ticket", 4300),
			CreateRuleActionType("RemoveObserverGroupFromIssue", (int)RuleActionTypeEnum.RemoveObserverGroupFromTicket, MHModule.HelpDesk, "Remove observer group from a ticket", "Usuń przypisaną grupę obserwatorów",  "Entfernen der Beobachtergruppe aus dem Problem", "Eliminar grupo de observadores del ticket", 4400),
			CreateRuleActionType("SetIssueType", (int)RuleActionTypeEnum.SetTicketType, MHModule.HelpDesk, "Set ticket type", "Ustaw typ zgłoszenia",  "Festlegen des Problemtyps", "Establecer el tipo de ticket", 1100),
			CreateRuleActionType("UpdateIssueDescription", (int)RuleActionTypeEnum.UpdateTicketDescription, MHModule.HelpDesk, "Update ticket description", "Ustaw opis zgłoszenia",  "Update-issu-Beschreibung", "Actualizar la descripción del ticket", 1300),
			CreateRuleActionType("AddIssueApproval", (int)RuleActionTypeEnum.AddTicketApproval, MHModule.HelpDesk, "Add ticket approval", "Dodaj akceptację",  "Hinzufügen der Problemgenehmigung", "Agregar aprobación del ticket", 4600),
			CreateRuleActionType("RemoveCIRelation", (int)RuleActionTypeEnum.RemoveCIRelation, MHModule.HelpDesk, "Remove CI relations from a ticket", "Usuń relacje CI na podstawie zgłoszenia",  "Entfernen Sie die CI-Beziehungen aus dem Problem", "Eliminar relaciones CI del ticket", 3100),
			CreateRuleActionType("UpdateCIRelation", (int)RuleActionTypeEnum.UpdateCIRelation, MHModule.HelpDesk, "Update CI relations from a ticket", "Aktualizuj relacje CI na podstawie zgłoszenia",  "Aktualisieren Sie die CI-Beziehungen vom Problem", "Actualizar relaciones CI del ticket", 3000),
			CreateRuleActionType("RemoveUserFromDomainGroup", (int)RuleActionTypeEnum.RemoveUserFromDomainGroup, MHModule.HelpDesk, "Remove user from domain group", "Usuń użytkownika z grupy domenowej",  "Benutzer aus Domänengruppe entfernen", "Eliminar usuario del grupo de dominio", 4100),
			CreateRuleActionType("ImportPersonAbsences", (int)RuleActionTypeEnum.ImportPersonAbsences, MHModule.Structures, "Import absences", "Importuj nieobecności",  "Abwesenheiten importieren", "Importar ausencias", 6100),
			CreateRuleActionType("SetAssetOrganizationalStructure", (int)RuleActionTypeEnum.SetAssetOrganizationalStructure, MHModule.CMDB, "Set asset organizational structure", "Ustaw strukturę organizacyjną zasobu",  "Festlegen der Organisationsstruktur für Anlagen", "Establecer la estructura organizativa del activo", 5800),
			CreateRuleActionType("RemoveAssetOrganizationalStructure", (int)RuleActionTypeEnum.RemoveAssetOrganizationalStructure, MHModule.CMDB, "Remove asset organizational structure", "Usuń strukturę organizacyjną zasobu",  "Entfernen der Asset-Organisationsstruktur", "Eliminar la estructura organizativa del activo", 5900),
			CreateRuleActionType("SendPersonEmail", (int)RuleActionTypeEnum.SendPersonEmail, MHModule.Structures, "Send an email", "Wyślij wiadomość Email",  "Senden einer E-Mail", "Enviar un correo electrónico", 6200),
			CreateRuleActionType("SetIssueCommunicationChannel", (int)RuleActionTypeEnum.SetTicketCommunicationChannel, MHModule.HelpDesk, "Set ticket communication channel", "Ustaw źródło zgłoszenia",  "Kommunikationskanal für Probleme festlegen", "Establecer el canal de comunicación del ticket", 4700),
			CreateRuleActionType("AssignAssigneeGroupAndPersonToIssue", (int)RuleActionTypeEnum.AssignAssigneeGroupAndPersonToTicket, MHModule.HelpDesk, "Assign assignee group/person", "Przypisz grupę opiekunów/opiekuna",  "Zugewiesene Gruppe/Person zuordnen", "Asignar grupo/persona responsable", 1600),
			CreateRuleActionType("SyvafenCreateNewTicket", (int)RuleActionTypeEnum.SyvafenCreateNewTicket, MHModule.HelpDesk, "SyvafenCreateNewTicket", "SyvafenCreateNewTicket", "SyvafenCreateNewTicket", "SyvafenCreateNewTicket", 8000, true),			
			CreateRuleActionType("SyvafenUpdateTicket", (int)RuleActionTypeEnum.SyvafenUpdateTicket, MHModule.HelpDesk, "SyvafenUpdateTicket", "SyvafenUpdateTicket", "SyvafenUpdateTicket", "SyvafenUpdateTicket", 8100, true),
			CreateRuleActionType("SyvafenAddCommentToTicket", (int)RuleActionTypeEnum.SyvafenAddCommentToTicket, MHModule.HelpDesk, "SyvafenAddCommentToTicket", "SyvafenAddCommentToTicket", "SyvafenAddCommentToTicket", "SyvafenAddCommentToTicket", 8200, true),			
			CreateRuleActionType("CloseAllIssueSubIssues", (int)RuleActionTypeEnum.CloseAllTicketSubIssues, MHModule.HelpDesk, "Close all sub tickets", "Zamknij wszystkie zgłoszenia podrzędne",  "Alle Unterprobleme schließen", "Cerrar todos los tickets subordinados", 2100),
			CreateRuleActionType("ITMUpdatePersonToWorkstationAssignment", (int)RuleActionTypeEnum.ITMUpdatePersonToWorkstationAssignment, MHModule.CMDB, "ITMUpdatePersonToWorkstationAssignment", "ITMUpdatePersonToWorkstationAssignment", "ITMUpdatePersonToWorkstationAssignment", "ITMUpdatePersonToWorkstationAssignment", 8300, true),
			CreateRuleActionType("ITMRemovePersonToWorkstationAssignment", (int)RuleActionTypeEnum.ITMRemovePersonToWorkstationAssignment, MHModule.CMDB, "ITMRemovePersonToWorkstationAssignment", "ITMRemovePersonToWorkstationAssignment", "ITMRemovePersonToWorkstationAssignment", "ITMRemovePersonToWorkstationAssignment", 8400, true),
			CreateRuleActionType("ITMAddOrUpdateWorkstation", (int)RuleActionTypeEnum.ITMAddOrUpdateWorkstation, MHModule.CMDB, "ITMAddOrUpdateWorkstation", "ITMAddOrUpdateWorkstation", "ITMAddOrUpdateWorkstation", "ITMAddOrUpdateWorkstation", 8500, true),
			CreateRuleActionType("ITMAddOrUpdatePerson", (int)RuleActionTypeEnum.ITMAddOrUpdatePerson, MHModule.Structures, "ITMAddOrUpdatePerson", "ITMAddOrUpdatePerson", "ITMAddOrUpdatePerson", "ITMAddOrUpdatePerson", 8600, true),
			CreateRuleActionType("ITMAddOrUpdateOu", (int)RuleActionTypeEnum.ITMAddOrUpdateOu, MHModule.Structures, "ITMAddOrUpdateOu", "ITMAddOrUpdateOu", "ITMAddOrUpdateOu", "ITMAddOrUpdateOu", 8700, true),
			CreateRuleActionType("ITMAddOrUpdateLocUnit", (int)RuleActionTypeEnum.ITMAddOrUpdateLocUnit, MHModule.Structures, "ITMAddOrUpdateLocUnit", "ITMAddOrUpdateLocUnit", "ITMAddOrUpdateLocUnit", "ITMAddOrUpdateLocUnit", 8800, true),
			CreateRuleActionType("ITMRemoveUnit", (int)RuleActionTypeEnum.ITMRemoveUnit, MHModule.Structures, "ITMRemoveUnit", "ITMRemoveUnit", "ITMRemoveUnit", "ITMRemoveUnit", 9000, true),

			// New items added starting from action code 70
			CreateRuleActionType("AddTagsToIssue", (int)RuleActionTypeEnum.AddTagsToTicket, MHModule.HelpDesk, "Add tags to a ticket", "Dodaj tagi do zgłoszenia",  "Fügen Sie dem Problem Tags hinzu", "Agregar etiquetas al ticket", 700),
			CreateRuleActionType("InstallProducts", (int)RuleActionTypeEnum.InstallProducts, MHModule.HelpDesk, "Install products", "Zainstaluj produkty",  "Produkte installieren", "Instalar productos", 4800),
			CreateRuleActionType("DellWarrantyEndDateUpdate", (int)RuleActionTypeEnum.DellWarrantyEndDateUpdate, MHModule.CMDB, "[Dell] Update warranty end date", "[Dell] Zaktualizuj datę zakończenia gwarancji",  "[Dell] Enddatum der Garantie aktualisieren", "[Dell] Actualizar fecha de fin de garantía", 7800),
			CreateRuleActionType("GrantMailboxPermissionsForUser", (int)RuleActionTypeEnum.GrantMailboxPermissionsForUser, MHModule.HelpDesk, "Grant mailbox permissions for user", "Nadaj użytkownikowi uprawnienia do skrzynki pocztowej",  "Gewähren Sie dem Benutzer Postfachberechtigungen", "Conceder permisos de buzón al usuario", 4200),
			CreateRuleActionType("EZDUsersSynchronizationAction", (int)RuleActionTypeEnum.EZDUsersSynchronizationAction, MHModule.Structures, "EZDUsersSynchronizationAction", "EZDUsersSynchronizationAction", "EZDUsersSynchronizationAction", "EZDUsersSynchronizationAction", 9300, true),
			CreateRuleActionType("AddIssueAuthorToMailFilter", (int)RuleActionTypeEnum.AddTicketAuthorToMailFilter, MHModule.HelpDesk, "Add ticket author to mail filters", "Dodaj autora zgłoszenia do filtrów mailowych",  "Autor des Problems zu Mailfiltern hinzufügen", "Agregar autor del ticket a los filtros de correo", 800),
			CreateRuleActionType("ITMArchiveResource", (int)RuleActionTypeEnum.ITMArchiveResource, MHModule.CMDB, "ITMArchiveResource", "ITMArchiveResource", "ITMArchiveResource", "ITMArchiveResource", 9100, true),
			CreateRuleActionType("ITMLiquidateResource", (int)RuleActionTypeEnum.ITMLiquidateResource, MHModule.CMDB, "ITMLiquidateResource", "ITMLiquidateResource", "ITMLiquidateResource", "ITMLiquidateResource", 9200, true),
			CreateRuleActionType("ITMAddOrUpdateDomainPC", (int)RuleActionTypeEnum.ITMAddOrUpdateDomainPC, MHModule.Structures, "ITMAddOrUpdateDomainPC", "ITMAddOrUpdateDomainPC", "ITMAddOrUpdateDomainPC", "ITMAddOrUpdateDomainPC", 8900, true),
			CreateRuleActionType("MDInstallAppAction", (int)RuleActionTypeEnum.MDInstallAppAction, MHModule.MobileDeviceManagement, "Install app", "Zainstaluj aplikację", "App installieren", "Instalar aplicación", 7400),
			CreateRuleActionType("SendCIRelationEmail", (int)RuleActionTypeEnum.SendCIRelationEmail, MHModule.CMDB, "Send an email", "Wyślij wiadomość Email",  "Senden einer E-Mail", "Enviar un correo electrónico", 7900),
			CreateRuleActionType("SetDocumentColor", (int)RuleActionTypeEnum.SetDocumentColor, MHModule.DocumentManagement, "Set document color", "Ustaw kolor dokumentu", "Set document color", "Establecer el color del documento", 7600),
			CreateRuleActionType("AddPersonAccessPermissionListToIssue", (int)RuleActionTypeEnum.AddPersonAccessPermissionListToTicket, MHModule.HelpDesk, "Add person access/permission list to tickets", "Dodaj listę uprawnień/dostępów osoby do zgłoszenia",  "Personenzugriffs-/Berechtigungsliste zur Ausgabe hinzufügen", "Agregar lista de accesos/permisos de la persona al ticket", 4900),
			CreateRuleActionType("UpdateIssueSubject", (int)RuleActionTypeEnum.UpdateTicketSubject, MHModule.HelpDesk, "Update ticket subject", "Ustaw temat zgłoszenia",  "Problembetreff aktualisieren", "Actualizar el asunto del ticket", 1200),
			CreateRuleActionType("SynchronizeWithDomain", (int)RuleActionTypeEnum.SynchronizeWithDomain, MHModule.HelpDesk, "Synchronize with domain", "Synchronizuj z domeną",  "Mit Domäne synchronisieren", "Sincronizar con el dominio", 5100),
			CreateRuleActionType("SendDocumentSMS", (int)RuleActionTypeEnum.SendDocumentSMS, MHModule.DocumentManagement, "Send an SMS message", "Wyślij wiadomość SMS",  "Senden einer SMS-Nachricht", "Enviar un mensaje SMS", 7700),

			// Jira integration actions start from action code 100
			CreateRuleActionType("AddJiraIssue", (int)RuleActionTypeEnum.AddJiraTicket, MHModule.HelpDesk, "[Jira] Create a ticket", "[Jira] Dodaj zgłoszenie",  "[Jira] Problem erstellen", "[Jira] Crear un ticket", 2600),
			CreateRuleActionType("AddJiraComment", (int)RuleActionTypeEnum.AddJiraComment, MHModule.HelpDesk, "[Jira] Create ticket comment", "[Jira] Dodaj komentarz",  "[Jira] Problemkommentar erstellen", "[Jira] Crear comentario del ticket", 2700),
			CreateRuleActionType("TransitionJiraIssue", (int)RuleActionTypeEnum.TransitionJiraTicket, MHModule.HelpDesk, "[Jira] Transition ticket (change status)", "[Jira] Zmień status zgłoszenia (Jira transition)",  "[Jira] Übergangsproblem (Änderungsstatus)", "[Jira] Transición del ticket (cambiar estado)", 2800),
			CreateRuleActionType("AddAccessPermissionListToIssueBasedOnPermissionGroup", (int)RuleActionTypeEnum.AddAccessPermissionListToTicketBasedOnPermissionGroup, MHModule.HelpDesk, "Add access permission list to ticket based on permission group", "Dodaj listę uprawnień/dostępów do zgłoszenia na podstawie grupy uprawnień",  "Fügen Sie eine Zugriffsberechtigungsliste hinzu, die basierend auf der Berechtigungsgruppe ausgegeben werden soll", "Agregar lista de permisos al ticket según el grupo de permisos", 5000),

			// New tenant dedicated actions will be held from '110' and above
			CreateRuleActionType("SetAssetBitAttributeValue", (int)RuleActionTypeEnum.SetAssetBitAttributeValue, MHModule.CMDB, "Set Asset Bit Atribute Value", "Ustaw wartość atrybutu logicznego dla zasobu", "Legen Sie den Asset-Bit-Attributwert fest", "Establecer el valor del atributo lógico del activo", 6000),
			CreateRuleActionType("AddPersonIssue", (int)RuleActionTypeEnum.AddPersonTicket, MHModule.Structures, "Add a ticket", "Dodanie zgłoszenia", "Problem hinzufügen", "Agregar un ticket", 6300),
			CreateRuleActionType("ELRENOSendSecurityIncidentRegister", (int)RuleActionTypeEnum.ELRENOSendSecurityIncidentRegister, MHModule.HelpDesk, "[KR] Send security incident register", "[KR] Wyślij rejestr incydentów bezpieczeństwa", "[KR] Versenden des Registers für Sicherheitsvorfälle", "[KR] Enviar registro de incidentes de seguridad", 5200, true),
			CreateRuleActionType("ELRENOSendEnovaReport", (int)RuleActionTypeEnum.ELRENOSendEnovaReport, MHModule.HelpDesk, "[KR] Send report for Enova", "[KR] Wyślij raport dla Enova", "[KR] Bericht für Enova senden", "[KR] Enviar informe para Enova", 5300, true),
			CreateRuleActionType("TryAssignWorkflowToIssue", (int)RuleActionTypeEnum.TryAssignWorkflowToTicket, MHModule.HelpDesk, "Assign workflow to a ticket", "Przypisz obieg do zgłoszenia",  "Weisen Sie dem Problem einen Workflow zu", "Asignar flujo de trabajo al ticket", 5400),
			CreateRuleActionType("SetIssueDictionaryAttributeValue", (int)RuleActionTypeEnum.SetIssueDictionaryAttributeValue, MHModule.HelpDesk, "Set dictionary attribute value", "Ustaw wartość atrybutu słownikowego", "Wert des Wörterbuchattributs festlegen", "Establecer el valor del atributo de diccionario", 5500),

			CreateRuleActionType("MiveLinImportUsersFromExternalDb", (int)RuleActionTypeEnum.MiveLinImportUsersFromExternalDb, MHModule.Structures, "Import users from external data base", "Importuj użytkowników z zewnętrznej bazy danych", "Benutzer aus externer Datenbank importieren", "Importar usuarios desde una base de datos externa", 9400, true),
		];

		// Entities are added in list order, and each one is awaited before the next starts. This
		// method does no lookup for rows that already exist, so every run passes the whole list to
		// AddAsync again, with fresh Guids from the factory. If any AddAsync throws, the loop
		// stops at that entry. The remaining entries are never passed on, and the commit below is
		// not reached.
		foreach (var ruleActionType in ruleActionTypes)
		{
			// Each entity arrives already complete, with Id, DralaDexId, ActionName, ActionCode,
			// Module, OrderIndex, Hidden and Name set by the factory. This method changes nothing
			// on it after construction.
			await context.RuleActionTypeRepository.AddAsync(ruleActionType);
		}
		#endregion

		// Runs once, only after every entity in the list has been passed to AddAsync. Moving it
		// inside the loop would commit once per row instead. It is awaited before the method
		// returns, so a failure here reaches the caller of SeedDataAsync as an exception.
		await context.CommitAsync();

		// The explicit return separates the method body from the local factory below. The factory
		// is a local function so it can capture the context for DralaDexId.
		return;

		// Builds one action type owned by the current tenant (context.DralaDexId). actCode
		// becomes both ActionCode and part of the translation key, so it must match the enum value
		// cast by the caller. orderIndex is a decimal, which allows fractional positions if a slot
		// between two hundreds is ever needed. hidden defaults to false, so only entries that pass
		// true are marked hidden.
		RuleActionType CreateRuleActionType(string actName, int actCode, MHModule module, string nameEn, string namePl, string nameDe, string nameEs, decimal orderIndex, bool hidden = false)
		{
			// Sets every property in one object initializer. Id comes from Guid.NewGuid, so every
			// call, and every run of the seeder, produces a different Id even for the same action
			// code. DralaDexId is read from the captured context when the list is built. The
			// translation key joins the fixed prefix with the integer code, so a code of 5 gives
			// "RuleActionType_Name_5", and distinct enum values keep the keys distinct. The four
			// names are passed on in the order English, Polish, German, Spanish, matching the
			// factory's parameters. Swapping them in a row would therefore hand text over under
			// the wrong parameter.
			return new RuleActionType()
			{
				Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				ActionName = actName,
				ActionCode = actCode,
				Module = module,
				OrderIndex = orderIndex,
				Hidden = hidden,
				Name = Translation.CreateSystem(
					"RuleActionType_Name_" + actCode,
					nameEn,
					namePl,
					nameDe,
					nameEs
				)
			};
		}
    }
}
