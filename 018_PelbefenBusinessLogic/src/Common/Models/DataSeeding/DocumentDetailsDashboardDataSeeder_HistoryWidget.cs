/*
 * Implements IDataSeeder with an empty SeedDataAsync, so running this seeder completes at once and
 * changes nothing in the context.
 */
using Pelbefen.BusinessLogic.Common;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Dashboards;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DocumentDetailsDashboardDataSeeder_HistoryWidget : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
    }
}
