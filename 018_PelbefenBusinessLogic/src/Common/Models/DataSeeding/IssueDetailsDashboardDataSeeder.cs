/*
 * Seeds the issue-details dashboards for the HelpDesk module. It creates one widget definition per
 * panel type, then an agent and a client default dashboard for each of three issue types:
 * Incident, Task and Request. SeedDataAsync builds and stores every definition first. It then
 * builds each dashboard, fills its Widgets list with placements that point at those definitions by
 * Id, and stores it, and a single CommitAsync follows all of the adds. Four local functions close
 * over the context, so every entity they build gets its DralaDexId. GetDefaultDimmensions reads
 * back the panel type that NewDef serialized into a definition's Parameters.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Dashboards;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueDetailsDashboardDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Indexer initializers mean a repeated key would silently replace the earlier entry
            // rather than throw. Each of the 22 panel types appears once, and each NewDef call
            // repeats its key as the first argument so the stored Parameters match the key. Titles
            // are passed in English, Polish, German, Spanish order.
            var definitions = new Dictionary<IssuePanelType, WidgetDefinition>
            {
                [IssuePanelType.GeneralParameters] = NewDef(
                    IssuePanelType.GeneralParameters, "General parameters", "Parametry podstawowe", "Allgemeine Parameter", "Parámetros generales"),

                [IssuePanelType.Description] = NewDef(
                    IssuePanelType.Description, "Description", "Opis", "Beschreibung", "Descripción"),

                [IssuePanelType.SlaProgress] = NewDef(
                    IssuePanelType.SlaProgress, "SLA progress", "Postęp SLA", "SLA-Fortschritt", "Progreso del SLA"),

                [IssuePanelType.Comments] = NewDef(
                    IssuePanelType.Comments, "Comments", "Komentarze", "Kommentare", "Comentarios"),
                
                [IssuePanelType.SlaHistory] = NewDef(
                    IssuePanelType.SlaHistory, "SLA history", "Historia SLA", "SLA-Geschichte", "Historial de SLA"),

                [IssuePanelType.Attachments] = NewDef(
                    IssuePanelType.Attachments, "Attachments", "Załączniki", "Anhänge", "Adjuntos"),

                [IssuePanelType.Documents] = NewDef(
                    IssuePanelType.Documents, "Documents", "Dokumenty", "Unterlagen", "Documentos"),

                [IssuePanelType.ConnectedPeople] = NewDef(
                    IssuePanelType.ConnectedPeople, "Connected people", "Powiązane osoby", "Vernetzte Menschen", "Personas conectadas"),

                [IssuePanelType.ConnectedTickets] = NewDef(
                    IssuePanelType.ConnectedTickets, "Connected tickets", "Połączone zgłoszenia", "Verbundene Probleme", "Tickets conectados"),

                [IssuePanelType.ConfigurationItems] = NewDef(
                    IssuePanelType.ConfigurationItems, "Configuration items", "Elementy konfiguracyjne", "Konfigurationselemente", "Elementos de configuración"),

                [IssuePanelType.Attributes] = NewDef(
                    IssuePanelType.Attributes, "Attributes", "Atrybuty", "Attribute", "Atributos"),

                [IssuePanelType.History] = NewDef(
                    IssuePanelType.History, "History", "Historia", "Geschichte", "Historial"),

                [IssuePanelType.Subcontractors] = NewDef(
                    IssuePanelType.Subcontractors, "Subcontractors", "Podwykonawcy", "Subunternehmer", "Subcontratistas"),

                [IssuePanelType.Tasks] = NewDef(
                    IssuePanelType.Tasks, "Tasks", "Zadania", "Aufgaben", "Tareas"),

                [IssuePanelType.RelatedOrganizations] = NewDef(
                    IssuePanelType.RelatedOrganizations, "Related organizations", "Powiązane organizacje", "Verwandte Organisationen", "Organizaciones relacionadas"),

                [IssuePanelType.CostCenters] = NewDef(
                    IssuePanelType.CostCenters, "Cost centers", "Centra kosztów", "Kostenstellen", "Centros de costos"),

                [IssuePanelType.Worklog] = NewDef(
                    IssuePanelType.Worklog, "Worklog", "Dziennik pracy", "Arbeitsprotokoll", "Registro de trabajo"),

                [IssuePanelType.Solutions] = NewDef(
                    IssuePanelType.Solutions, "Solutions", "Rozwiązania", "Lösungen", "Soluciones"),

                [IssuePanelType.WorkflowStages] = NewDef(
                    IssuePanelType.WorkflowStages, "Workflow stages", "Etapy obiegu", "Workflow-Stufen", "Etapas del flujo de trabajo"),

                [IssuePanelType.Assets] = NewDef(
                    IssuePanelType.Assets, "Assets", "Zasoby", "Vermögenswerte", "Activos"),

                [IssuePanelType.Acceptance] = NewDef(
                    IssuePanelType.Acceptance, "Acceptance", "Akceptacje", "Annahme", "Aceptación"),

                [IssuePanelType.Checklist] = NewDef(
                    IssuePanelType.Checklist, "Checklist", "Checklista", "Checkliste", "Lista de verificación")

            };

            // Every definition is stored, including ones no seeded dashboard places: SlaHistory,
            // Documents, ConfigurationItems, Subcontractors, RelatedOrganizations, CostCenters,
            // WorkflowStages, Assets and Checklist.
            foreach (var def in definitions.Values)
                await context.WidgetDefinitionRepository.AddAsync(def);

            // AGENT — Incident
            var agIncident = NewAgent(IssueTypeCode.Incident);
            // Arguments are X, Y, Width, Height. X is 0 throughout and Y counts 0, 1, 2… in list
            // order, so inserting a panel means renumbering the Y values after it. For example,
            // Comments sits at Y 5 with width 4 and height 7, and History closes the list at Y 10
            // with width 8. Looking up a panel type missing from the dictionary would throw
            // KeyNotFoundException.
            agIncident.Widgets.AddRange(
            [
                NewWidget(definitions[IssuePanelType.GeneralParameters], 0,0,2,3),
                NewWidget(definitions[IssuePanelType.Description], 0,1,4,3),
                NewWidget(definitions[IssuePanelType.SlaProgress], 0,2,2,2),
                NewWidget(definitions[IssuePanelType.ConnectedPeople], 0,3,2,4),
                NewWidget(definitions[IssuePanelType.Attributes], 0,4,2,3),
                NewWidget(definitions[IssuePanelType.Comments], 0,5,4,7),
                NewWidget(definitions[IssuePanelType.Attachments], 0,6,2,2),
                NewWidget(definitions[IssuePanelType.Acceptance], 0,7,2,2),
                NewWidget(definitions[IssuePanelType.Worklog], 0,8,2,2),
                NewWidget(definitions[IssuePanelType.Tasks], 0,9,2,2),
                NewWidget(definitions[IssuePanelType.History], 0,10,8,4)
            ]);
            // The dashboard is added only after its Widgets list is filled, so the placements go
            // in with it.
            await context.DashboardRepository.AddAsync(agIncident);

            // CLIENT — Incident
            var clIncident = NewClient(IssueTypeCode.Incident);
            // The client layout drops SlaProgress, Acceptance, Worklog, Tasks and History and adds
            // ConnectedTickets at Y 6. It shortens Comments to height 5 and Attachments to height
            // 1, and Y is renumbered 0 to 6 to stay consecutive.
            clIncident.Widgets.AddRange(
            [
                NewWidget(definitions[IssuePanelType.GeneralParameters], 0,0,2,3),
                NewWidget(definitions[IssuePanelType.Description], 0,1,4,3),
                NewWidget(definitions[IssuePanelType.ConnectedPeople], 0,2,2,4),
                NewWidget(definitions[IssuePanelType.Attributes], 0,3,2,3),
                NewWidget(definitions[IssuePanelType.Comments], 0,4,4,5),
                NewWidget(definitions[IssuePanelType.Attachments], 0,5,2,1),
                NewWidget(definitions[IssuePanelType.ConnectedTickets], 0,6,2,2),
            ]);
            await context.DashboardRepository.AddAsync(clIncident);

            // AGENT — Task
            var agTask = NewAgent(IssueTypeCode.Task);
            // Same as the Incident agent layout, except that Solutions is inserted at Y 9 with
            // height 1, Tasks shrinks to height 1 at Y 10, and History moves to Y 11.
            agTask.Widgets.AddRange(
            [
                NewWidget(definitions[IssuePanelType.GeneralParameters], 0,0,2,3),
                NewWidget(definitions[IssuePanelType.Description], 0,1,4,3),
                NewWidget(definitions[IssuePanelType.SlaProgress], 0,2,2,2),
                NewWidget(definitions[IssuePanelType.ConnectedPeople], 0,3,2,4),
                NewWidget(definitions[IssuePanelType.Attributes], 0,4,2,3),
                NewWidget(definitions[IssuePanelType.Comments], 0,5,4,7),
                NewWidget(definitions[IssuePanelType.Attachments], 0,6,2,2),
                NewWidget(definitions[IssuePanelType.Acceptance], 0,7,2,2),
                NewWidget(definitions[IssuePanelType.Worklog], 0,8,2,2),
                NewWidget(definitions[IssuePanelType.Solutions], 0,9,2,1),
                NewWidget(definitions[IssuePanelType.Tasks], 0,10,2,1),
                NewWidget(definitions[IssuePanelType.History], 0,11,8,4),
            ]);
            await context.DashboardRepository.AddAsync(agTask);

            // CLIENT — Task
            var clTask = NewClient(IssueTypeCode.Task);
            // Same placements as the client Incident dashboard; each NewWidget call makes a fresh
            // Id, so no widget entity is shared between dashboards.
            clTask.Widgets.AddRange(
            [
                NewWidget(definitions[IssuePanelType.GeneralParameters], 0,0,2,3),
                NewWidget(definitions[IssuePanelType.Description], 0,1,4,3),
                NewWidget(definitions[IssuePanelType.ConnectedPeople], 0,2,2,4),
                NewWidget(definitions[IssuePanelType.Attributes], 0,3,2,3),
                NewWidget(definitions[IssuePanelType.Comments], 0,4,4,5),
                NewWidget(definitions[IssuePanelType.Attachments], 0,5,2,1),
                NewWidget(definitions[IssuePanelType.ConnectedTickets], 0,6,2,2),
            ]);
            await context.DashboardRepository.AddAsync(clTask);

            // AGENT — Request
            var agRequest = NewAgent(IssueTypeCode.Request);
            // Same twelve placements as the agent Task dashboard.
            agRequest.Widgets.AddRange(
            [
                NewWidget(definitions[IssuePanelType.GeneralParameters], 0,0,2,3),
                NewWidget(definitions[IssuePanelType.Description], 0,1,4,3),
                NewWidget(definitions[IssuePanelType.SlaProgress], 0,2,2,2),
                NewWidget(definitions[IssuePanelType.ConnectedPeople], 0,3,2,4),
                NewWidget(definitions[IssuePanelType.Attributes], 0,4,2,3),
                NewWidget(definitions[IssuePanelType.Comments], 0,5,4,7),
                NewWidget(definitions[IssuePanelType.Attachments], 0,6,2,2),
                NewWidget(definitions[IssuePanelType.Acceptance], 0,7,2,2),
                NewWidget(definitions[IssuePanelType.Worklog], 0,8,2,2),
                NewWidget(definitions[IssuePanelType.Solutions], 0,9,2,1),
                NewWidget(definitions[IssuePanelType.Tasks], 0,10,2,1),
                NewWidget(definitions[IssuePanelType.History], 0,11,8,4),
            ]);
            await context.DashboardRepository.AddAsync(agRequest);

            // CLIENT — Request
            var clRequest = NewClient(IssueTypeCode.Request);
            // Same seven placements as the other two client dashboards.
            clRequest.Widgets.AddRange(
            [
                NewWidget(definitions[IssuePanelType.GeneralParameters], 0,0,2,3),
                NewWidget(definitions[IssuePanelType.Description], 0,1,4,3),
                NewWidget(definitions[IssuePanelType.ConnectedPeople], 0,2,2,4),
                NewWidget(definitions[IssuePanelType.Attributes], 0,3,2,3),
                NewWidget(definitions[IssuePanelType.Comments], 0,4,4,5),
                NewWidget(definitions[IssuePanelType.Attachments], 0,5,2,1),
                NewWidget(definitions[IssuePanelType.ConnectedTickets], 0,6,2,2),
            ]);
            await context.DashboardRepository.AddAsync(clRequest);

            // Runs once after every AddAsync above, so the definitions and the dashboards that
            // reference them by DefinitionId go through one commit call.
            await context.CommitAsync();

            // ---------------------
            // Helper methods
            // ---------------------

            WidgetDefinition NewDef(
                IssuePanelType type,
                string titleEn, string titlePl, string titleDe, string titleEs)
            {
                // The Id is generated here, which lets NewWidget copy it into DefinitionId before
                // anything is committed. The translation key comes from the enum name, so
                // IssuePanelType.Comments gives WidgetDefinition_Comments. Parameters holds the
                // JSON of WidgetIssueDetailsPanelParameters for that type, which
                // GetDefaultDimmensions reads back.
                return new WidgetDefinition
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Type = "IssueDetailsPanelWidget",
                    Title = Translation.CreateSystem($"WidgetDefinition_{type}", titleEn, titlePl, titleDe, titleEs),
                    Parameters = JsonConvert.SerializeObject(new WidgetIssueDetailsPanelParameters(type)),
                    IsUser = false,
                };
            }

            // Agent template: IsAgent is true and IsUser false, it is flagged default for the
            // HelpDesk module, and it is keyed by the issue type Guid in SystemTypeCode. Widgets
            // starts as an empty list so the caller can AddRange into it.
            Dashboard NewAgent(Guid typeCode) => new()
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
                SystemTypeCode = typeCode
            };

            // Mirrors NewAgent with the two flags inverted (IsAgent false, IsUser true) and the
            // client name and description. SystemTypeCode plus these flags distinguish the six
            // seeded dashboards.
            Dashboard NewClient(Guid typeCode) => new()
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
                SystemTypeCode = typeCode
            };

            // Only the definition's Id is copied into the placement, not the definition object.
            DashboardWidget NewWidget(WidgetDefinition definition, int x, int y, int width, int height) => new()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                DefinitionId = definition.Id,
                X = x,
                Y = y,
                Width = width,
                Height = height
            };
        }

        /// <summary>
        /// Takes a definition whose Parameters were written by NewDef and returns the default width
        /// and height that WidgetType gives for its panel type.
        /// </summary>
        internal static (int Width, int Height) GetDefaultDimmensions(WidgetDefinition widget)
        {
            // Reverses the serialization done in NewDef. Text that isn't valid JSON makes
            // DeserializeObject throw, and a JSON null yields a null object.
            var parameters = JsonConvert.DeserializeObject<WidgetIssueDetailsPanelParameters>(widget.Parameters);
            return WidgetType.GetDefaultDimmensions(parameters.PanelType);
        }
    }
}
