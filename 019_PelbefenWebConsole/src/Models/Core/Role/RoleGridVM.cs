/*
 * Defines the roles grid. Its last column offers read, update and delete actions only as far as
 * the given user holds the matching permissions. Because GetColumns is an iterator, those
 * permission checks run each time the columns are enumerated, against the user passed to the
 * constructor.
 */
using System.Collections.Generic;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Security.Claims;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;

namespace Pelbefen.Web.Console.Models.Core.Role
{
    public class RoleGridVM : GridReportVM<RoleVM>
    {
        /// <summary>
        /// The user whose permissions decide the CRUD actions; only the second constructor sets it.
        /// </summary>
        private ClaimsPrincipal user;

        public RoleGridVM() : base("GridRoles")
        {
            AutoFill = true;

           
        }

        public RoleGridVM(ClaimsPrincipal user) : base("GridRoles")
        {
            AutoFill = true;
            this.user = user;
        }
        public override GridDataSource DataSource => new AjaxGridDataSource("All", "Roles");


        public override IEnumerable<GridColumn> GetColumns()
        {
            // The name column is a details column tied to Roles and rendered with
            // roleNameTemplate.
            yield return new GridDetailsColumn("Name", "Roles").Template("roleNameTemplate");
            yield return new GridDataColumn("Description").MinWidth(200);
            yield return new GridDataColumn("IsAgentServiceDesk").Template("ActiveCheckIconTemplate");
            yield return new GridDataColumn("IsAgentManagement").Template("ActiveCheckIconTemplate");
            yield return new GridDataColumn("BusinessApprover").Template("ActiveCheckIconTemplate");

            // Starts with no actions; a user holding none of the three permissions still gets this
            // column, just empty.
            var gridCrudColumn = new GridCrudColumn(GridCrudAction.None);

            if (user.HasPermission(PermissionCode.AccessToPreviewRoleList))
            {
                gridCrudColumn.AddAction(new GridReadAction());
            }

            if (user.HasPermission(PermissionCode.PossibilityToEditRole))
            {
                gridCrudColumn.AddAction(new GridUpdateAction());
            }

            if (user.HasPermission(PermissionCode.PossibilityToRemoveRole))
            {
                gridCrudColumn.AddAction(new GridDeleteAction());
            }

            yield return gridCrudColumn;
        }
    }
}
