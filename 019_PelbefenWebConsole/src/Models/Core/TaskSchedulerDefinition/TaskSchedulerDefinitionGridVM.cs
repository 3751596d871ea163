/*
 * Describes the task scheduler definition grid: rows are loaded through an AJAX source built with
 * "All" and "TaskSchedulerDefinitions", and the grid shows enabled state, name, description and
 * update/delete actions.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Core.TaskSchedulerDefinition
{
    public class TaskSchedulerDefinitionGridVM : GridReportVM<TaskSchedulerDefinitionVM>
    {
        public TaskSchedulerDefinitionGridVM() : base("GridTaskSchedulerDefinitions")
        {

        }
        public override GridDataSource DataSource
        {
            get
            {
                // A new source object is returned on every property read.
                return new AjaxGridDataSource("All", "TaskSchedulerDefinitions");
            }
        }
        public override IEnumerable<GridColumn> GetColumns()
        {
            // IsEnabled is drawn through the "ActiveIconTemplate" client template instead of as
            // raw text.
            yield return new GridDataColumn("IsEnabled").Template("ActiveIconTemplate");
            yield return new GridDataColumn("Name");
            yield return new GridDataColumn("Description");
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
