/*
 * Grid of agent conditional groups showing name, description and agent count, plus a CRUD column
 * whose actions depend on the user's permissions.
 */
using System.Security.Claims;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent
{
    public class AgentConditionalGroupGridVM : GridReportVM<AgentConditionalGroupVM>
    {
        private readonly ClaimsPrincipal _user;
        public AgentConditionalGroupGridVM(ClaimsPrincipal user)
            : base("AgentConditionalGroupGrid")
        {
            _user = user;
            // The data source is fixed here in the constructor instead of by an overridden getter.
            DataSource = new AjaxGridDataSource("All", "AgentConditionalGroup", null, "");
        }
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Name");
            yield return new GridDataColumn("Description");
            yield return new GridDataColumn("AgentCount");
            // The flags combine as follows: edit only gives Update, remove only gives None with
            // Delete added, and both give Update and Delete. Permissions are checked each time the
            // columns are enumerated.
            GridCrudAction actions = GridCrudAction.None;
            if (_user.HasPermission(PermissionCode.PossibilityToEditAgentConditionalGroup))
                actions = GridCrudAction.Update;
            if (_user.HasPermission(PermissionCode.PossibilityToRemoveAgentConditionalGroup))
                actions |= GridCrudAction.Delete;
            yield return new GridCrudColumn(actions);
        }
    }
}
