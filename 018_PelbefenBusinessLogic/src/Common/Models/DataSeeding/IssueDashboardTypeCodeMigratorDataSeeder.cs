/*
 * Rewrites each default HelpDesk dashboard's SystemTypeCode from an issue type's system code to
 * that issue type's Id. Dashboards are matched to issue types through the shared system code.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Domain.Entities.Dashboards;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
	public class IssueDashboardTypeCodeMigratorDataSeeder : IDataSeeder
	{
		public async Task SeedDataAsync(DAOContext context)
		{
			var issueTypes = (await context.IssueTypeRepository.GetAllAsync()).Data;
			var defaultDashboards = (await context.DashboardRepository.GetAllAsync())
				.Data
				.Where(x => x.IsDefault && x.Module == Pelbefen.Shared.Common.MHModule.HelpDesk && x.SystemTypeCode.HasValue)
				.ToList();

			foreach(Dashboard dasboard in defaultDashboards)
			{
				// A dashboard with no issue type sharing its system code is left unchanged and not
				// edited.
				var issueType = issueTypes.FirstOrDefault(x => x.SystemTypeCode == dasboard.SystemTypeCode);
				if (issueType != null)
				{
					dasboard.SystemTypeCode = issueType.Id;
					await context.DashboardRepository.EditAsync(dasboard);
				}
			}
			// All edited dashboards are saved together in one commit.
			await context.CommitAsync();
		}
	}
}
