/*
 * Grid over schedule definitions, loaded by Ajax, with Name and Description columns and a CRUD
 * column.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Core.ScheduleDefinition
{
    public class ScheduleDefinitionGridVM : GridReportVM<ScheduleDefinitionVM>
    {
        public ScheduleDefinitionGridVM() : base("GridScheduleDefinitions")
        {
        }

        /// <summary>
        /// A new data source object is created on each read of this property.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("All", "ScheduleDefinitions");

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(ScheduleDefinitionVM.Name));
            yield return new GridDataColumn(nameof(ScheduleDefinitionVM.Description));
            // Offers update and delete only. The two flags are combined bitwise.
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
