/*
 * Auto-filled grid of protocols loaded from AllProtocols on ProtocolDefinitions. The constructors
 * differ only in the grid name, the remove-item button flag and an optional person filter.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.AssetManagement.Protocol
{
    public class PersonProtocolGridVM : ProtocolGridVM
    {
        public PersonProtocolGridVM() : base("GridPersonProtocols", false)
        {
            this.AutoFill = true;
            this.DataSource = new AjaxGridDataSource("AllProtocols", "ProtocolDefinitions");
        }

        public PersonProtocolGridVM(bool removeItemButtonVisible) : base("GridPersonProtocols", removeItemButtonVisible)
        {
            this.AutoFill = true;
            this.DataSource = new AjaxGridDataSource("AllProtocols", "ProtocolDefinitions");
        }

        /// <summary>
        /// Appends the person id with its hyphens turned into underscores, so each person gets a
        /// distinct grid name. The same personId is also sent as a data source parameter.
        /// </summary>
        public PersonProtocolGridVM(Guid personId) : base($"GridPersonProtocols_{personId.ToString().Replace("-", "_")}", false)
        {
            this.AutoFill = true;
            this.DataSource = new AjaxGridDataSource("AllProtocols", "ProtocolDefinitions", new { personId = personId });
        }
    }

}
