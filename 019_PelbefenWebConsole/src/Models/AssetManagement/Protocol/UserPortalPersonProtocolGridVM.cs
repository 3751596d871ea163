/*
 * Protocol grid for the user portal. It loads from AllUserPortalProtocols, adds a person column
 * and never shows the delete button.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.AssetManagement.Protocol
{
    public class UserPortalPersonProtocolGridVM : ProtocolGridVM
    {
        public UserPortalPersonProtocolGridVM() : base("GridUserPortalPersonProtocols", false)
        {
            this.AutoFill = true;
            this.DataSource = new AjaxGridDataSource("AllUserPortalProtocols", "ProtocolDefinitions", null);
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            // The base columns come first, and the person name is appended as the last column.
            IEnumerable<GridColumn> grids = base.GetColumns();
            foreach (GridColumn gridColumn in grids)
            {
                yield return gridColumn;
            }
            
            yield return new GridDataColumn(nameof(ProtocolVM.PersonFullName));
        }
    }
}
