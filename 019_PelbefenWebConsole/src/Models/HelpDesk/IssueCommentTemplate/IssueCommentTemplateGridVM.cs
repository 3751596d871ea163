/*
 * Sets up the issue comment template grid, which reads IssueCommentTemplateVM rows from the All
 * action of the IssueCommentTemplates controller. The constructor also turns on AutoFill.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCommentTemplate;

public class IssueCommentTemplateGridVM : GridReportVM<IssueCommentTemplateVM>
{

    public IssueCommentTemplateGridVM()
        : base("GridIssueCommentTemplates")
    {
        AutoFill = true;
        DataSource = new AjaxGridDataSource(readAction: "All",
                                            readController: "IssueCommentTemplates",
                                            routeData: null,
                                            readData: "");
    }

    public override IEnumerable<GridColumn> GetColumns()
    {
        // The default flag column starts 50 wide and may shrink to 20, while the name column below
        // keeps at least 400.
        yield return new GridDataColumn("IsDefault")
            .Template("IssueViewBoolTemplate")
            .DefaultColumnWidth(50)
            .MinWidth(20);
        yield return new GridDataColumn("Name")
            .MinWidth(400)
            .Template("issueCommentNameTemplate");
        yield return new GridDataColumn("Author.FullName")
            .Titled("Author")
            .Template("issueCommentAuthorTemplate");
        yield return new GridDataColumn("OrderIndex");
        // GridCrudAction.All is passed in place of a hand-picked set of actions, unlike the other
        // grids, which combine Update and Delete.
        yield return new GridCrudColumn(GridCrudAction.All);
    }

}
