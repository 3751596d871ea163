/*
 * Describes a grid of agent task action log entries whose rows are loaded by Ajax from the
 * GetAgentTaskActions action of the AgentTaskScheduledLog controller. The constructor fixes that
 * data source and adds optional log and scheduled-task ids as route values, which narrow the
 * request. GetColumns then yields the columns, adding an agent column only when showAgent was set.
 * The stored shared localizer supplies localized names for the status filter list.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Utilities.Extensions;
using Kendo.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.AgentsInventory;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentTaskScheduledLog
{
    public class AgentTaskScheduledActionLogGridVM : GridReportVM<AgentTaskScheduledLogActionVM>
    {
        private readonly IStringLocalizer<Pelbefen.Web.Console.Models.SharedResource> sharedLocalizer;
        private readonly bool showAgent;

        /// <summary>
        /// Both ids default to null, so if neither is given no route value is added and the request
        /// carries no id.
        /// </summary>
        public AgentTaskScheduledActionLogGridVM(IStringLocalizer<Pelbefen.Web.Console.Models.SharedResource> sharedLocalizer, Guid? logId = null, Guid? agentTaskScheduledId = null, bool showAgent = false) : base("AgentTaskScheduledActionLogGrid") {

            this.sharedLocalizer = sharedLocalizer;
            this.showAgent = showAgent;
            this.DataSource = new AjaxGridDataSource("GetAgentTaskActions", "AgentTaskScheduledLog", null, "");
            // The cast only works because the line above has just assigned an AjaxGridDataSource;
            // RouteData is reached through that concrete type.
            var dataSource = (AjaxGridDataSource)this.DataSource;
            if (logId != null)
            {
                // Only ids that were passed are sent, as the plain Guid value.
                dataSource.RouteData.TryAdd("logId", logId.Value);
            }
            if (agentTaskScheduledId != null)
            {
                dataSource.RouteData.TryAdd("agentTaskScheduledId", agentTaskScheduledId.Value);
            }
            // The grid is set to show maximized.
            this.Maximize = true;
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(AgentTaskScheduledLogActionVM.Id)).Hide();
            // nameof gives only the last identifier, so this path reads
            // AgentActionDefinition.Name. Filtering uses Contains, so a search matches any part of
            // the action name.
            yield return new GridDataColumn(nameof(AgentTaskScheduledLogActionVM.AgentActionDefinition) + "." + nameof(AgentTaskScheduledLogActionVM.AgentActionDefinition.Name)).Titled("Action").AddOperator(FilterOperator.Contains).Titled("Action").Template("nullableRefTemplate");
            // The agent column appears only when showAgent was true at construction, which changes
            // the column count by one.
            if (this.showAgent)
            {
                yield return new GridDataColumn(nameof(AgentTaskScheduledLogActionVM.AgentTaskScheduledLog) + "." + nameof(AgentTaskScheduledLogActionVM.AgentTaskScheduledLog.AgentName)).Titled("Agent");
            }
            // Status is filtered and shown through a select list of AgentTaskLogStatus values
            // localized with sharedLocalizer, with Value as key and Text as label.
            yield return new GridForeignColumn(nameof(AgentTaskScheduledLogActionVM.Status), new SelectList(EnumExtensions.GetEnumSelectList<AgentTaskLogStatus>(this.sharedLocalizer),"Value","Text"));
            yield return new GridDataColumn(nameof(AgentTaskScheduledLogActionVM.DurationInMilliseconds));
            yield return new GridDataColumn(nameof(AgentTaskScheduledLogActionVM.ExitCode));
            yield return new GridDataColumn(nameof(AgentTaskScheduledLogActionVM.DomainName));
            yield return new GridDataColumn(nameof(AgentTaskScheduledLogActionVM.UserAccount));
            yield return new GridDataColumn(nameof(AgentTaskScheduledLogActionVM.StandardOutput));
            yield return new GridDataColumn(nameof(AgentTaskScheduledLogActionVM.ErrorOutput));
        }
    }
}
