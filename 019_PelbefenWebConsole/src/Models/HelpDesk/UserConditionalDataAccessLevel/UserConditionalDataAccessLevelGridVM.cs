/*
 * Configures the grid of access levels inside one conditional data access group. The constructor
 * points the AJAX source at UserConditionalDataAccessLevels with the group Id. The grid shows name
 * and type with edit and delete actions, no checkboxes and no filtering.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel;

public class UserConditionalDataAccessLevelGridVM : GridReportVM<UserConditionalDataAccessLevelVM>
{
    public UserConditionalDataAccessLevelGridVM(Guid conditionalDataAccessGroupId) : base("GridUserConditionalDataAccessLevel")
    {
        // The member name of the anonymous object, conditionalDataAccessGroupId, is also the name
        // the value is sent under.
        DataSource = new AjaxGridDataSource("All", "UserConditionalDataAccessLevels", new { conditionalDataAccessGroupId }, "");
        DisableFiltering = true;
    }

    public override bool Checkboxes => false;
    public override GridDataSource DataSource { get; set; }

    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn("Name");
        yield return new GridDataColumn("AccessLevelType").Template("accessLevelTypeTemplate").Filterable(false).Sortable(false);
        // The flags are combined with bitwise OR, so only update and delete are offered rather
        // than the full set.
        yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
    }
}
