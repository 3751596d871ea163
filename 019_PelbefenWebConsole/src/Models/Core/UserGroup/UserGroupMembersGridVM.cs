/*
 * Describes the grid of one user group's members. The group id is given to the constructor and
 * passed to the AJAX source as the route value userGroupId. Members are shown with name, details
 * link, domain controller and logins, and the only action offered is removal.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Core.UserGroup
{
    public class UserGroupMembersGridVM : GridReportVM<PersonVM>
    {
        public UserGroupMembersGridVM(Guid userGroupid) : base("UserGroupMembersGrid")
        {
            // The anonymous property name "userGroupId" becomes the request parameter name, so it
            // must match what the "AllMemebers" action on "UserGroups" reads.
            DataSource = new AjaxGridDataSource("AllMemebers", "UserGroups", new { userGroupId = userGroupid });
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("FirstName");
            yield return new GridDataColumn("LastName");
            yield return new GridDetailsColumn("FullName", "Persons");
            yield return new GridDataColumn("DomainController.Name").Template("domainControllerTemplate");
            yield return new GridDataColumn("UserLogins").Filterable(false).Sortable(false);
            // Hidden, and not sortable or filterable. Its value is used by "thumbnailTemplate".
            yield return new GridDataColumn("PhotoFileResourceId").Template("thumbnailTemplate").Hide().Sortable(false).Filterable(false);
            yield return new GridCrudColumn(GridCrudAction.Delete);
        }
    }
}
