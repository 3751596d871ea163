/*
 * Scales the widget layout of user-created dashboards by two in each dimension, so that each grid
 * cell of the old layout becomes a two-by-two block. All dashboards are loaded with their widgets
 * and the qualifying ones are edited one at a time. A single commit at the end saves all of them.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DashboardIncreseColumnAndRowCountDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var dashboards = (await context.DashboardRepository.GetAllAsync(new DataQuery().AddWith("Widgets"))).Data;

        foreach (var dashboard in dashboards)
        {
            // Dashboards that carry a system type code keep their layout.
            if (dashboard.SystemTypeCode != null) continue;

            // If any widget ends past column 10, the whole dashboard is skipped. For example, X 4
            // with Width 7 ends at 11. A widget at X 3 with Width 2 passes and becomes X 6 with
            // Width 4.
            if (dashboard.Widgets.Any(widget => (widget.X + widget.Width) > 10)) continue;

            // Double the grid size: first column => first two columns, second column => second two columns, etc.
            foreach (var widget in dashboard.Widgets)
            {
                widget.X = widget.X * 2;
                widget.Y = widget.Y * 2;
                widget.Width = widget.Width * 2;
                widget.Height = widget.Height * 2;
            }

            await context.DashboardRepository.EditAsync(dashboard);
        }

        await context.CommitAsync();
    }
}
