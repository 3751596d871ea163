using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition;

public class UserConditionDefinitionGridVM : GridReportVM<UserConditionDefinitionVM>
{
    /// <summary>
    /// The grid loads only the conditions of the given conditional group, passed to the "All"
    /// action as conditionalGroupId.
    /// </summary>
    public UserConditionDefinitionGridVM(Guid conditionalGroupId) : base("GridUserConditionDefinition")
    {
        DataSource = new AjaxGridDataSource("All", "UserConditionDefinitions", new { conditionalGroupId }, "");
        // With filtering and paging off, the grid shows every condition of the group on one page.
        DisableFiltering = true;
        DisablePagination = true;
    }

    public override bool Checkboxes => false;

    public override GridDataSource DataSource { get; set; }

    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn("Name")
            .DefaultColumnWidth(250);
        // Rows can only be edited or deleted, not selected, since checkboxes are off.
        yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
    }
}
