/*
 * Configures the grid of scheduled agent task logs. It fetches rows by Ajax from GetAgentTaskLogs,
 * can narrow them by agent or by scheduled task through route data, and shows a localized status
 * dropdown column.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentTaskScheduledLog
{
    public class AgentTaskScheduledLogGridVM : GridReportVM<AgentTaskScheduledLogVM>
    {
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;

        public AgentTaskScheduledLogGridVM(IStringLocalizer<SharedResource> sharedLocalizer, Guid? agentId = null, Guid? agentTaskScheduledId = null)
            : base("AgentTaskScheduledLogGrid")
        {
            this.sharedLocalizer = sharedLocalizer;
            this.DataSource = new AjaxGridDataSource("GetAgentTaskLogs", "AgentTaskScheduledLog");
            // The as-cast relies on DataSource returning the AjaxGridDataSource assigned just
            // above.
            var ds = DataSource as AjaxGridDataSource;
            if (agentId.HasValue)
                ds!.RouteData.TryAdd("agentId", agentId.Value);
            if (agentTaskScheduledId.HasValue)
                ds!.RouteData.TryAdd("agentTaskScheduledId", agentTaskScheduledId.Value);
            this.Maximize = true;
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Id").Hide();
            yield return new GridDataColumn("AgentName").Titled("Agent name").AddOperator(Kendo.Mvc.FilterOperator.Contains).Template("nullableRefTemplate");
            // Status options come from the enum's localized select list, bound by Value and Text.
            yield return new GridForeignColumn("Status", new SelectList(sharedLocalizer.GetEnumSelectList<AgentTaskLogStatus>(), "Value", "Text"));
            yield return new GridActionColumn().AddAction(new GridReadAction());
        }
    }
}
