/*
 * Describes the grid of past synchronization runs. Each row is a
 * DirectoryServiceSynchronizationVM, fetched by ajax from the All action of
 * DirectoryServiceSynchronizationLogs. GetColumns yields the columns in display order and ends
 * with a per-row download action.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Settings
{
    /// <summary>
    /// Grid of directory service synchronization runs, loaded by ajax from the
    /// DirectoryServiceSynchronizationLogs controller's All action; each row offers its log for download.
    /// </summary>
    public class DirectoryServiceSynchronizationGridVM : GridReportVM<DirectoryServiceSynchronizationVM>
    {
        public DirectoryServiceSynchronizationGridVM() : base("GridDirectoryServiceSynchronizationLogs")
        {
        }

        public override GridDataSource DataSource => new AjaxGridDataSource("All", "DirectoryServiceSynchronizationLogs");

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(DirectoryServiceSynchronizationVM.DomainControllerName)).Titled("Domain controller");
            yield return new GridDataColumn(nameof(DirectoryServiceSynchronizationVM.DirectoryServiceSynchronizationConfigurationName)).Titled("Configuration");
            yield return new GridDataColumn(nameof(DirectoryServiceSynchronizationVM.StartDate));
            // EndDate is nullable in the row model, so a row without an end date shows an empty
            // cell here.
            yield return new GridDataColumn(nameof(DirectoryServiceSynchronizationVM.EndDate));
            // GridCrudAction.None turns off the built-in edit and delete buttons. The column then
            // carries only the custom action, which targets DownloadLog and shows the given icon
            // classes.
            yield return new GridCrudColumn(GridCrudAction.None).AddAction(new GridAction("Download log", "DownloadLog", "fal fa-download"));
        }
    }
}
