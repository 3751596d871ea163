/*
 * Registers one widget definition for a panel that gives quick access to recently used issue
 * categories, and saves it with one commit. The definition belongs to the context's DralaDexId and
 * is flagged as a user widget. It has empty JSON parameters and a system translation of its title
 * with four language texts.
 */
using Pelbefen.Domain.Entities.Translations;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DashboardIssueCategoryQuickAccessDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DataAccess.Core.Context.DAOContext context)
    {
        // Nothing checks for an existing definition, so each run adds another one with a fresh Id.
        var definition = CreateWidgetDefinition(context);
        await context.WidgetDefinitionRepository.AddAsync(definition);
        await context.CommitAsync();
    }

    private static Domain.Entities.Dashboards.WidgetDefinition CreateWidgetDefinition(DataAccess.Core.Context.DAOContext context) => new()
    {
        Id = Guid.NewGuid(),
        DralaDexId = context.DralaDexId,
        Type = "IssueCategoryQuickAccessNavigationPanelWidget",
        Title = Translation.CreateSystem("WidgetDefinition_IssueCategoryQuickAccessNavigationPanel_Title",  "Quick access to recently used issue categories", "Szybki dostęp do ostatnio używanych kategorii", "Schneller Zugriff auf zuletzt verwendete Problemkategorien", "Acceso rápido a categorías de incidencias usadas recientemente"),
        Parameters = "{}",
        IsUser = true
    };
}
