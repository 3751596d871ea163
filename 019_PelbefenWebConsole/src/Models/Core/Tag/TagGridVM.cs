/*
 * Describes the tag grid: rows come from an AJAX data source built with "All" and "Tags", with a
 * Title column and an update/delete column.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Core.Tag;

public class TagGridVM : GridReportVM<TagVM>
{
    public TagGridVM() : base("Tags")
    {
    }

    /// <summary>
    /// A new data source object is created on every read of this property.
    /// </summary>
    public override GridDataSource DataSource => new AjaxGridDataSource("All", "Tags");

    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn("Title");
        yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
    }
}
