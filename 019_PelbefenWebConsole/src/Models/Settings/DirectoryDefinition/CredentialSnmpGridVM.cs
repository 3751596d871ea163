/*
 * Grid model for SNMP credentials, fetched through an AJAX source, showing name, port number and
 * protocol version. Update and delete are always offered here, unlike the network grid, where
 * those actions depend on flags.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Settings.DirectoryDefinition
{
    public class CredentialSnmpGridVM : GridReportVM<CredentialSnmpVM>
    {
        public CredentialSnmpGridVM() : base("GridCredentialSNMP")
        { }

        public override GridDataSource DataSource => new AjaxGridDataSource("All", "CredentialsSNMP");

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Name");
            yield return new GridDataColumn("PortNumber");
            yield return new GridDataColumn("ProtocolVersion");
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
