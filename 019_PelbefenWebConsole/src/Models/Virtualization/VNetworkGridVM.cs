/*
 * Configures a grid of virtual networks, without row checkboxes, that loads its data through AJAX
 * and shows the name and VLAN id columns.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.Virtualization;

namespace Pelbefen.Web.Console.Models.Virtualization;

public class VNetworkGridVM : GridReportVM<VNetworkVM>
{
    public VNetworkGridVM(Guid? vIElementId = null) : base("VNetworksGrid")
    {
        AutoFill = true;
        // The optional element id goes into the data source parameters; it is null when the grid
        // is built without one.
        DataSource = new AjaxGridDataSource("All", "VNetworks", new { vIElementId }, "");
    }

    public override bool Checkboxes => false;

    public override IEnumerable<GridColumn> GetColumns()
    {
        // The column names come from nameof on the DTO, so they follow any renaming of its
        // properties.
        yield return new GridDataColumn(nameof(VNetworkDto.Name));
        yield return new GridDataColumn(nameof(VNetworkDto.VlanId));
    }
}
