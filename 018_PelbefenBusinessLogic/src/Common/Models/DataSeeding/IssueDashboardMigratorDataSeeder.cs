/*
 * Re-packs widgets on HelpDesk dashboards whose system type is Incident, Request or Task into an
 * 8-column grid. Widgets are placed one at a time, top to bottom, each in the first free spot
 * scanning right and then down.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Kendo.Mvc.UI;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
	public class IssueDashboardMigratorDataSeeder : IDataSeeder
	{
		public async Task SeedDataAsync(DAOContext context)
		{
			// Widgets are eager-loaded so the layout loop can read them, and the module and type
			// filter runs in memory after loading.
			var dashboards = (await context.DashboardRepository.GetAllAsync(new DataQuery().AddWith("Widgets"))).Data.Where(x => x.Module == MHModule.HelpDesk && (x.SystemTypeCode == IssueTypeCode.Incident || x.SystemTypeCode == IssueTypeCode.Request || x.SystemTypeCode == IssueTypeCode.Task));
			foreach(Dashboard dashboard in dashboards)
			{
				int columns = 8;
				var placedWidgets = new List<DashboardWidget>();
				// Handling widgets in their old Y order keeps higher widgets ahead of lower ones
				// in the new layout.
				foreach (var widget in dashboard.Widgets.OrderBy(x => x.Y))
				{
					widget.X = 0;
					widget.Y = 0;

					// find widget next to a placed widget
					while (placedWidgets.Any(x => x.DoesOverlap(widget)))
					{
						// A widget that overlaps and whose right edge reaches column 8 goes to the
						// next row. E.g. a width-4 widget at X=4 gives 4+4=8, so it wraps to X=0
						// on the next row rather than trying X=5.
						if (widget.X + widget.Width >= columns)
						{
							widget.Y++;
							widget.X = 0;
						}
						else
						{
							widget.X++;
						}
					}

					placedWidgets.Add(widget);
				}
				await context.DashboardRepository.EditAsync(dashboard);
			}
			// Each dashboard is marked edited in the loop, and all are saved in one commit at the
			// end.
			await context.CommitAsync();
		}
	}
}
