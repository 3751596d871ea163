/*
 * Defines the Windows credentials grid, whose rows come through an Ajax data source. It shows the
 * inline view model's name and description and an action column for update and delete.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Settings;

public class CredentialsWindowsGridVM : GridReportVM<CredentialsWindowsGridInlineVM>
{
    public CredentialsWindowsGridVM()
    : base("GridCredentialWindows")
    {
    }

    public override GridDataSource DataSource => new AjaxGridDataSource("All", "CredentialsWindows");

    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn(nameof(CredentialsWindowsGridInlineVM.Name));
        yield return new GridDataColumn(nameof(CredentialsWindowsGridInlineVM.Description));
        // The combined flags put both actions in one column.
        yield return new GridCrudColumn (GridCrudAction.Update | GridCrudAction.Delete);
    }
}
