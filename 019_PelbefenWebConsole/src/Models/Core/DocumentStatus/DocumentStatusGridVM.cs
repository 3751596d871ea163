/*
 * Grid of document statuses, named GridDocumentStatuses, with AutoFill switched on, showing a name
 * column at least 200 wide plus update and delete actions.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Core.DocumentStatus;

public class DocumentStatusGridVM : GridReportVM<DocumentStatusVM>
{
    public DocumentStatusGridVM()
        : base("GridDocumentStatuses")
    {
        AutoFill = true;
    }

    /// <summary>
    /// A new data source object, built from "All" and "DocumentStatuses", is returned on each read.
    /// </summary>
    public override GridDataSource DataSource => new AjaxGridDataSource("All", "DocumentStatuses");

    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn("Name").MinWidth(200);
        yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
    }
}
