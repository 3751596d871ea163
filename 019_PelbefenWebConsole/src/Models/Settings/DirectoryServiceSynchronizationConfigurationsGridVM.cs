/*
 * Describes the grid of synchronization configurations. The base constructor receives the grid's
 * element id, DataSource points the grid at the All action of the named controller, and GetColumns
 * yields the columns in the order they are displayed.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Settings
{
    /// <summary>
    /// Grid of Active Directory synchronisation configurations, loaded by ajax from the
    /// ActiveDirectorySynchronizationConfigurations controller's All action.
    /// </summary>
    public class DirectoryServiceSynchronizationConfigurationsGridVM : GridReportVM<DirectoryServiceSynchronizationConfigurationVM>
    {
        public DirectoryServiceSynchronizationConfigurationsGridVM() : base("GridDirectoryServiceSynchronizationConfigurations")
        {
        }

        public override GridDataSource DataSource => new AjaxGridDataSource("All", "ActiveDirectorySynchronizationConfigurations");

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(DirectoryServiceSynchronizationConfigurationVM.Name));
            // Unlike the Name column, these two name their field as a dotted path string and set
            // an explicit header title.
            yield return new GridDataColumn("DomainController.Name").Titled("Domain controller");
            yield return new GridDataColumn("TaskSchedulerDefinition.Name").Titled("Scheduler");
            // The flags combine so this last column offers only the edit and delete actions.
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
