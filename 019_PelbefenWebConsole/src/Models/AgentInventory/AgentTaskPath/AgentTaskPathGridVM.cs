/*
 * Configures the grid that lists agent task paths, with name and description columns and a CRUD
 * column offering all actions.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath;
using System.Collections;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentTaskPath
{
    public class AgentTaskPathGridVM : GridReportVM<AgentTaskPathVM>
    {
        public AgentTaskPathGridVM() : base("AgentTaskPathGrid")
        { }


        /// <summary>
        /// A new Ajax source pointing at AllForGrid and AgentTaskPath is created on every read of
        /// this property.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("AllForGrid", "AgentTaskPath", null);
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Name");
            yield return new GridDataColumn("Description");
            yield return new GridCrudColumn(GridCrudAction.All);
        }
    }
}
