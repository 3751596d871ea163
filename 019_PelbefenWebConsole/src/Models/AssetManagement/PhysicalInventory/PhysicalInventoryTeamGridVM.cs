/*
 * Defines the inventory team grid, which loads from AllTeams with AutoFill on and shows team
 * names, a formatted worker list and update and delete buttons.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.AssetManagement.PhysicalInventory
{
    public class PhysicalInventoryTeamGridVM : GridReportVM<PhysicalInventoryTeamVM>
    {
        public PhysicalInventoryTeamGridVM() : base("PhysicalInventoryTeamsGrid")
        {
            this.AutoFill = true;
        }

        public override GridDataSource? DataSource { get; set; } = new AjaxGridDataSource("AllTeams", "PhysicalInventories");

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(PhysicalInventoryTeamVM.Name));
            // The formatted workers text cannot be sorted.
            yield return new GridDataColumn(nameof(PhysicalInventoryTeamVM.WorkersFormatted)).Sortable(false);
            // The actions are combined with a bitwise OR, so one column holds both the update
            // button and the delete button.
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
