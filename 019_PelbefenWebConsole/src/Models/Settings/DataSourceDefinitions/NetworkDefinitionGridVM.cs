/*
 * Grid model listing network definitions from an AJAX source, with name, both address and mask
 * columns, plus a CRUD column whose actions follow the two disable flags. Both flags default to
 * true, so no actions are offered unless a caller clears them.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions
{
    public class NetworkDefinitionGridVM : GridReportVM<NetworkDefinitionVM>
    {
        public bool DisableRemoval { get; set; } = true;
        public bool DisableEdit { get; set; } = true;

        public NetworkDefinitionGridVM() : base("GridNetworks")
        {
            AutoFill = true;
        }

        public override GridDataSource DataSource => new AjaxGridDataSource("All", "NetworkDefinitions");

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Name");
            yield return new GridDataColumn("Ipv4Address1");
            yield return new GridDataColumn("Ipv4Address2");
            yield return new GridDataColumn("SubnetMask");
            yield return new GridCrudColumn(ToCrudAction());
        }

        /// <summary>
        /// Both flags set gives None; only DisableRemoval set gives Update; only DisableEdit set
        /// gives Delete; neither set gives Update and Delete.
        /// </summary>
        private GridCrudAction ToCrudAction() =>
            DisableRemoval
                ? DisableEdit ? GridCrudAction.None : GridCrudAction.Update
                : DisableEdit ? GridCrudAction.Delete : GridCrudAction.Update | GridCrudAction.Delete;
    }
}
