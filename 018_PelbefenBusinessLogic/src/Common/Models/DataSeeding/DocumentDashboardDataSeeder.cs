/*
 * Seeds a new default agent dashboard for the DocumentManagement module, holding one navigation
 * panel widget. SeedDataAsync first sets SystemTypeCode to Guid.Empty on every dashboard already
 * returned for that module. It then adds a new widget definition and builds the dashboard with a
 * single placement that points at that definition by Id. Finally it adds the dashboard and commits
 * once. The private factories read the context only to copy its DralaDexId onto each new entity.
 */
using Pelbefen.BusinessLogic.Common;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Dashboards;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DocumentDashboardDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        //Remove the default flag from the existing default dashboards
        var existingDashboards = (await context.DashboardRepository.GetAllForModule(MHModule.DocumentManagement, new DataQuery())).Data;
        // Each dashboard from the module query is edited here, before anything new is added, so
        // the new dashboard built below is never part of this loop; the single CommitAsync at the
        // end follows these edits.
        foreach (var dashboard in existingDashboards)
        {
            dashboard.SystemTypeCode = Guid.Empty;
            await context.DashboardRepository.EditAsync(dashboard);
        }

        // The definition gets its Id inside CreateNavPanelWidget, and the placement below reads
        // widget.Id, so the definition has to be built before the dashboard widget.
        var widget = CreateNavPanelWidget(in context);
        await context.WidgetDefinitionRepository.AddAsync(widget);

        var agentDashboard = GetAgentDashboard(in context);
        // The placement sits at grid cell (0,0) and spans 6 columns by 4 rows; it is linked to the
        // definition only through DefinitionId.
        agentDashboard.Widgets.Add(GetWidget(widget.Id, 0, 0, 6, 4, in context));

        await context.DashboardRepository.AddAsync(agentDashboard);
        await context.CommitAsync();
    }

    private static Dashboard GetAgentDashboard(in DAOContext context)
    {
        return new Dashboard()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = "Default Agent Template",
            Description = "Default Agent",
            IsDefault = true,
            IsAgent = true,
            IsUser = false,
            Widgets = new List<DashboardWidget>(),
            Module = MHModule.DocumentManagement,
            DefaultCode = Guid.NewGuid()
        };
    }

    private static DashboardWidget GetWidget(Guid widgetId, int x, int y, int width, int height, in DAOContext context)
    {
        return new()
        {
            DralaDexId = context.DralaDexId,
            DefinitionId = widgetId,
            X = x,
            Y = y,
            Width = width,
            Height = height,
        };
    }

    /// <summary>
    /// Parameters is an empty JSON object, so this widget carries no settings; its title is a
    /// system translation keyed by a fixed name, with texts in four languages.
    /// </summary>
    private static WidgetDefinition CreateNavPanelWidget(in DAOContext context)
    {
        return new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Type = "DocumentManagementNavigationPanelWidget",
            Title = Translation.CreateSystem("WidgetDefinition_DocumentManagementNavigationPanel_Title", "Document Management Navigation", "Nawigacja dokumenty", "Dokumentenmanagement-Navigation", "Navegación de gestión de documentos"),
            Parameters = "{}",
            IsUser = true
        };
    }
}
