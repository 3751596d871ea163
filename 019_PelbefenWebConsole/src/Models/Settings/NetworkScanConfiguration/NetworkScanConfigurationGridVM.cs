/*
 * Describes the grid that lists network scan configurations. Rows come from an AJAX source ("All"
 * on "NetworkScanConfigurations"), and GetColumns yields the columns in display order.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.Settings.NetworkScanConfiguration;

namespace Pelbefen.Web.Console.Models.Settings.NetworkScanConfiguration
{
	public class NetworkScanConfigurationGridVM : GridReportVM<NetworkScanConfigurationVM>
	{
		public NetworkScanConfigurationGridVM() : base("GridNetworkScanConfigurations")
		{
		}

		public override GridDataSource DataSource => new AjaxGridDataSource("All", "NetworkScanConfigurations");

		public override IEnumerable<GridColumn> GetColumns()
		{
			yield return new GridDataColumn(nameof(NetworkScanConfigurationDto.IsActive)).Template("ActiveIconTemplate");
			// This column is named by a string rather than nameof, and filtering and sorting are
			// off for it.
			yield return new GridDataColumn("NetworksToScanFormatted").Filterable(false).Sortable(false);
			// Binds to a nested property path, and the column header reads "Scheduler".
			yield return new GridDataColumn("TaskSchedulerDefinition.Name").Titled("Scheduler");
			yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
		}
	}
}
