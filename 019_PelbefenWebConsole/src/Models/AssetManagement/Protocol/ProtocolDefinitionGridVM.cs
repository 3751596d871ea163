/*
 * Auto-filled grid of protocol definitions for one ProtocolDataType. Rows load from the All action
 * on ProtocolDefinitions with that type sent as a parameter.
 */
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Web.Console.Resources;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.AssetManagement.Protocol
{
    public class ProtocolDefinitionGridVM : GridReportVM<ProtocolDefinitionVM>
    {
        /// <summary>
        /// Set by the constructor to the same value it passes to the data source.
        /// </summary>
        public ProtocolDataType ProtocolDataType { get; set; }

        public ProtocolDefinitionGridVM(ProtocolDataType protocolDataType) : base("GridProtocolDefinitions")
        {
            this.ProtocolDataType = protocolDataType;
            this.AutoFill = true;
            this.DataSource = new AjaxGridDataSource("All", "ProtocolDefinitions", new { protocolDataType = protocolDataType });
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            // The name column renders through protocolNameTemplate and keeps a minimum width of
            // 200.
            yield return new GridDataColumn("Name").Template("protocolNameTemplate").MinWidth(200);
            yield return new GridDataColumn("Description");
            yield return new GridDataColumn("OrderIndex");
            // All standard CRUD actions are followed by three extra row actions: Language,
            // Download and Upload. Each is given a caption, an action key and an icon class.
            yield return new GridCrudColumn(GridCrudAction.All)
                .AddAction(new GridAction("Language", "language", "fal fa-language"))
                .AddAction(new GridAction("Download", "download", "fal fa-download"))
                .AddAction(new GridAction("Upload", "upload", "fal fa-upload"));
        }
    }


}
