/*
 * Defines the grid of relation permits for one CI type. It shows the forward and inverse relation
 * text plus a delete column, and loads its rows by Ajax using the CI type id given at
 * construction.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.CMDB.CIRelationPermit
{
    public class CIRelationPermitGridVM : GridReportVM<CIRelationPermitVM>
    {
        private Guid? ciTypeId;

        public CIRelationPermitGridVM(Guid? ciTypeId, bool unlocked) : base("GridCIRelationPermits")
        {
            this.ciTypeId = ciTypeId;
            // Unlocked is inherited. It is set from the caller's flag.
            Unlocked = unlocked;
        }

        /// <summary>
        /// A new data source is built on each read. It sends the stored ciTypeId, which may be
        /// null, as the only parameter in an anonymous object.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("AllRelationPermits", "AssetCITypes", new { ciTypeId = ciTypeId }, "");
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("RelationDisplayName");
            yield return new GridDataColumn("InverseRelationDisplayName");
            // Only delete is offered, so permits cannot be edited in place from this grid.
            yield return new GridCrudColumn(GridCrudAction.Delete);
        }
    }
}
