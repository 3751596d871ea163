/*
 * Defines the grid of scheduled agent tasks. Its rows load by Ajax from the AllForGrid action of
 * the AgentTaskDefinition controller, and its columns bind to AgentTaskScheduledInlineVM. The
 * constructor keeps the localizer for column titles and action labels and builds the status list,
 * so GetColumns depends on the constructor having run. Rows can only be viewed here, with a single
 * Logs action per row.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.Console.Models.AgentInventory.AgentTaskScheduled;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
namespace Pelbefen.Web.Console.Models.AgentInventory.AgentTaskDefinition
{
    public class AgentTaskScheduledGridVM : GridReportVM<AgentTaskScheduledInlineVM>
    {
        private readonly IStringLocalizer _localizer;
        private SelectList _statuses;
        public AgentTaskDefinitionType Type { get; set; }
        public AgentTaskScheduledGridVM(AgentTaskDefinitionType type, IStringLocalizer localizer) : base("AgentTaskScheduledGrid")
        {
            // The data source is set in the constructor, so each instance starts with a fresh
            // source and no route values.
            DataSource = new AjaxGridDataSource("AllForGrid", "AgentTaskDefinition");
            Type = type;
            _localizer = localizer;
            // Only Queued and Finished are listed. Values are the enum's int codes as strings, and
            // texts come from the localizer using each enum member name as the key.
            _statuses = new SelectList(new List<SelectListItem>
            {
                new SelectListItem
                {
                    Value = ((int)AgentTaskScheduledStatus.Queued).ToString(),
                    Text = localizer[AgentTaskScheduledStatus.Queued.ToString()].Value
                },
                new SelectListItem
                {
                    Value = ((int)AgentTaskScheduledStatus.Finished).ToString(),
                    Text = localizer[AgentTaskScheduledStatus.Finished.ToString()].Value,
                }
            }, "Value", "Text");
        }
        /// <summary>
        /// The task path column gets a localized title. The others keep their default titles, and
        /// the dates use the short date-time format.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("AgentTaskPathName").Titled(_localizer["Task path"].Value);
            yield return new GridDataColumn("CreateDate").Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn("ScheduledExecutionDate").Format(GridDataColumnFormat.ShortDateTime);
            // The Status column shows text through _statuses, so a status other than Queued or
            // Finished has no matching entry. The template then renders the cell.
            yield return new GridForeignColumn("Status", _statuses).Template("agentTaskScheduledStatusTemplate");
            yield return new GridDataColumn("Error");
            // No update or delete actions. The single custom action has the localized label Logs,
            // the name logs, and a file icon class.
            yield return new GridCrudColumn(GridCrudAction.None).AddAction(new GridAction(_localizer["Logs"].Value, "logs", "far fa-file-lines"));
        }
    }
}
