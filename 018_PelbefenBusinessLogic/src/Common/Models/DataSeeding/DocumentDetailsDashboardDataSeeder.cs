/*
 * Seeds the document details panels and a default agent dashboard for the DocumentManagement
 * module. SeedDataAsync builds one widget definition per listed DocumentPanelType, each storing
 * its panel type as JSON in Parameters and a system translation of its title. It adds all eight,
 * then places three of them (Attributes, Attachments, History) on a new dashboard and commits
 * once. GetPanelDimensions reads the panel type back out of a definition's Parameters to look up
 * default dimensions, so it depends on the JSON shape that CreatePanelWidget writes.
 */
using Pelbefen.BusinessLogic.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Dashboards;
using Pelbefen.Shared.Dashboards.Widgets;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DocumentDetailsDashboardDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Keying the definitions by panel type lets the layout below pick each one by type; every
        // value already carries its own new Id. A repeated key in this initializer would throw
        // ArgumentException at run time.
        var definitions = new Dictionary<DocumentPanelType, WidgetDefinition>()
        {
            { DocumentPanelType.GeneralParameters, CreatePanelWidget(DocumentPanelType.GeneralParameters, "General parameters", "Parametry podstawowe", "Allgemeine Parameter", "Parámetros generales", in context) },
            { DocumentPanelType.Attachments, CreatePanelWidget(DocumentPanelType.Attachments, "Attachments", "Załączniki", "Anhänge", "Adjuntos", in context) },
            { DocumentPanelType.Documents, CreatePanelWidget(DocumentPanelType.Documents, "Documents", "Dokumenty", "Unterlagen", "Documentos", in context) },
            { DocumentPanelType.People, CreatePanelWidget(DocumentPanelType.People, "Connected people", "Powiązane osoby", "Vernetzte Menschen", "Personas relacionadas", in context) },
            { DocumentPanelType.Organizations, CreatePanelWidget(DocumentPanelType.Organizations, "Organizations", "Organizacje", "Organisationen", "Organizaciones", in context) },
            { DocumentPanelType.CostCenters, CreatePanelWidget(DocumentPanelType.CostCenters, "Cost centers", "Centra kosztów", "Kostenstellen", "Centros de costos", in context) },
            { DocumentPanelType.Attributes, CreatePanelWidget(DocumentPanelType.Attributes, "Attributes", "Atrybuty", "Attribute", "Atributos", in context) },
            { DocumentPanelType.History, CreatePanelWidget(DocumentPanelType.History, "History", "Historia", "Geschichte", "Historial", in context) }
        };

        // All eight definitions are added, including the five that get no placement on the
        // dashboard built here.
        foreach (var definition in definitions.Values)
        {
            await context.WidgetDefinitionRepository.AddAsync(definition);
        }

        // Passing null leaves SystemTypeCode empty, so this dashboard is not tied to any type
        // code.
        var agentDashboard = CreateDashboard(null, in context);
        // Grid layout: Attributes at (0,0) and Attachments at (4,0), each 4 wide and 3 high, sit
        // side by side on the top row and cover columns 0 to 7. History starts at row 3, directly
        // under them, and is 8 wide by 4 high, so it spans the same width.
        var widgets = new DashboardWidget[]
        {
            CreateDashboardWidget(definitions[DocumentPanelType.Attributes], 0, 0, 4, 3, in context),
            CreateDashboardWidget(definitions[DocumentPanelType.Attachments], 4, 0, 4, 3, in context),
            CreateDashboardWidget(definitions[DocumentPanelType.History], 0, 3, 8, 4, in context)
        };
        agentDashboard.Widgets.AddRange(widgets);

        await context.DashboardRepository.AddAsync(agentDashboard);
        await context.CommitAsync();
    }

    /// <summary>
    /// Round-trips the Parameters JSON. A definition that CreatePanelWidget built for Attachments
    /// deserializes back to parameters whose PanelType is Attachments, and
    /// WidgetType.GetDefaultDimmensions maps that type to a width and height.
    /// </summary>
    internal static (int Width, int Height) GetPanelDimensions(WidgetDefinition widget)
    {
        var p = Newtonsoft.Json.JsonConvert.DeserializeObject<WidgetDocumentDetailsPanelParameters>(widget.Parameters);

        return WidgetType.GetDefaultDimmensions(p.PanelType);
    }

    private static WidgetDefinition CreatePanelWidget(DocumentPanelType type, string titleEn, string titlePl, string titleDe, string titleEs, in DAOContext context)
    {
        // The translation key embeds the enum name, so History gives
        // WidgetDefinition_Document_History. Parameters holds the serialized panel type that
        // GetPanelDimensions later reads back. IsUser is false here, unlike the navigation panel
        // definition.
        return new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Type = "DocumentDetailsPanelWidget",
            Title = Translation.CreateSystem($"WidgetDefinition_Document_{type}", titleEn, titlePl, titleDe, titleEs),
            Parameters = Newtonsoft.Json.JsonConvert.SerializeObject(new WidgetDocumentDetailsPanelParameters(type)),
            IsUser = false
        };
    }

    /// <summary>
    /// typeCode goes straight into SystemTypeCode; UserIdentityId is null, so no user owns the
    /// dashboard.
    /// </summary>
    private static Dashboard CreateDashboard(Guid? typeCode, in DAOContext context)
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
            SystemTypeCode = typeCode,
            UserIdentityId = null
        };
    }

    /// <summary>
    /// Links the placement to its definition through definition.Id and, unlike GetWidget in the
    /// navigation seeder, also gives the placement its own new Id.
    /// </summary>
    private static DashboardWidget CreateDashboardWidget(WidgetDefinition definition, int x, int y, int width, int height, in DAOContext context)
    {
        return new DashboardWidget()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            DefinitionId = definition.Id,
            X = x,
            Y = y,
            Width = width,
            Height = height,
        };
    }
}
