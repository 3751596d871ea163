/*
 * Describes the grid of conditional data access groups, and its AJAX request always sends
 * hasRestriction as true. The parameterless constructor lists groups without a user filter. The
 * user constructor also records the user's Id, login name and person name, and adds userIdentity
 * to the request values. Both forms use the same grid id. GetColumns yields the name, description,
 * access level and related group name, then a hidden accesses column and a full CRUD column.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessGroup;

public class UserConditionalDataAccessGroupGridVM : GridReportVM<UserConditionalDataAccessGroupVM>
{
    public UserConditionalDataAccessGroupGridVM() : base("GridUserConditionalDataAccessGroup")
    {
        // In this form the three user properties stay null.
        DataSource = new AjaxGridDataSource("All", "UserConditionalDataAccessGroups", new { hasRestriction = true }, "");
    }
    public UserConditionalDataAccessGroupGridVM(Guid userIdentityId, string userIdentityLoginName, string userIdentityPersonName) : base("GridUserConditionalDataAccessGroup")
    {
        UserIdentityId = userIdentityId;
        UserIdentityLoginName = userIdentityLoginName;
        UserIdentityPersonName = userIdentityPersonName;

        DataSource = new AjaxGridDataSource("All", "UserConditionalDataAccessGroups", new { hasRestriction = true, userIdentity = userIdentityId }, "");
    }

    public Guid? UserIdentityId { get; }
    public string? UserIdentityLoginName { get; }
    public string? UserIdentityPersonName { get; }
    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn("Name").Template("userConditionalDataAccessGroupNameTemplate");
        yield return new GridDataColumn("Description");
        yield return new GridDataColumn("AccessLevel").Template("accessLevelTemplate");
        // The dotted path reads Name from the nested UserConditionalGroup, and it gets an explicit
        // title because the path is not a display name.
        yield return new GridDataColumn("UserConditionalGroup.Name").Titled("User conditional group").Template("userConditionalGroupTemplate");
        // This column is rendered from the DataAccessLevels list, so filtering and sorting are
        // switched off, and it starts hidden.
        yield return new GridDataColumn("DataAccessLevels").Template("userConditionalDataAccessGroupAccessLevelsTemplate").Filterable(false).Sortable(false).Hide();
        yield return new GridCrudColumn(GridCrudAction.All);
    }
}
