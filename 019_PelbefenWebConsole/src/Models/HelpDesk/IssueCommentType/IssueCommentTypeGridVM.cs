/*
 * Grid listing issue comment types, loading rows through an AJAX source and showing the translated
 * name and description with update and delete actions.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCommentType;

using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

public class IssueCommentTypeGridVM : GridReportVM<IssueCommentTypeVM>
{
    public IssueCommentTypeGridVM() : base(@"IssueCommentTypes")
    {

    }

    public override GridDataSource DataSource
    {
        get
        {
            // A new data source object is built on every read of this property.
            return new AjaxGridDataSource(@"All", @"IssueCommentTypes", null, "");
        }
    }


    public override IEnumerable<GridColumn> GetColumns()
    {
        // Neither text column can be filtered or sorted.
        yield return new GridDataColumn("NameTranslated").Filterable(false).Sortable(false);
        yield return new GridDataColumn("DescriptionTranslated").Filterable(false).Sortable(false);
        yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
    }
}
