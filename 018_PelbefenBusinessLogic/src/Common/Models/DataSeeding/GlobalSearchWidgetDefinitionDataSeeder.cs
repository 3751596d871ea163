/*
 * Adds a single dashboard widget definition of type IssuesGlobalSearch, flagged for users, with
 * empty JSON parameters and a four-language title, then commits it.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.Translations;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the dashboard widget definition for global issue search.
/// </summary>
public class GlobalSearchWidgetDefinitionDataSeeder : IDataSeeder
{
    /// <inheritdoc />
    public async Task SeedDataAsync(DAOContext context)
    {
        // Parameters holds an empty JSON object rather than null, and the Id is freshly generated,
        // so each run inserts another definition.
        var definition = new WidgetDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Type = "IssuesGlobalSearch",
            IsUser = true,
            Parameters = "{}",
            Title = Translation.CreateSystem(
                "WidgetDefinition_IssuesGlobalSearch_Title",
                "Ticket search",
                "Wyszukiwanie zgłoszeń",
                "Problemsuche",
                "Búsqueda de tickets")
        };

        await context.WidgetDefinitionRepository.AddAsync(definition);
        await context.CommitAsync();
    }
}
