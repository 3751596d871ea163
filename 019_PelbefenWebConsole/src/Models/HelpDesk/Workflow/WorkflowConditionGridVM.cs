/*
 * Describes the grid of workflow conditions by passing the GridWorkConditions id to the base and
 * reading rows through Ajax from the AllConditions action of the Workflows controller.
 */
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public class WorkflowConditionGridVM : GridReportVM<WorkflowVM>
    {
        public WorkflowConditionGridVM() : base("GridWorkConditions") { }

        public override GridDataSource DataSource => new AjaxGridDataSource("AllConditions", "Workflows");

        /// <summary>
        /// Yields a name column and then a CRUD column. Only the update and delete actions are
        /// combined into the CRUD column, so no create or details button is requested.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(WorkflowConditionVM.Name));
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
