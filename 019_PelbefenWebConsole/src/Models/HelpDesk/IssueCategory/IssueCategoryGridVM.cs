/*
 * Defines the issue category grid, whose rows are IssueCategoryInlineVM objects fetched over Ajax
 * from IssueCategoriesController.AllForGrid. Column names are plain strings matched against row
 * properties. They include the dotted path IssueType.NameTranslated into the nested issue type, so
 * a renamed property must be updated here by hand.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;
using Pelbefen.Web.Console.Controllers;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCategory;

public class IssueCategoryGridVM : GridReportVM<IssueCategoryInlineVM>
{

    public IssueCategoryGridVM()
        : base("GridIssueCategories")
    {
        // Set in the constructor rather than by an initializer; the controller and action names
        // come from nameof and ControllerTraits.
        DataSource = new AjaxGridDataSource(readAction: nameof(IssueCategoriesController.AllForGrid),
                                            readController: ControllerTraits<IssueCategoriesController>.ControllerName,
                                            routeData: null,
                                            readData: "");
    }

    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn("NameTranslated")
            .Template("issueCategoriesNameWithIconTemplate");
        yield return new GridDataColumn("IssueType.NameTranslated")
            .Titled("Issue type")
            .Template("");
        yield return new GridDataColumn("DescriptionTranslated");
        // MinWidth keeps this narrow numeric column from shrinking below 20.
        yield return new GridDataColumn("OrderIndex")
            .MinWidth(20);
        yield return new GridDataColumn("RedirectLinkURL").Hide();
        yield return new GridDataColumn("IssueNumberMask").Hide();
        yield return new GridDataColumn("IssueChangeNumberMask").Hide();
        // Tags is a list, so sorting and filtering are turned off and a template renders it.
        yield return new GridDataColumn("Tags")
            .Sortable(false)
            .Filterable(false)
            .Template("tagsInlineTemplate");
        // Besides edit and delete, each row gets an extra action whose client handler is
        // addNewCategory.
        yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete)
            .AddAction(new GridAction("Add new subcategory", "addNewCategory", "far fa-plus"));
    }

}
