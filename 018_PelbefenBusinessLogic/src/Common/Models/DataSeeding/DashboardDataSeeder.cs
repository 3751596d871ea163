/*
 * Builds a full set of default reporting and dashboard data in a fixed order and saves it in up to
 * four commit batches. It first makes sure a mobile agent type exists and reads issue types, the
 * in-progress status and a user identity. It then creates issue counter reports, each with a grid
 * view, plus a 14-day line report. Next come widget definitions that point at reports, issue types
 * or a knowledge base through Guids embedded in JSON Parameters, followed by dashboards that place
 * widgets by X, Y, Width and Height, mobile device reports and widgets, and the system
 * translations behind the #{Key} placeholders. Reports, widgets, dashboards and views get their Id
 * from Guid.NewGuid() when built, so references between them are in place before anything is
 * saved.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the default report definitions, widgets, dashboards and system translations for one manage
/// horizon. Every entity it builds takes its DralaDexId from the context passed in.
/// </summary>
public class DashboardDataSeeder : IDataSeeder
{
    /// <summary>
    /// Runs the whole seed against one context, with commits after the new agent type (only when it
    /// is missing), after the issue reports and views, after the help-desk widgets, and at the very
    /// end. The early lookups are preconditions: at least one user identity, the Incident, Task,
    /// Reservation and Request issue types, the InProgress status id and the named knowledge base
    /// must all exist. If one is missing, a NullReferenceException or InvalidOperationException
    /// stops the seed partway, and any batches committed before that point stay saved.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // The lookup returns a nullable id. When no agent type has
        // SystemTypeCode.AgentTypeAndroid, one is created and committed at once, and its Id is
        // read only after AddAsync and CommitAsync have run. The five mobile report factories
        // later call .Value on mobileAgentTypeId, so it must hold a value by the time they run.
        var mobileAgentTypeId = await context.AgentTypeRepository.GetAgentTypeIdBySystemCode(SystemTypeCode.AgentTypeAndroid);
        if (mobileAgentTypeId == null)
        {
            var mobileAgentType = new AgentType
            {
                Name = "Android",
                SystemCode = SystemTypeCode.AgentTypeAndroid
            };
            await context.AgentTypeRepository.AddAsync(mobileAgentType);
            await context.CommitAsync();
            mobileAgentTypeId = mobileAgentType.Id;
        }

        var statusNewId = (await context.IssueStatusRepository.GetIssueStatusIdByCode(SystemIssueStatusCode.New));
        var statusClosedId = (await context.IssueStatusRepository.GetIssueStatusIdByCode(SystemIssueStatusCode.Closed));
        // statusInProgressId is nullable. .Value is taken on it when the two issue-list widgets
        // are built, so the InProgress status has to exist by then, or Nullable<T>.Value throws
        // InvalidOperationException.
        var statusInProgressId = await context.IssueStatusRepository.GetIssueStatusIdByCode(SystemIssueStatusCode.InProgress);
        var statusInProgress = (await context.IssueStatusRepository.GetAllWithName("W realizacji")).Data.FirstOrDefault();
        var statusNew = (await context.IssueStatusRepository.GetAllWithName("Nowe")).Data.FirstOrDefault();
        var statusClosed = (await context.IssueStatusRepository.GetAllWithName("Zamknięte")).Data.FirstOrDefault();

        // Takes the first user identity the repository returns. The null-forgiving operator only
        // silences the compiler's nullable warning, so an empty result throws
        // NullReferenceException here, before any report has been created.
        var userIdentityId = (await context.UserIdentityRepository.GetAllAsync()).Data.FirstOrDefault()!.Id;
        // The issue types are loaded once and filtered in memory by SystemTypeCode. Each
        // FirstOrDefault yields null when that type is absent, and incident, task, reservation and
        // request are dereferenced through .Id when their button widgets are built further down.
        var issueTypeResult = await context.IssueTypeRepository.GetAllAsync();
        var request = issueTypeResult.Data.Where(x => x.SystemTypeCode == IssueTypeCode.Request).FirstOrDefault();
        var incident = issueTypeResult.Data.Where(x => x.SystemTypeCode == IssueTypeCode.Incident).FirstOrDefault();
        var reservation = issueTypeResult.Data.Where(x => x.SystemTypeCode == IssueTypeCode.Reservation).FirstOrDefault();
        var task = issueTypeResult.Data.Where(x => x.SystemTypeCode == IssueTypeCode.Task).FirstOrDefault();
        var problem = issueTypeResult.Data.Where(x => x.SystemTypeCode == IssueTypeCode.Problem).FirstOrDefault();


        // Each report factory takes the names in Polish, English, German and Spanish order, but
        // passes them on to Translation.CreateSystem in English, Polish, German and Spanish order.
        // The call sites and the factory bodies therefore use different argument orders, which
        // matters when a language is added or a call is rearranged. At this point the seven
        // counter reports exist only in memory.
        ReportDefinition issueAssigneeNotSpecifiedChartReport = CreateUnassignedIssuesCounterReport("Licznik nieprzypisanych zgłoszeń", "Counter of unassigned tickets", "Zähler für nicht zugewiesene Tickets", "Contador de tickets no asignados", ref context);
        ReportDefinition issueAllOpenChartReport = CreateOpenIssuesCounterReport("Licznik otwartych zgłoszeń", "Counter of open tickets", "Schalter für offene Tickets", "Contador de tickets abiertos", ref context);
        ReportDefinition issueMyOpenChartReportId = CreateMyOpenIssuesCounterReport("Licznik moich otwartych zgłoszeń", "Counter of my open tickets", "Zähler meiner offenen Tickets", "Contador de mis tickets abiertos", ref context);
        ReportDefinition issueMyChartReportId = CreateMyIssuesCounterReport("Licznik moich zgłoszeń", "Counter of my tickets", "Schalter meiner Tickets", "Contador de mis tickets", ref context);
        ReportDefinition issueAllChartReport = CreateAllIssuesCounterReport("Licznik wszystkich zgłoszeń", "Counter of all tickets", "Zähler aller Tickets", "Contador de informes totales", ref context);
        ReportDefinition issueDeleyedInRealizationChartReport = CreateOverdueInResolutionCounterReport("Licznik zgłoszeń przeterminowanych w realizacji", "Counter of overdue tickets in resolve", "Zähler überfälliger Tickets in Entschlossenheit", "Contador de notificaciones vencidas", ref context);
        ReportDefinition issueDeleyedInReactionChartReport = CreateOverdueInResponseCounterReport("Licznik zgłoszeń przeterminowanych w reakcji", "Counter of overdue tickets in response", "Zähler für überfällige Tickets als Antwort", "Contador de notificaciones vencidas en respuesta", ref context);

        // AddAsync only queues the reports. Their Ids were already set by Guid.NewGuid() inside
        // the factories, which is why the grid views below can read report.Id before any commit.
        await context.ReportDefinitionRepository.AddAsync(issueAssigneeNotSpecifiedChartReport);
        await context.ReportDefinitionRepository.AddAsync(issueAllOpenChartReport);
        await context.ReportDefinitionRepository.AddAsync(issueMyOpenChartReportId);
        await context.ReportDefinitionRepository.AddAsync(issueMyChartReportId);
        await context.ReportDefinitionRepository.AddAsync(issueAllChartReport);
        await context.ReportDefinitionRepository.AddAsync(issueDeleyedInRealizationChartReport);
        await context.ReportDefinitionRepository.AddAsync(issueDeleyedInReactionChartReport);

        // Each counter report gets its own default grid view, whose ViewCode and configuration key
        // come from the report Id with dashes turned into underscores. For example, report Id
        // 01234567-89ab-cdef-0123-456789abcdef gives
        // ReportGridIssues01234567_89ab_cdef_0123_456789abcdef. The 14-day line report built below
        // gets no grid view.
        await context.UIViewDefinition.AddAsync(CreateReportGridViewDefinition(issueAssigneeNotSpecifiedChartReport.Id, userIdentityId, ref context));
        await context.UIViewDefinition.AddAsync(CreateReportGridViewDefinition(issueAllOpenChartReport.Id, userIdentityId, ref context));
        await context.UIViewDefinition.AddAsync(CreateReportGridViewDefinition(issueMyOpenChartReportId.Id, userIdentityId, ref context));
        await context.UIViewDefinition.AddAsync(CreateReportGridViewDefinition(issueMyChartReportId.Id, userIdentityId, ref context));
        await context.UIViewDefinition.AddAsync(CreateReportGridViewDefinition(issueAllChartReport.Id, userIdentityId, ref context));
        await context.UIViewDefinition.AddAsync(CreateReportGridViewDefinition(issueDeleyedInRealizationChartReport.Id, userIdentityId, ref context));
        await context.UIViewDefinition.AddAsync(CreateReportGridViewDefinition(issueDeleyedInReactionChartReport.Id, userIdentityId, ref context));


        // Only this factory takes a description argument, here the literal "...". It is also the
        // only report in this seed built with ChartType.Line and ReportType 1.
        ReportDefinition issueInTime14ChartReport = CreateIssuesInTime14Report("Nowe/zamknięte zgłoszenia w czasie za ostatnie 14 dni", "New/closed tickets over time for last 14 days", "Neue/geschlossene Tickets im Laufe der Zeit für die letzten 14 Tage", "Tickets nuevos/cerrados a lo largo del tiempo durante los últimos 14 días", "...", ref context);

        await context.ReportDefinitionRepository.AddAsync(issueInTime14ChartReport);
        // The first unconditional commit stores the eight issue reports and the seven grid views
        // queued so far, before any widget is built.
        await context.CommitAsync();

        //Widgets

        WidgetDefinition widgetcCounterIssueAssigneeNotSpecified = CreateReportWidget(issueAssigneeNotSpecifiedChartReport.Name.TextEn, issueAssigneeNotSpecifiedChartReport.Name.TextPl, issueAssigneeNotSpecifiedChartReport.Name.TextDe, issueAssigneeNotSpecifiedChartReport.Name.TextEs, issueAssigneeNotSpecifiedChartReport.Id, ref context);
        // Each report widget copies its four titles from the report's own Name translation, so the
        // widget shows the same text as the report. The report Id goes into both the widget's
        // Parameters and its title translation key.
        WidgetDefinition widgetcCounterIssueAllOpened = CreateReportWidget(issueAllOpenChartReport.Name.TextEn, issueAllOpenChartReport.Name.TextPl, issueAllOpenChartReport.Name.TextDe, issueAllOpenChartReport.Name.TextEs, issueAllOpenChartReport.Id, ref context);
        WidgetDefinition widgetcCounterIssueMyOpen = CreateReportWidget(issueMyOpenChartReportId.Name.TextEn, issueMyOpenChartReportId.Name.TextPl, issueMyOpenChartReportId.Name.TextDe, issueMyOpenChartReportId.Name.TextEs, issueMyOpenChartReportId.Id, ref context);
        WidgetDefinition widgetCounterIssueMy = CreateReportWidget(issueMyChartReportId.Name.TextEn, issueMyChartReportId.Name.TextPl, issueMyChartReportId.Name.TextDe, issueMyChartReportId.Name.TextEs, issueMyChartReportId.Id, ref context);
        WidgetDefinition widgetCounterIssueAll = CreateReportWidget(issueAllChartReport.Name.TextEn, issueAllChartReport.Name.TextPl, issueAllChartReport.Name.TextDe, issueAllChartReport.Name.TextEs, issueAllChartReport.Id, ref context);
        WidgetDefinition widgetcCounterIssueDeleyedRealiza = CreateReportWidget(issueDeleyedInRealizationChartReport.Name.TextEn, issueDeleyedInRealizationChartReport.Name.TextPl, issueDeleyedInRealizationChartReport.Name.TextDe, issueDeleyedInRealizationChartReport.Name.TextEs, issueDeleyedInRealizationChartReport.Id, ref context);
        WidgetDefinition widgetCounterIssueDeleyedReaction = CreateReportWidget(issueDeleyedInReactionChartReport.Name.TextEn, issueDeleyedInReactionChartReport.Name.TextPl, issueDeleyedInReactionChartReport.Name.TextDe, issueDeleyedInReactionChartReport.Name.TextEs, issueDeleyedInReactionChartReport.Id, ref context);

        // The widget definitions are only queued here. They are saved by the commit that follows
        // the knowledge-base and servicedesk widgets, and dashboards refer to them later only
        // through DefinitionId.
        await context.WidgetDefinitionRepository.AddAsync(widgetcCounterIssueAssigneeNotSpecified);
        await context.WidgetDefinitionRepository.AddAsync(widgetcCounterIssueAllOpened);
        await context.WidgetDefinitionRepository.AddAsync(widgetcCounterIssueMyOpen);
        await context.WidgetDefinitionRepository.AddAsync(widgetCounterIssueMy);
        await context.WidgetDefinitionRepository.AddAsync(widgetCounterIssueAll);
        await context.WidgetDefinitionRepository.AddAsync(widgetcCounterIssueDeleyedRealiza);
        await context.WidgetDefinitionRepository.AddAsync(widgetCounterIssueDeleyedReaction);

        // The line report gets the same kind of ReportWidget as the counters. It is placed on the
        // agent dashboard at row 4.
        var widgIssueInTime14 = CreateReportWidget(issueInTime14ChartReport.Name.TextEn, issueInTime14ChartReport.Name.TextPl, issueInTime14ChartReport.Name.TextDe, issueInTime14ChartReport.Name.TextEs, issueInTime14ChartReport.Id, ref context);

        await context.WidgetDefinitionRepository.AddAsync(widgIssueInTime14);

        //Widget for Agent

        var agentW = CreateNewIncidentWidget(incident.Id, ref context);

        // agentW holds the incident button built just above. It is the one issue-button widget
        // that a dashboard in this seed places, in the agent dashboard's top-left cell.
        await context.WidgetDefinitionRepository.AddAsync(agentW);

        // All four issue-button widgets share the CreateIssueButtonWidget type. They differ only
        // in title and in the issue type Guid written into their Parameters, so changing which
        // issue type a button opens means changing which Id is passed here.
        var agentT = CreateNewTaskWidget(task.Id, ref context);
        await context.WidgetDefinitionRepository.AddAsync(agentT);

        var agentR = CreateNewReservationWidget(reservation.Id, ref context);
        await context.WidgetDefinitionRepository.AddAsync(agentR);

        var agentReq = CreateNewRequestWidget(request.Id, ref context);
        await context.WidgetDefinitionRepository.AddAsync(agentReq);

        // The search widget has empty Parameters ("{}"). It is placed beside the incident button
        // on the agent dashboard.
        var searchW = CreateSearchWidget(ref context);

        await context.WidgetDefinitionRepository.AddAsync(searchW);

        // The reservations calendar widget is stored as a definition with empty Parameters, like
        // the search widget.
        var resW = CreateReservationsCalendarWidget(ref context);

        await context.WidgetDefinitionRepository.AddAsync(resW);

        // This list widget stores a filter on HorizonFilter.MyIssue equal to AssigneePerson,
        // together with ClosedDate being null, sorted by IssueCreatedDate ascending. It is placed
        // on the agent dashboard next to the line chart.
        var lw = CreateMyIssuesListWidget("Tickets in progress in progress", "Moje zgłoszenia w realizacji", "Probleme in Bearbeitung in Bearbeitung", "Tickets in progress in progress", statusInProgressId.Value, ref context);

        await context.WidgetDefinitionRepository.AddAsync(lw);

        // Same four title strings as the list above, but stored under the
        // WidgetDefinition_ClientIssuesList_Title key. Its filter matches on Author instead of
        // AssigneePerson, and it is placed on the client dashboard.
        var clientIssuesWidget = CreateClientIssuesListWidget("Tickets in progress in progress", "Moje zgłoszenia w realizacji", "Probleme in Bearbeitung in Bearbeitung", "Tickets in progress in progress", statusInProgressId.Value, ref context);

        await context.WidgetDefinitionRepository.AddAsync(clientIssuesWidget);

        // One approvals definition is shared: its Id is placed on both the client dashboard and
        // the agent dashboard, so editing this definition affects both.
        var approvals = CreateIssueApprovalListWidget("Acceptance", "Akceptacje", "Annahme", "Aceptación", ref context);

        await context.WidgetDefinitionRepository.AddAsync(approvals);

        // The same factory is called twice, so the client and agent dashboards each get their own
        // announcement definition with its own title. Both definitions carry identical Parameters
        // that point at the WidgetDefinition_Announcement_InnerTitle translation.
        var annoucementWUser = CreateAnnouncementWidget("Announcements", "Ogłoszenia", "Ankündigungen", "Anuncios", ref context);

        var annoucementWCAgent = CreateAnnouncementWidget("Announcements - Agent", "Ogłoszenia - opiekun", "Ankündigungen - Agent", "Anuncios – Agente", ref context);

        await context.WidgetDefinitionRepository.AddAsync(annoucementWUser);
        await context.WidgetDefinitionRepository.AddAsync(annoucementWCAgent);

        // The quick-access widget takes no arguments. Its texts, colours and enabled flags are all
        // fixed in its factory, and it fills the top row of the client dashboard.
        var clientW = CreateClientQuickAccessWidget(ref context);

        await context.WidgetDefinitionRepository.AddAsync(clientW);

        // The knowledge base is looked up by the name "Pelbefen", and the widget below reads its
        // Id directly, so that knowledge base has to exist already.
        var knowledgeBase = await context.KnowledgeBaseRepository.GetByName("Pelbefen");

        var kbw = CreateKnowledgeBasePostsWidget(knowledgeBase.Id, ref context);

        await context.WidgetDefinitionRepository.AddAsync(kbw);

        // The servicedesk navigation panel is stored as a definition with empty Parameters.
        var sn = CreateServicedeskNavigationPanelWidget(ref context);

        await context.WidgetDefinitionRepository.AddAsync(sn);

        // This commit saves every help-desk widget definition queued since the report commit,
        // before the dashboards that reference them are assembled.
        await context.CommitAsync();


        //Dashboards


        //Default user dashboard

        var userDashboard = CreateDefaultClientDashboard(ref context);

        // In the client layout the widths in each row add up to 12. The quick-access widget covers
        // X 0 to 11 and rows 0 to 2 (Height 3). From row 3, the client issue list takes 6 columns
        // and announcements and approvals take 3 each (6 + 3 + 3 = 12), all 6 rows tall.
        userDashboard.Widgets.Add(CreateDashboardWidget(clientW.Id, 0, 0, 12, 3, ref context));
        userDashboard.Widgets.Add(CreateDashboardWidget(clientIssuesWidget.Id, 0, 3, 6, 6, ref context));
        userDashboard.Widgets.Add(CreateDashboardWidget(annoucementWUser.Id, 6, 3, 3, 6, ref context));
        userDashboard.Widgets.Add(CreateDashboardWidget(approvals.Id, 9, 3, 3, 6, ref context));

        // The agent dashboard differs from the client one only in its flags (IsAgent true, IsUser
        // false) and names. It is filled on a layout whose rows reach at most X + Width = 6.
        var agentDashboard = CreateDefaultAgentDashboard(ref context);

        // Row 0 holds the incident button at X 0 and the search widget at X 3, each 3 wide and 1
        // tall, so together they fill columns 0 to 5.
        agentDashboard.Widgets.Add(CreateDashboardWidget(agentW.Id, 0, 0, 3, 1, ref context));
        agentDashboard.Widgets.Add(CreateDashboardWidget(searchW.Id, 3, 0, 3, 1, ref context));

        // The unassigned-tickets counter covers columns 0 to 1 and rows 1 to 3 (Y 1, Height 3).
        // The other six counters are each 2 wide and 1 tall, stacked three high in columns 2 to 3
        // and 4 to 5.
        agentDashboard.Widgets.Add(CreateDashboardWidget(widgetcCounterIssueAssigneeNotSpecified.Id, 0, 1, 2, 3, ref context));

        agentDashboard.Widgets.Add(CreateDashboardWidget(widgetcCounterIssueAllOpened.Id, 2, 1, 2, 1, ref context));
        agentDashboard.Widgets.Add(CreateDashboardWidget(widgetcCounterIssueMyOpen.Id, 2, 2, 2, 1, ref context));
        agentDashboard.Widgets.Add(CreateDashboardWidget(widgetCounterIssueMy.Id, 2, 3, 2, 1, ref context));
        agentDashboard.Widgets.Add(CreateDashboardWidget(widgetCounterIssueAll.Id, 4, 1, 2, 1, ref context));
        agentDashboard.Widgets.Add(CreateDashboardWidget(widgetcCounterIssueDeleyedRealiza.Id, 4, 2, 2, 1, ref context));
        agentDashboard.Widgets.Add(CreateDashboardWidget(widgetCounterIssueDeleyedReaction.Id, 4, 3, 2, 1, ref context));

        // The lower block starts at row 4 (1 + 3, right under the counters). The line chart and
        // the assigned issue list each take 3 columns and 4 rows, and announcements and approvals
        // follow at row 8 (4 + 4) with the same size.
        agentDashboard.Widgets.Add(CreateDashboardWidget(widgIssueInTime14.Id, 0, 4, 3, 4, ref context));
        agentDashboard.Widgets.Add(CreateDashboardWidget(lw.Id, 3, 4, 3, 4, ref context));
        agentDashboard.Widgets.Add(CreateDashboardWidget(annoucementWCAgent.Id, 0, 8, 3, 4, ref context));
        agentDashboard.Widgets.Add(CreateDashboardWidget(approvals.Id, 3, 8, 3, 4, ref context));

        //Dashboards - MD
        //Raporty

        var cMD1 = CreateAllMobileDevicesCounterReport(mobileAgentTypeId, ref context);
        // All five mobile reports take mobileAgentTypeId and write it into a filter requiring
        // HorizonFilter.AgentTypeId to equal that id. Each of them calls .Value on it, which
        // throws if it is null.
        var cMD2 = CreateActiveMobileDevicesCounterReport(mobileAgentTypeId, ref context);
        var rMD1 = CreateVendorPieReport(mobileAgentTypeId, ref context);
        var rMD2 = CreateAgentVersionPieReport(mobileAgentTypeId, ref context);
        var rMD3 = CreateOsVersionPieReport(mobileAgentTypeId, ref context);

        // Unlike the issue reports, these five are not committed on their own; they wait for the
        // final commit. Their widgets below can still use cMD1.Id and the others directly, because
        // those Ids were set when the reports were built.
        await context.ReportDefinitionRepository.AddAsync(cMD1);
        await context.ReportDefinitionRepository.AddAsync(cMD2);
        await context.ReportDefinitionRepository.AddAsync(rMD1);
        await context.ReportDefinitionRepository.AddAsync(rMD2);
        await context.ReportDefinitionRepository.AddAsync(rMD3);

        // Here the widget titles are passed as literals instead of being copied from the report
        // Name, so a mobile widget's title and its report's name can differ. For example, the
        // first report is named "All mobile devices counter", while its widget is titled
        // "[Counter] All mobile devices".
        var w_cMD1 = CreateReportWidget("[Counter] All mobile devices", "[Licznik] Wszystkie urządzania mobilne", "[Zähler] Alle Mobilgeräte", "[Contador] Todos los dispositivos móviles", cMD1.Id, ref context);
        var w_cMD2 = CreateReportWidget("[Counter] Active last 7 days", "[Licznik] Aktywne w ostatnich 7 dniach", "[Zähler] Aktiv in den letzten 7 Tagen", "[Contador] Activo en los últimos 7 días", cMD2.Id, ref context);
        var w_rMD1 = CreateReportWidget("Device Manufacturers", "Producenci urządzeń", "Gerätehersteller", "Fabricantes de dispositivos", rMD1.Id, ref context);
        var w_rMD2 = CreateReportWidget("Agent Versions", "Wersje agenta", "Agent-Versionen", "Versiones del agente", rMD2.Id, ref context);
        var w_rMD3 = CreateReportWidget("OS Version", "Wersja systemu operacyjnego", "OS Version", "Versión del sistema operativo", rMD3.Id, ref context);

        var w_nMV = CreateMobileDeviceNavigationPanelWidget(ref context);

        await context.WidgetDefinitionRepository.AddAsync(w_cMD1);
        await context.WidgetDefinitionRepository.AddAsync(w_cMD2);
        await context.WidgetDefinitionRepository.AddAsync(w_rMD1);
        await context.WidgetDefinitionRepository.AddAsync(w_rMD2);
        await context.WidgetDefinitionRepository.AddAsync(w_rMD3);
        await context.WidgetDefinitionRepository.AddAsync(w_nMV);


        // Mobile agent layout, six columns wide: the two counters are each 3 wide in row 0. The
        // three pie charts are each 2 wide and fill rows 1 to 4 (Height 4). The navigation panel
        // spans all 6 columns from row 5 (1 + 4) for 2 rows.
        var agentMDDashboard = CreateDefaultMobileAgentDashboard(ref context);
        agentMDDashboard.Widgets.Add(CreateDashboardWidget(w_cMD1.Id, 0, 0, 3, 1, ref context));
        agentMDDashboard.Widgets.Add(CreateDashboardWidget(w_cMD2.Id, 3, 0, 3, 1, ref context));
        agentMDDashboard.Widgets.Add(CreateDashboardWidget(w_rMD1.Id, 0, 1, 2, 4, ref context));
        agentMDDashboard.Widgets.Add(CreateDashboardWidget(w_rMD2.Id, 2, 1, 2, 4, ref context));
        agentMDDashboard.Widgets.Add(CreateDashboardWidget(w_rMD3.Id, 4, 1, 2, 4, ref context));
        agentMDDashboard.Widgets.Add(CreateDashboardWidget(w_nMV.Id, 0, 5, 6, 2, ref context));

        // The mobile client dashboard is added with an empty Widgets list. It is the DTM-module
        // counterpart of the client dashboard, with IsUser true and IsAgent false.
        var clientMDDashboard = CreateDefaultMobileClientDashboard(ref context);

        // Each dashboard is added with its DashboardWidget entries attached through the Widgets
        // collection. This seed never adds a DashboardWidget through a repository of its own.
        await context.DashboardRepository.AddAsync(userDashboard);
        await context.DashboardRepository.AddAsync(agentDashboard);
        await context.DashboardRepository.AddAsync(agentMDDashboard);
        await context.DashboardRepository.AddAsync(clientMDDashboard);

        // Translations WIDGET
        var projTranslations = new List<Translation>
            {
            //ClientQuickAccessWidget

            Translation.CreateSystem("ClientQuickAccessWidget_NewIncident_Description_Text", "Something is not working properly? Let us know and we will help...", 
                                                                                             "Coś nie działa prawidłowo? Poinformuj nas o tym, pomożemy...",
                                                                                             "Etwas funktioniert nicht richtig? Lassen Sie es uns wissen und wir helfen…",
                                                                                             "¿Algo no funciona correctamente? Avísanos, te ayudaremos…"
                                                                                             ),
            Translation.CreateSystem("ClientQuickAccessWidget_KnowledgeBase_Button_Text", "Knowledge base",
                                                                                          "Baza wiedzy", 
                                                                                          "Wissensbasis", 
                                                                                          "Base de conocimientos"),
            Translation.CreateSystem("ClientQuickAccessWidget_NewRequest_Button_Text", "New request", 
                                                                                        "Nowy wniosek", 
                                                                                        "Neue Anfrage", 
                                                                                        "Nueva solicitud"),
            Translation.CreateSystem("ClientQuickAccessWidget_MainTitle_Text", "How can we help you?", 
                                                                               "Jak możemy Ci pomóc?", 
                                                                               "Wie können wir Ihnen helfen?", 
                                                                               "¿Cómo podemos ayudarte?"
                                                                               ),
            Translation.CreateSystem("ClientQuickAccessWidget_KnowledgeBase_Description_Text", "We have collected answers to the most frequently asked questions, you can find them here...",
                                                                                               "Zebraliśmy odpowiedzi na najczęstsze pytania, znajdziesz je w tym miejscu...", 
                                                                                               "Wir haben Antworten auf die am häufigsten gestellten Fragen gesammelt, Sie finden sie hier...", 
                                                                                               "Hemos recopilado respuestas a las preguntas más frecuentes; puedes encontrarlas aquí..."
                                                                                               ),
            Translation.CreateSystem("ClientQuickAccessWidget_NewRequest_Description_Text", "Are you missing permissions or access? Do you want to make a request about a given case? You will do it here...", 
                                                                                            "Brakuje Ci uprawnień, dostępów? Chcesz zawnioskować o danej sprawie? Zrobisz to tutaj...", 
                                                                                            "Fehlen Ihnen Berechtigungen oder Zugriff? Möchten Sie eine Anfrage zu einem bestimmten Fall stellen? Du wirst es hier tun...", 
                                                                                            "¿Te faltan permisos o accesos? ¿Quieres enviar una solicitud para un caso específico? Puedes hacerlo aquí..."
                                                                                            ),
            Translation.CreateSystem("ClientQuickAccessWidget_NewIncident_Button_Text", "New ticket", "Nowe zgłoszenie", "Neuer Problem", "Nuevo ticket"),
            Translation.CreateSystem("ClientQuickAccessWidget_NewReservation_Button_Text", "Reservation", "Rezerwacja", "Reservierung", "Reserva"),
            Translation.CreateSystem("ClientQuickAccessWidget_NewReservation_Description_Text", "Reservation", "Rezerwacja", "Reservierung", "Reserva"),
            Translation.CreateSystem("ClientQuickAccessWidget_NewChange_Button_Text", "Change", "Zmiana", "Ändern", "Cambio"),
            Translation.CreateSystem("ClientQuickAccessWidget_NewChange_Description_Text", "Do you have a proposal or need for change in systems or processes? Add the appropriate request.", "Masz propozycję lub potrzebę zmiany w systemach lub procesach? Dodaj odpowiedni wniosek.", "Sie haben einen Vorschlag oder Änderungsbedarf für Systeme oder Prozesse? Fügen Sie die entsprechende Anfrage hinzu.", "¿Tienes una propuesta o necesidad de cambio en sistemas o procesos? Añade la solicitud correspondiente."),

            //ReportDefinition

            Translation.CreateSystem("ReportDefinition_CounterReportMyIssue_Title", "Tickets", "Zgłoszenia", "Probleme", "Tickets"),
            Translation.CreateSystem("ReportDefinition_CounterReportUnassignedIssues_Title", "Unassigned tickets", "Nieprzypisane zgłoszenia", "Nicht zugewiesene Probleme", "Tickets sin asignar"),
            Translation.CreateSystem("ReportDefinition_CounterReportNewIssues_Title", "New tickets", "Nowe zgłoszenia", "Neue Probleme", "Tickets nuevos"),
            Translation.CreateSystem("ReportDefinition_CounterReportClosedIssues_Title", "Closed tickets", "Zamknięte zgłoszenia", "Geschlossene Probleme", "Tickets cerrados"),
            Translation.CreateSystem("ReportDefinition_CounterReportIssuesInProgress_Title", "Tickets in progress", "Zgłoszenia w realizacji", "In Bearbeitung befindliche Probleme", "Tickets en curso"),
            Translation.CreateSystem("ReportDefinition_CounterReportIssuesInProgressAsAuthor_Title", "Tickets in progress associated with me as an author", "Zgłoszenia w realizacji powiązane ze mną jako autor", "Mit mir als Autor verbundene Probleme", "Tickets en curso asociados a mí como autor"),

            Translation.CreateSystem("ReportDefinition_CounterAllActiveMobileDevice_Text", "Active in the last 7 days", "Aktywne w ostatnich 7 dniach", "Aktiv in den letzten 7 Tagen", "Activos en los últimos 7 días"),
            Translation.CreateSystem("ReportDefinition_CounterAllActiveMobileDevice_MetricsItemTitle", "Number of Agent", "Ilość Agent", "Nummer des Agenten", "Número de agentes"),
            Translation.CreateSystem("ReportDefinition_LineReportIssuesInTime14_MetricsItemTitle", "Number of Submissions", "Ilość Zgłoszeń", "Anzahl der Einreichungen", "Número de envíos"),

            Translation.CreateSystem("WidgetDefinition_Announcement_InnerTitle", "Announcements", "Ogłoszenia", "Ankündigungen", "Anuncios"),

            Translation.CreateSystem("WidgetDefinition_CounterMobileDevices_Title","All mobile devices", "Wszystkie urządzania mobilne","Alle Mobilgeräte", "Todos los dispositivos móviles"),
            Translation.CreateSystem("WidgetDefinition_CounterMobileDevicesActive7_Title","Active in the last 7 days", "Aktywne w ostatnich 7 dniach", "Aktiv in den letzten 7 Tagen","Activos en los últimos 7 días"),
            Translation.CreateSystem("WidgetDefinition_ReportDeviceProduces_Title","Device manufacturers", "Producenci urządzeń", "Gerätehersteller", "Fabricantes de dispositivos"),
            Translation.CreateSystem("WidgetDefinition_AgentVersions_Title","Agent versions", "Wersje agenta","Agent-Versionen", "Versiones del agente"),
            Translation.CreateSystem("WidgetDefinition_OSVersions_Title","The version of the operating system", "Wersja systemu operacyjnego", "Die Version des Betriebssystems", "Versión del sistema operativo"),


            //Seed Setup translations
            Translation.CreateSystem("ReportDefinition_CounterAllMobileDevice_Text","All mobile devices", "Wszystkie urządzania mobilne", "Alle Mobilgeräte", "Todos los dispositivos móviles"),
            Translation.CreateSystem("ReportDefinition_CounterAllMobileDevice_MetricsItemTitle","Number of Agent", "Ilość Agent","Nummer des Agenten", "Número de agentes"),
            Translation.CreateSystem("ReportDefinition_PieVendor_Text","Counter", "Licznik", "Meter", "Contador"),
            Translation.CreateSystem("ReportDefinition_PieAgentVersionReport_Text","Counter", "Licznik", "Meter", "Contador"),
            Translation.CreateSystem("ReportDefinition_PieAndroidVersion_Text","Counter", "Licznik", "Meter", "Contador"),
            Translation.CreateSystem("ReportDefinition_PieVendor_MetricsItemTitle","Number of Agent", "Ilość Agent","Nummer des Agenten", "Número de agentes"),
            Translation.CreateSystem("ReportDefinition_PieAgentVersionReport_MetricsItemTitle","Number of Agent", "Ilość Agent","Nummer des Agenten", "Número de agentes"),
            Translation.CreateSystem("ReportDefinition_PieAndroidVersion_MetricsItemTitle","Number of Agent", "Ilość Agent", "Nummer des Agenten", "Número de agentes"),

            //Seed Setup translations - Issue
            Translation.CreateSystem("ReportDefinition_CounterReportNotAssigned_Title","Unassigned tickets", "Nieprzypisane zgłoszenia","Nicht zugewiesene Probleme",  "Tickets sin asignar"),
            Translation.CreateSystem("ReportDefinition_Opened_Issues_Title","Opened tickets", "Otwarte zgłoszenia","Geöffnete Probleme", "Tickets abiertos"),
            Translation.CreateSystem("ReportDefinition_My_Opened_Issue_Title","My opened tickets", "Moje otwarte zgłoszenia","Meine offenen Probleme", "Mis tickets abiertos"),
            Translation.CreateSystem("ReportDefinition_All_Issues_Title","All tickets", " Wszystkie zgłoszenia", "Alle Probleme", "Todos los tickets"),
            Translation.CreateSystem("ReportDefinition_Deleyed_In_Realization_Title","Deleyed in implementation", "Przeterminowane w realizacji", "Umsetzung verzögert","Retrasados en la implementación"),
            Translation.CreateSystem("ReportDefinition_Deleyed_In_Reaction_Title","Deleyed in reaction", "Przeterminowane w reakcji", "Verzögerte Reaktion", "Retrasados en la reacción")


            };

        // Keys in the list above, such as ClientQuickAccessWidget_MainTitle_Text or
        // ReportDefinition_Deleyed_In_Reaction_Title, are the same keys written as #{Key}
        // placeholders in the widget Parameters and report DataParameters. Renaming one side
        // without the other breaks the match. Each CreateSystem call takes the key, then English,
        // Polish, German and Spanish text.
        foreach (var item in projTranslations)
        {
            await context.TranslationRepository.AddAsync(item);
        }

        // The final commit saves everything queued since the widget commit: the five mobile
        // reports, their six widgets, the four dashboards with their placed widgets, and the
        // translation list. If it fails, the batches committed earlier remain saved.
        await context.CommitAsync();
    }

    /// <summary>
    /// Builds a counter over issues whose HorizonFilter.MyIssue equals AssigneePerson, using
    /// aggregate "count" on IssuePriorityId. The Title placeholder names
    /// ReportDefinition_CounterReportMyIssue_Name, the key of the Name translation built here. Text
    /// points at ReportDefinition_CounterReportMyIssue_Title from the translation list in
    /// SeedDataAsync. The context is read only for DralaDexId, as in every factory in this class.
    /// </summary>
    private static ReportDefinition CreateMyIssuesCounterReport(string namePl, string nameEn, string nameDe, string nameEs, ref DAOContext context)
    {
        // Filters is itself a JSON object stored as a string value inside the outer JSON, so its
        // quotes are escaped twice. In source, \\\" becomes \" in the outer JSON text, which
        // becomes a plain quote once the inner Filters string is parsed. "logic":"and" joins the
        // entries in its filters array.
        ReportDefinition issueMyChartReportId = new ReportDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = Translation.CreateSystem("ReportDefinition_CounterReportMyIssue_Name", nameEn, namePl, nameDe, nameEs),
            Description = "...",
            ChartType = ChartType.Counter,
                Module = ChartReportModule.Issues,
                ReportType = 0,
            DataParameters = "{\"CategoryField\":\"IssuePriorityId\",\"Field\":\"IssuePriorityId\",\"Aggregate\":\"count\",\"MetricsItem\":\"Issue\",\"Name\":\"Priorytet\",\"Title\":\"#{ReportDefinition_CounterReportMyIssue_Name}\",\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.MyIssue\\\",\\\"value\\\":\\\"AssigneePerson\\\",\\\"operator\\\":\\\"eq\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"#{ReportDefinition_CounterReportMyIssue_Title}\",\"Color\":\"#2a37d3\"}"
        };
        // Each call makes a new Guid, so calling the factory twice gives two separate reports
        // whose Name translations share the same fixed key.
        return issueMyChartReportId;
    }

    /// <summary>
    /// Builds a counter whose only filter applies the isnull operator to
    /// HorizonFilter.AssigneePersons, with an empty string as the value. Like the my-tickets
    /// counter, it uses aggregate "count" on IssuePriorityId, and its Title placeholder refers to
    /// the key of the Name translation created here.
    /// </summary>
    private static ReportDefinition CreateUnassignedIssuesCounterReport(string namePl, string nameEn, string nameDe, string nameEs, ref DAOContext context)
    {
        ReportDefinition issueAssigneeNotSpecified = new ReportDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = Translation.CreateSystem("ReportDefinition_CounterReportNotAssigned_Name", nameEn, namePl, nameDe, nameEs),
            Description = "...",
            ChartType = ChartType.Counter,
                Module = ChartReportModule.Issues,
                ReportType = 0,
            DataParameters = "{\"CategoryField\":\"IssuePriorityId\",\"Field\":\"IssuePriorityId\",\"Aggregate\":\"count\",\"MetricsItem\":\"Issue\",\"Name\":\"Osoby przypisane\",\"Title\":\"#{ReportDefinition_CounterReportNotAssigned_Name}\",\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.AssigneePersons\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"isnull\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"#{ReportDefinition_CounterReportNotAssigned_Title}\",\"Color\":\"#757575\"}"
        };
        return issueAssigneeNotSpecified;
    }

    /// <summary>
    /// Joins two filters with "and": HorizonFilter.MyIssue equal to AssigneePerson, and
    /// HorizonFilter.ClosedDate isnull. This and the later issue counters carry extra keys (Icon,
    /// CategoryFieldTitle, FieldTitle, MetricsItemTitle, AggregateField, SubAggregateField,
    /// DateAggregate) that the first two counters omit, and they set Aggregate to the string "0"
    /// instead of "count".
    /// </summary>
    private static ReportDefinition CreateMyOpenIssuesCounterReport(string namePl, string nameEn, string nameDe, string nameEs, ref DAOContext context)
    {
        ReportDefinition issueMyOpenChartReportId = new ReportDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = Translation.CreateSystem("ReportDefinition_My_Opened_Issue_Name", nameEn, namePl, nameDe, nameEs),
            Description = "...",
            ChartType = ChartType.Counter,
                Module = ChartReportModule.Issues,
                ReportType = 0,
            DataParameters = "{\"CategoryField\":null,\"Field\":null,\"Aggregate\":\"0\",\"MetricsItem\":\"Issue\",\"Name\":null,\"Title\":\"ReportDefinition_My_Opened_Issue_Name\",\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.MyIssue\\\",\\\"value\\\":\\\"AssigneePerson\\\",\\\"operator\\\":\\\"eq\\\"},{\\\"field\\\":\\\"HorizonFilter.ClosedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"isnull\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"#{ReportDefinition_My_Opened_Issue_Title}\",\"Color\":\"#2a37d3\",\"Icon\":\"fas fa-user-chart\",\"CategoryFieldTitle\":null,\"FieldTitle\":null,\"MetricsItemTitle\":\"Ilość Zgłoszeń\",\"AggregateField\":\"0\",\"SubAggregateField\":null,\"DateAggregate\":\"0\"}"
        };
        return issueMyOpenChartReportId;
    }

    /// <summary>
    /// Has the same shape as the my-open counter minus the assignee condition. Its single filter is
    /// HorizonFilter.ClosedDate isnull, and its Title uses the
    /// #{ReportDefinition_Opened_Issues_Name} placeholder.
    /// </summary>
    private static ReportDefinition CreateOpenIssuesCounterReport(string namePl, string nameEn, string nameDe, string nameEs, ref DAOContext context)
    {
        ReportDefinition issueAllOpenChartReport = new ReportDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = Translation.CreateSystem("ReportDefinition_Opened_Issues_Name", nameEn, namePl, nameDe, nameEs),
            Description = "...",
            ChartType = ChartType.Counter,
                Module = ChartReportModule.Issues,
                ReportType = 0,
            DataParameters = "{\"CategoryField\":null,\"Field\":null,\"Aggregate\":\"0\",\"MetricsItem\":\"Issue\",\"Name\":null,\"Title\":\"#{ReportDefinition_Opened_Issues_Name}\",\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.ClosedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"isnull\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"#{ReportDefinition_Opened_Issues_Title}\",\"Color\":\"#2a37d3\",\"Icon\":\"fas fa-user-chart\",\"CategoryFieldTitle\":null,\"FieldTitle\":null,\"MetricsItemTitle\":\"Ilość Zgłoszeń\",\"AggregateField\":\"0\",\"SubAggregateField\":null,\"DateAggregate\":\"0\"}"
        };
        return issueAllOpenChartReport;
    }

    /// <summary>
    /// Its single filter applies isnotnull to HorizonFilter.IssueCategoryId. The value here is the
    /// JSON number 0, not an empty string as in the isnull filters, and the dark grey colour
    /// #424242 sets it apart from the blue counters.
    /// </summary>
    private static ReportDefinition CreateAllIssuesCounterReport(string namePl, string nameEn, string nameDe, string nameEs, ref DAOContext context)
    {
        ReportDefinition issueAllChartReport = new ReportDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = Translation.CreateSystem("ReportDefinition_All_Issues_Name", nameEn, namePl, nameDe, nameEs),
            Description = "...",
            ChartType = ChartType.Counter,
                Module = ChartReportModule.Issues,
                ReportType = 0,
            DataParameters = "{\"CategoryField\":null,\"Field\":null,\"Aggregate\":\"0\",\"MetricsItem\":\"Issue\",\"Name\":null,\"Title\":\"ReportDefinition_All_Issues_Name\",\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.IssueCategoryId\\\",\\\"value\\\":0,\\\"operator\\\":\\\"isnotnull\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"#{ReportDefinition_All_Issues_Title}\",\"Color\":\"#424242\",\"Icon\":\"fas fa-user-chart\",\"CategoryFieldTitle\":null,\"FieldTitle\":null,\"MetricsItemTitle\":\"Ilość Zgłoszeń\",\"AggregateField\":\"0\",\"SubAggregateField\":null,\"DateAggregate\":\"0\"}"
        };
        return issueAllChartReport;
    }

    /// <summary>
    /// Joins HorizonFilter.ResolutionTime with operator "lt" and value 0 to
    /// HorizonFilter.ClosedDate isnull. It is coloured #CF2037, as is the response counter below.
    /// CategoryField and the Name entry "Priorytet" are set here, while Field stays null.
    /// </summary>
    private static ReportDefinition CreateOverdueInResolutionCounterReport(string namePl, string nameEn, string nameDe, string nameEs, ref DAOContext context)
    {
        ReportDefinition issueDeleyedInRealizationChartReport = new ReportDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = Translation.CreateSystem("ReportDefinition_Deleyed_In_Realization_Name", nameEn, namePl, nameDe, nameEs),
            Description = "...",
            ChartType = ChartType.Counter,
                Module = ChartReportModule.Issues,
                ReportType = 0,
            DataParameters = "{\"CategoryField\":\"IssuePriorityId\",\"Field\":null,\"Aggregate\":\"0\",\"MetricsItem\":\"Issue\",\"Name\":\"Priorytet\",\"Title\":\"ReportDefinition_Deleyed_In_Realization_Name\",\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.ResolutionTime\\\",\\\"value\\\":0,\\\"operator\\\":\\\"lt\\\"},{\\\"field\\\":\\\"HorizonFilter.ClosedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"isnull\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"#{ReportDefinition_Deleyed_In_Realization_Title}\",\"Color\":\"#CF2037\",\"Icon\":\"fa-user-chart\",\"CategoryFieldTitle\":null,\"FieldTitle\":null,\"MetricsItemTitle\":\"Ilość Zgłoszeń\",\"AggregateField\":\"0\",\"SubAggregateField\":null,\"DateAggregate\":\"0\"}"
        };
        return issueDeleyedInRealizationChartReport;
    }

    /// <summary>
    /// Joins HorizonFilter.ClosedDate isnull to HorizonFilter.ResponseTime with operator "gt" and
    /// value 0. The comparison operator is the reverse of the one in the resolution counter above,
    /// so edit each filter by its own string.
    /// </summary>
    private static ReportDefinition CreateOverdueInResponseCounterReport(string namePl, string nameEn, string nameDe, string nameEs, ref DAOContext context)
    {
        ReportDefinition issueDeleyedInReactionChartReport = new ReportDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = Translation.CreateSystem("ReportDefinition_Deleyed_In_Reaction_Name", nameEn, namePl, nameDe, nameEs),
            Description = "...",
            ChartType = ChartType.Counter,
                 Module = ChartReportModule.Issues,
                 ReportType = 0,
            DataParameters = "{\"CategoryField\":null,\"Field\":null,\"Aggregate\":\"0\",\"MetricsItem\":\"Issue\",\"Name\":null,\"Title\":\"ReportDefinition_Deleyed_In_Reaction_Name\",\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.ClosedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"isnull\\\"},{\\\"field\\\":\\\"HorizonFilter.ResponseTime\\\",\\\"value\\\":0,\\\"operator\\\":\\\"gt\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"#{ReportDefinition_Deleyed_In_Reaction_Title}\",\"Color\":\"#CF2037\",\"Icon\":\"fas fa-user-chart\",\"CategoryFieldTitle\":null,\"FieldTitle\":null,\"MetricsItemTitle\":\"Ilość Zgłoszeń\",\"AggregateField\":\"0\",\"SubAggregateField\":null,\"DateAggregate\":\"0\"}"
        };
        return issueDeleyedInReactionChartReport;
    }

    /// <summary>
    /// The only line report: it filters on HorizonFilter.CreatedDate with operator "last14" and an
    /// empty value, and sets Text to null. Its MetricsItemTitle is a placeholder for the
    /// ReportDefinition_LineReportIssuesInTime14_MetricsItemTitle translation. Parameter order is
    /// again Polish, English, German, Spanish, then description.
    /// </summary>
    private static ReportDefinition CreateIssuesInTime14Report(string namePL, string nameEN, string nameDe, string nameEs, string description, ref DAOContext context)
    {
        ReportDefinition issueInTime14ChartReport = new ReportDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = Translation.CreateSystem("ReportDefinition_LineReportIssuesInTime14_Title", nameEN, namePL, nameDe, nameEs),
            Description = description,
            ChartType = ChartType.Line,
                Module = ChartReportModule.Issues,
                ReportType = 1,
            DataParameters = "{\"CategoryField\":\"IssuePriorityId\",\"Field\":\"IssuePriorityId\",\"Aggregate\":\"0\",\"MetricsItem\":\"Issue\",\"Name\":null,\"Title\":\"#{ReportDefinition_LineReportIssuesInTime14_Title}\",\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.CreatedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"last14\\\"}]}\",\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":null,\"Color\":\"#000000\",\"CategoryFieldTitle\":null,\"FieldTitle\":null,\"MetricsItemTitle\":\"#{ReportDefinition_LineReportIssuesInTime14_MetricsItemTitle}\"}"

        };
        return issueInTime14ChartReport;
    }

    /// <summary>
    /// The report Id appears twice: in the title key and as a quoted string in Parameters.
    /// Guid.ToString() keeps the dashes. For example, Id 01234567-89ab-cdef-0123-456789abcdef gives
    /// the key WidgetDefinition_Report01234567-89ab-cdef-0123-456789abcdef_Title and the Parameters
    /// {"ReportId":"01234567-89ab-cdef-0123-456789abcdef"}, so each report widget has its own
    /// translation key.
    /// </summary>
    private static WidgetDefinition CreateReportWidget(string titleEn, string titlePl, string titleDe, string titleEs, Guid reportId, ref DAOContext context)
    {
        return new WidgetDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Type = "ReportWidget",
            Title = Translation.CreateSystem($"WidgetDefinition_Report{reportId}_Title", titleEn, titlePl, titleDe, titleEs),
            Parameters = "{\"ReportId\":\"" + reportId.ToString() + "\"}",
            IsUser = true
        };
    }

    /// <summary>
    /// Parameters holds Filters and Sort as nested JSON strings, plus SortAttrribute and SortOrder
    /// repeating the same IssueCreatedDate ascending order, with ViewTemplate null. The filter
    /// joins MyIssue equal to AssigneePerson with ClosedDate isnull, and the result does not depend
    /// on statusId.
    /// </summary>
    private static WidgetDefinition CreateMyIssuesListWidget(string titleEn, string titlePl, string titleDe, string titleEs, Guid statusId, ref DAOContext context)
    {
        return new WidgetDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Type = "IssuesListWidget",
            Title = Translation.CreateSystem("WidgetDefinition_MyIssueList_Title", titleEn, titlePl, titleDe, titleEs),
            Parameters = "{\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.MyIssue\\\",\\\"value\\\":\\\"AssigneePerson\\\",\\\"operator\\\":\\\"eq\\\"},{\\\"field\\\":\\\"HorizonFilter.ClosedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"isnull\\\"}]}\",\"Sort\":\"{\\\"field\\\":\\\"IssueCreatedDate\\\",\\\"dir\\\":\\\"asc\\\"}\",\"SortAttrribute\":\"IssueCreatedDate\",\"SortOrder\":\"asc\",\"ViewTemplate\":null}",
            IsUser = true
        };
    }

    /// <summary>
    /// Identical to the assignee list except for the widget type, the title key and the MyIssue
    /// filter value, which is Author instead of AssigneePerson. Keep the sort keys in both
    /// factories aligned when changing one.
    /// </summary>
    private static WidgetDefinition CreateClientIssuesListWidget(string titleEn, string titlePl, string titleDe, string titleEs, Guid statusId, ref DAOContext context)
    {
        return new WidgetDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Type = "ClientIssuesListWidget",
            Title = Translation.CreateSystem("WidgetDefinition_ClientIssuesList_Title", titleEn, titlePl, titleDe, titleEs),
            Parameters = "{\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.MyIssue\\\",\\\"value\\\":\\\"Author\\\",\\\"operator\\\":\\\"eq\\\"},{\\\"field\\\":\\\"HorizonFilter.ClosedDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"isnull\\\"}]}\",\"Sort\":\"{\\\"field\\\":\\\"IssueCreatedDate\\\",\\\"dir\\\":\\\"asc\\\"}\",\"SortAttrribute\":\"IssueCreatedDate\",\"SortOrder\":\"asc\",\"ViewTemplate\":null}",
            IsUser = true
        };
    }

    /// <summary>
    /// $"{{}}" is an interpolated string whose doubled braces are escapes, so Parameters ends up as
    /// the two-character text "{}", the same empty JSON object the search widget writes without
    /// interpolation.
    /// </summary>
    private static WidgetDefinition CreateIssueApprovalListWidget(string titleEn, string titlePl, string titleDe, string titleEs, ref DAOContext context)
    {
        return new WidgetDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Type = "IssueApprovalListWidget",
            Title = Translation.CreateSystem("WidgetDefinition_IssueApprovalList_Title", titleEn, titlePl, titleDe, titleEs),
            Parameters = $"{{}}",
            IsUser = true
        };
    }

    /// <summary>
    /// Both announcement widgets built by this factory share the fixed title key
    /// WidgetDefinition_Announcement_Title. Their Parameters set Title to the
    /// #{WidgetDefinition_Announcement_InnerTitle} placeholder and Message to null.
    /// </summary>
    private static WidgetDefinition CreateAnnouncementWidget(string titleEn, string titlePl, string titleDe, string titleEs, ref DAOContext context)
    {
        return new WidgetDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Type = "AnnouncementWidget",
            Title = Translation.CreateSystem("WidgetDefinition_Announcement_Title", titleEn, titlePl, titleDe, titleEs),
            Parameters = "{\"Title\":\"#{WidgetDefinition_Announcement_InnerTitle}\",\"Message\":null}",
            IsUser = true
        };
    }

    /// <summary>
    /// Parameters configures five tiles, each with placeholder text, button text, a colour and an
    /// enabled flag. Issue, Request and KnowledgeBase are enabled, while Reservation and Change are
    /// written with false. The background image is named by BackgorundImageFileName, spelled as the
    /// key must match.
    /// </summary>
    private static WidgetDefinition CreateClientQuickAccessWidget(ref DAOContext context)
    {
        return new WidgetDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Type = "ClientQuickAccessWidget",
            Title = Translation.CreateSystem("WidgetDefinition_ClientQuickAccess_Title", "Client navigation", "Nawigacja klienta", "Kundennavigation", "Navegación del cliente"),
            Parameters = "{\"MainText\":\"#{ClientQuickAccessWidget_MainTitle_Text}\",\"IssueText\":\"#{ClientQuickAccessWidget_NewIncident_Description_Text}\",\"IssueButtonText\":\"#{ClientQuickAccessWidget_NewIncident_Button_Text}\",\"IssueColor\":\"#0e6285\",\"IsIssueEnabled\":true,\"RequestText\":\"#{ClientQuickAccessWidget_NewRequest_Description_Text}\",\"RequestButtonText\":\"#{ClientQuickAccessWidget_NewRequest_Button_Text}\",\"RequestColor\":\"#4D7F62\",\"IsRequestEnabled\":true,\"KnowledgeBaseText\":\"#{ClientQuickAccessWidget_KnowledgeBase_Description_Text}\",\"KnowledgeBaseButtonText\":\"#{ClientQuickAccessWidget_KnowledgeBase_Button_Text}\",\"KnowledgeBaseColor\":\"#757575\",\"IsKnowledgeBaseEnabled\":true,\"ReservationText\":\"#{ClientQuickAccessWidget_NewReservation_Description_Text}\",\"ReservationButtonText\":\"#{ClientQuickAccessWidget_NewReservation_Button_Text}\",\"ReservationColor\":\"#197B78\",\"IsReservationEnabled\":false,\"ChangeText\":\"#{ClientQuickAccessWidget_NewChange_Description_Text}\",\"ChangeButtonText\":\"#{ClientQuickAccessWidget_NewChange_Button_Text}\",\"ChangeColor\":\"#197B78\",\"IsChangeEnabled\":false,\"BackgorundImageFileName\":\"clientquickaccess_bg.jpg\"}",
            IsUser = true
        };
    }

    /// <summary>
    /// The widget type is fixed, and the issue type Guid is concatenated into Parameters as a
    /// quoted string. The description and button texts reuse the
    /// ClientQuickAccessWidget_NewIncident placeholders, which the three other button factories
    /// reuse as well.
    /// </summary>
    private static WidgetDefinition CreateNewIncidentWidget(Guid incident, ref DAOContext context)
    {
        return new WidgetDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Type = "CreateIssueButtonWidget",
            Title = Translation.CreateSystem("WidgetDefinition_NewIncident_Title", "Create an incident", "Utwórz incydent", "Erstellen Sie einen Vorfall", "Crear un incidente"),
            Parameters = "{\"Text\":\"#{ClientQuickAccessWidget_NewIncident_Description_Text}\",\"ButtonText\":\"#{ClientQuickAccessWidget_NewIncident_Button_Text}\",\"Color\":\"#008072\",\"IssueTypeId\": \"" + incident.ToString() + "\"}",
            IsUser = true
        };
    }

    /// <summary>
    /// Same Parameters template as the incident button, with only the Guid changed. The task issue
    /// type Id fills IssueTypeId, and the title key is WidgetDefinition_NewTask_Title.
    /// </summary>
    private static WidgetDefinition CreateNewTaskWidget(Guid task, ref DAOContext context)
    {
        return new WidgetDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Type = "CreateIssueButtonWidget",
            Title = Translation.CreateSystem("WidgetDefinition_NewTask_Title", "Create task", "Utwórz zadanie", "Erstellen Sie einen Vorfall", "Crear tarea"),
            Parameters = "{\"Text\":\"#{ClientQuickAccessWidget_NewIncident_Description_Text}\",\"ButtonText\":\"#{ClientQuickAccessWidget_NewIncident_Button_Text}\",\"Color\":\"#008072\",\"IssueTypeId\": \"" + task.ToString() + "\"}",
            IsUser = true
        };
    }

    /// <summary>
    /// Same template again, with the request issue type Id in IssueTypeId and the
    /// WidgetDefinition_NewRequest_Title key for the title.
    /// </summary>
    private static WidgetDefinition CreateNewRequestWidget(Guid request, ref DAOContext context)
    {
        return new WidgetDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Type = "CreateIssueButtonWidget",
            Title = Translation.CreateSystem("WidgetDefinition_NewRequest_Title", "Add request", "Dodaj usługę", "Anfrage hinzufügen", "Agregar solicitud"),
            Parameters = "{\"Text\":\"#{ClientQuickAccessWidget_NewIncident_Description_Text}\",\"ButtonText\":\"#{ClientQuickAccessWidget_NewIncident_Button_Text}\",\"Color\":\"#008072\",\"IssueTypeId\": \"" + request.ToString() + "\"}",
            IsUser = true
        };
    }

    /// <summary>
    /// Same template once more, with the reservation issue type Id in IssueTypeId and the
    /// WidgetDefinition_NewReservation_Title key for the title.
    /// </summary>
    private static WidgetDefinition CreateNewReservationWidget(Guid reservation, ref DAOContext context)
    {
        return new WidgetDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Type = "CreateIssueButtonWidget",
            Title = Translation.CreateSystem("WidgetDefinition_NewReservation_Title", "Add reservation", "Dodaj rezerwację", "Reservierung hinzufügen", "Agregar reserva"),
            Parameters = "{\"Text\":\"#{ClientQuickAccessWidget_NewIncident_Description_Text}\",\"ButtonText\":\"#{ClientQuickAccessWidget_NewIncident_Button_Text}\",\"Color\":\"#008072\",\"IssueTypeId\": \"" + reservation.ToString() + "\"}",
            IsUser = true
        };
    }

    /// <summary>
    /// The widget type string is IssuesGlobalSearch, and it takes no settings beyond the empty JSON
    /// object.
    /// </summary>
    private static WidgetDefinition CreateSearchWidget(ref DAOContext context)
    {
        return new WidgetDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Type = "IssuesGlobalSearch",
            Title = Translation.CreateSystem("WidgetDefinition_Search_Title", "Ticket search", "Wyszukiwanie zgłoszeń", "Problemsuche", "Búsqueda de tickets"),
            Parameters = "{}",
            IsUser = true
        };
    }

    /// <summary>
    /// A parameterless widget of type ReservationsCalendarWidget with a four-language title under
    /// WidgetDefinition_Reservations_Calendar_Title.
    /// </summary>
    private static WidgetDefinition CreateReservationsCalendarWidget(ref DAOContext context)
    {
        return new WidgetDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Type = "ReservationsCalendarWidget",
            Title = Translation.CreateSystem("WidgetDefinition_Reservations_Calendar_Title", "Reservations", "Rezerwacje", "Reservierungen", "Reservas"),
            Parameters = "{}",
            IsUser = true
        };
    }

    /// <summary>
    /// The knowledge base Guid is written into Parameters as a quoted string under KnowledgeBaseId.
    /// The caller must pass an Id from a knowledge base that exists.
    /// </summary>
    private static WidgetDefinition CreateKnowledgeBasePostsWidget(Guid knowledgeBaseId, ref DAOContext context)
    {
        return new WidgetDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Type = "KnowledgeBasePostsWidget",
            Title = Translation.CreateSystem("WidgetDefinition_KnowledgeBasePosts_Title", "Pelbefen knowledge base", "Baza wiedzy Pelbefen", "Pelbefen - Wissensdatenbank", "Base de conocimiento de Pelbefen"),
            Parameters = "{\"KnowledgeBaseId\":\"" + knowledgeBaseId.ToString() + "\"}",
            IsUser = true
        };
    }

    /// <summary>
    /// Parameters is built with $"{{}}" and so holds "{}", the same as the approvals and mobile
    /// navigation widgets.
    /// </summary>
    private static WidgetDefinition CreateServicedeskNavigationPanelWidget(ref DAOContext context)
    {
        return new WidgetDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Type = "ServicedeskNavigationPanelWidget",
            Title = Translation.CreateSystem("WidgetDefinition_ServicedeskNavigationPanel_Title", "Servicedesk navigation", "Nawigacja Servicedesk", "Servicedesk - Navigation", "Navegación del Service Desk"),
            Parameters = $"{{}}",
            IsUser = true
        };
    }

    /// <summary>
    /// Flags mark this as the default template for users (IsUser true, IsAgent false) in the
    /// HelpDesk module. DefaultCode is a fresh Guid per call, so each dashboard built here gets its
    /// own code.
    /// </summary>
    private static Dashboard CreateDefaultClientDashboard(ref DAOContext context)
    {
        return new Dashboard
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = "Default Client Template",
            Description = "Default Client",
            IsDefault = true,
            IsAgent = false,
            IsUser = true,
            Widgets = new List<DashboardWidget>(),
            Module = MHModule.HelpDesk,
            DefaultCode = Guid.NewGuid()
        };
    }

    /// <summary>
    /// Same shape as the client template but with IsAgent true and IsUser false. The name "Default
    /// Agent Template" is shared with the mobile agent dashboard, and only Module tells the two
    /// apart.
    /// </summary>
    private static Dashboard CreateDefaultAgentDashboard(ref DAOContext context)
    {
        return new Dashboard
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = "Default Agent Template",
            Description = "Default Agent",
            IsDefault = true,
            IsAgent = true,
            IsUser = false,
            Widgets = new List<DashboardWidget>(),
            Module = MHModule.HelpDesk,
            DefaultCode = Guid.NewGuid()
        };
    }

    /// <summary>
    /// Differs from the help-desk agent dashboard only in Module, which is MHModule.DTM. Name,
    /// description and flags are identical, so code that looks up a default dashboard must also
    /// filter by Module.
    /// </summary>
    private static Dashboard CreateDefaultMobileAgentDashboard(ref DAOContext context)
    {
        return new Dashboard
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = "Default Agent Template",
            Description = "Default Agent",
            IsDefault = true,
            IsAgent = true,
            IsUser = false,
            Widgets = new List<DashboardWidget>(),
            Module = MHModule.DTM,
            DefaultCode = Guid.NewGuid()
        };
    }

    /// <summary>
    /// The DTM counterpart of the client template, identical to it except for Module. SeedDataAsync
    /// stores it without widgets.
    /// </summary>
    private static Dashboard CreateDefaultMobileClientDashboard(ref DAOContext context)
    {
        return new Dashboard
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = "Default Client Template",
            Description = "Default Client",
            IsDefault = true,
            IsAgent = false,
            IsUser = true,
            Widgets = new List<DashboardWidget>(),
            Module = MHModule.DTM,
            DefaultCode = Guid.NewGuid()
        };
    }

    /// <summary>
    /// Sets no Id, only the link to a widget definition through DefinitionId and its grid cell: X
    /// and Y are the top-left column and row, and Width and Height are spans. Placed at X 2, Y 1
    /// with Width 2 and Height 1, for example, a widget covers columns 2 to 3 of row 1.
    /// </summary>
    private static DashboardWidget CreateDashboardWidget(Guid widgetId, int x, int y, int width, int height, ref DAOContext context)
    {
        return new DashboardWidget
        {
            DralaDexId = context.DralaDexId,
            DefinitionId = widgetId,
            X = x,
            Y = y,
            Width = width,
            Height = height
        };
    }

    /// <summary>
    /// A parameterless navigation widget, placed across the full width of the mobile agent
    /// dashboard's bottom row.
    /// </summary>
    private static WidgetDefinition CreateMobileDeviceNavigationPanelWidget(ref DAOContext context)
    {
        return new WidgetDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Type = "MobileDeviceNavigationPanelWidget",
            Title = Translation.CreateSystem("WidgetDefinition_MDNavigationPanel_Title", "Mobile Device Navigation", "Nawigacja urządzenia mobilne", "Navigation auf Mobilgeräten", "Navegación de dispositivos móviles"),
            Parameters = $"{{}}",
            IsUser = true
        };
    }

    /// <summary>
    /// DataParameters joins a plain string with an interpolated one. In the plain part, #{...} and
    /// the JSON braces are literal. In the interpolated part, braces are doubled, so #{{Key}}
    /// becomes #{Key} and the closing }} becomes }. The "{0}" inside the Filters value is then
    /// swapped for the agent type Guid with Replace, rather than string.Format, which would read
    /// the JSON's own braces as format items.
    /// </summary>
    private static ReportDefinition CreateAllMobileDevicesCounterReport(Guid? mobileAgentTypeId, ref DAOContext context)
    {
        return new ReportDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = Translation.CreateSystem("ReportDefinition_CounterAllMobileDevice_Name", "All mobile devices counter", "Licznik wszystkich urządzeń mobilnych", "Zähler für alle Mobilgeräte", "Contador de todos los dispositivos móviles"),
            Description = "...",
            ChartType = ChartType.Counter,
                Module = ChartReportModule.MobileAgent,
            DataParameters = ("{\"CategoryField\":\"Vendor\",\"Field\":\"Vendor\",\"Aggregate\":\"0\",\"MetricsItem\":\"Agent\",\"Name\":\"Vendor\",\"Title\":\"#{WidgetDefinition_CounterMobileDevices_Title}\",\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.AgentTypeId\\\",\\\"value\\\":\\\"{0}\\\",\\\"operator\\\":\\\"eq\\\"}]}\", " +
                           $"\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"#{{ReportDefinition_CounterAllMobileDevice_Text}}\",\"Color\":\"#3f6ba1\",\"Icon\":\"fas fa-mobile-alt\",\"CategoryFieldTitle\":null,\"FieldTitle\":null,\"MetricsItemTitle\":\"#{{ReportDefinition_CounterAllMobileDevice_MetricsItemTitle}}\"}}").Replace("{0}", mobileAgentTypeId.Value.ToString() ?? "")
        };
    }

    /// <summary>
    /// Built the same way as the all-devices counter, with a second filter applying "last7" to
    /// HorizonFilter.LastSeenDate with an empty value. Both filters are joined with "and", so the
    /// agent type condition still applies.
    /// </summary>
    private static ReportDefinition CreateActiveMobileDevicesCounterReport(Guid? mobileAgentTypeId, ref DAOContext context)
    {
        return new ReportDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = Translation.CreateSystem("ReportDefinition_CounterAllActiveMobileDevice_Name", "Counter of devices active in the last 7 days", "Licznik urządzeń aktywnych w ostatnich 7 dniach", "Zähler der in den letzten 7 Tagen aktiven Geräte", "Contador de dispositivos activos en los últimos 7 días"),
            Description = "...",
            ChartType = ChartType.Counter,
                Module = ChartReportModule.MobileAgent,
            DataParameters = ("{\"CategoryField\":\"Vendor\",\"Field\":\"Vendor\",\"Aggregate\":\"0\",\"MetricsItem\":\"Agent\",\"Name\":\"Producent\",\"Title\":\"#{WidgetDefinition_CounterMobileDevicesActive7_Title}\",\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.AgentTypeId\\\",\\\"value\\\":\\\"{0}\\\",\\\"operator\\\":\\\"eq\\\"},{\\\"field\\\":\\\"HorizonFilter.LastSeenDate\\\",\\\"value\\\":\\\"\\\",\\\"operator\\\":\\\"last7\\\"}]}\", " +
                $"\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"#{{ReportDefinition_CounterAllActiveMobileDevice_Text}}\",\"Color\":\"#595959\",\"Icon\":\"fas fa-calendar-week\",\"CategoryFieldTitle\":null,\"FieldTitle\":null,\"MetricsItemTitle\":\"#{{ReportDefinition_CounterAllActiveMobileDevice_MetricsItemTitle}}\"}}").Replace("{0}", mobileAgentTypeId.Value.ToString() ?? "")
        };
    }

    /// <summary>
    /// A pie chart whose CategoryField and Field are both Vendor, restricted to the given agent
    /// type by the same Replace of "{0}" used in the counters.
    /// </summary>
    private static ReportDefinition CreateVendorPieReport(Guid? mobileAgentTypeId, ref DAOContext context)
    {
        return new ReportDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = Translation.CreateSystem("ReportDefinition_PieVendor_Name", "Mobile device report by manufacturer", "Raport urządzeń mobilnych w podziale na producenta", "Mobilgerätebericht nach Hersteller", "Informe de dispositivos móviles por fabricante"),
            Description = "...",
            ChartType = ChartType.Pie,
                Module = ChartReportModule.MobileAgent,
            DataParameters = ("{\"CategoryField\":\"Vendor\",\"Field\":\"Vendor\",\"Aggregate\":\"0\",\"MetricsItem\":\"Agent\",\"Name\":null,\"Title\":\"#{WidgetDefinition_ReportDeviceProduces_Title}\",\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.AgentTypeId\\\",\\\"value\\\":\\\"{0}\\\",\\\"operator\\\":\\\"eq\\\"}]}\", " +
                           $"\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"#{{ReportDefinition_PieVendor_Text}}\",\"Color\":\"#3f6ba1\",\"Icon\":\"fas fa-user-chart\",\"CategoryFieldTitle\":null,\"FieldTitle\":null,\"MetricsItemTitle\":\"#{{ReportDefinition_PieVendor_MetricsItemTitle}}\"}}").Replace("{0}", mobileAgentTypeId.Value.ToString() ?? "")
        };
    }

    /// <summary>
    /// Groups by AgentVersion for both CategoryField and Field, and is the only mobile report that
    /// sets CategoryFieldTitle and FieldTitle, both to "Agent Version".
    /// </summary>
    private static ReportDefinition CreateAgentVersionPieReport(Guid? mobileAgentTypeId, ref DAOContext context)
    {
        return new ReportDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = Translation.CreateSystem("ReportDefinition_PieAgentVersion_Name", "Mobile device report by agent version", "Raport urządzeń mobilnych w podziale na wersję agenta", "Mobilgerätebericht nach Agentversion", "Informe de dispositivos móviles por versión del agente"),
            Description = "...",
            ChartType = ChartType.Pie,
                Module = ChartReportModule.MobileAgent,
            DataParameters = ("{\"CategoryField\":\"AgentVersion\",\"Field\":\"AgentVersion\",\"Aggregate\":\"0\",\"MetricsItem\":\"Agent\",\"Name\":null,\"Title\":\"#{WidgetDefinition_AgentVersions_Title}\",\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.AgentTypeId\\\",\\\"value\\\":\\\"{0}\\\",\\\"operator\\\":\\\"eq\\\"}]}\", " +
                $"\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"#{{ReportDefinition_PieAgentVersionReport_Text}}\",\"Color\":\"#3f6ba1\",\"Icon\":\"fas fa-user-chart\",\"CategoryFieldTitle\":\"Agent Version\",\"FieldTitle\":\"Agent Version\",\"MetricsItemTitle\":\"#{{ReportDefinition_PieAgentVersionReport_MetricsItemTitle}}\"}}").Replace("{0}", mobileAgentTypeId.Value.ToString() ?? "")
        };
    }
    /// <summary>
    /// Here CategoryField stays Vendor while Field is OperatingSystemVersion, and FieldTitle is
    /// "Producent". The agent type filter and the Replace step match the other mobile reports.
    /// </summary>
    private static ReportDefinition CreateOsVersionPieReport(Guid? mobileAgentTypeId, ref DAOContext context)
    {
        return new ReportDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = Translation.CreateSystem("ReportDefinition_PieAndroidVersion_Name", "Mobile device report by OS version", "Raport urządzeń mobilnych w podziale na wersję systemu operacyjnego", "Bericht zu Mobilgeräten nach Betriebssystemversion", "Informe de dispositivos móviles por versión del sistema operativo"),
            Description = "...",
            ChartType = ChartType.Pie,
                Module = ChartReportModule.MobileAgent,
            DataParameters = ("{\"CategoryField\":\"Vendor\",\"Field\":\"OperatingSystemVersion\",\"Aggregate\":\"0\",\"MetricsItem\":\"Agent\",\"Name\":null,\"Title\":\"#{WidgetDefinition_OSVersions_Title}\",\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.AgentTypeId\\\",\\\"value\\\":\\\"{0}\\\",\\\"operator\\\":\\\"eq\\\"}]}\", " +
                $"\"IsStacked\":false,\"IsGrouped\":false,\"ConditionValue\":0.0,\"Condition\":null,\"Text\":\"#{{ReportDefinition_PieAndroidVersion_Text}}\",\"Color\":\"#3f6ba1\",\"Icon\":\"fas fa-user-chart\",\"CategoryFieldTitle\":null,\"FieldTitle\":\"Producent\",\"MetricsItemTitle\":\"#{{ReportDefinition_PieAndroidVersion_MetricsItemTitle}}\"}}").Replace("{0}", mobileAgentTypeId.Value.ToString() ?? "")
        };
    }

    /// <summary>
    /// Builds a predefined default grid view for agents (IsAgent true, IsUser false, IsUserDefined
    /// false) with one configuration entry and one data filter, both taking their Value from
    /// BaseUIViewData. UserIdentityId is written as null, so the view is stored without a user
    /// identity whatever userIdentityId holds.
    /// </summary>
    private static UIViewDefinition CreateReportGridViewDefinition(Guid reportId, Guid userIdentityId, ref DAOContext context)
    {
        // The configuration Key and the ViewCode are built by the same expression from reportId,
        // so they stay equal. Changing the prefix or the dash replacement in one place and not the
        // other would separate a view from its configuration.
        return new UIViewDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            IsDefault = true,
            IsUserDefined = false,
            IsAgent = true,
            IsUser = false,
            Name = "Default template",
            UIConfigurations = new List<UIConfiguration>
                {
                    new UIConfiguration
                    {
                        // The configuration entry and the data filter each get their own Guid and
                        // the same DralaDexId as the view.
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = $"ReportGridIssues{reportId.ToString().Replace("-", "_")}",
                        Value = BaseUIViewData.UIViewConfigurationAgent
                    }
                },
            UIViewDataFilters = new List<UIViewDataFilter>
                {
                    new UIViewDataFilter
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = "IssueDataFilter",
                        Value = BaseUIViewData.UIViewDataFilter
                    }
                },
            UserIdentityId = null,
            ViewCode = $"ReportGridIssues{reportId.ToString().Replace("-", "_")}",
            ViewType = UIViewType.Grid,
            DefaultCode = Guid.NewGuid(),
            IsPredefined=true
        };
    }
}
