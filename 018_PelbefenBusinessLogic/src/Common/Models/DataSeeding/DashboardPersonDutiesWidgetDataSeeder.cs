/*
 * Registers one widget definition for staff duties, tied to the context's DralaDexId, and saves it
 * with one commit. It is a user widget with empty JSON parameters and a system-translated title.
 */
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.Translations;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DashboardPersonDutiesWidgetDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DataAccess.Core.Context.DAOContext context)
    {
        var widgetDefinition = CreateWidgetDefinition(context);

        // Each run adds a new definition with a new Guid, because no lookup for an existing one is
        // made.
        await context.WidgetDefinitionRepository.AddAsync(widgetDefinition);
        await context.CommitAsync();
    }

    private static WidgetDefinition CreateWidgetDefinition(DataAccess.Core.Context.DAOContext context) => new()
    {
        Id = Guid.NewGuid(),
        DralaDexId = context.DralaDexId,
        Type = "PersonDutyWidget",
        Title = Translation.CreateSystem("WidgetDefinition_PersonDuty_Title",  "Staff duties", "Bieżące dyżury", "Aktuelle Aufgaben", "Funciones del personal"),
        Parameters = "{}",
        IsUser = true
    };
}
