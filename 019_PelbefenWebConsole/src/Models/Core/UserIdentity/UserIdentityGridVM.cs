/*
 * Grid of user identities loaded through the All action on UserIdentities. Initialize maximizes
 * the grid and fetches all roles into the SelectList that the UserRoleId foreign column uses to
 * show role names. It should be awaited before GetColumns is enumerated; otherwise that column
 * receives a null list.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Options;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.Core.Role;
using Pelbefen.Web.DTO.CMDB.Role.Queries;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.Web.Console.Models.Core.UserIdentity;

public class UserIdentityGridVM : GridReportVM<UserIdentityVM>
{
    public UserIdentityGridVM() : base("GridUserIdentities")
    {
        AutoFill = true;
    }
    /// <summary>
    /// This is expression-bodied, so every read builds a fresh data source and changes made to one
    /// returned instance are not kept.
    /// </summary>
    public override GridDataSource DataSource => new AjaxGridDataSource("All", "UserIdentities");
    public SelectList AvalaiblRoles { get; set; }
    public async Task Initialize(ApiContext apiContext)
    {
        Maximize = true;
        var roles = await apiContext.Roles.GetAllAsync();
        // Roles are keyed by Id and labelled by Name.
        AvalaiblRoles = new SelectList(roles, "Id", "Name");
    }
    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDetailsColumn("PersonFullName", "UserIdentities").MinWidth(200).Template("userIdentityPersonFullNameTemplate");
        yield return new GridDataColumn("Name");
        yield return new GridDataColumn("Description");
        yield return new GridDataColumn("UserLoginName");
        yield return new GridForeignColumn("UserRoleId",AvalaiblRoles).Template("userIdentitesRole").Titled("UserRoleName");
        yield return new GridDataColumn("DomainControllerName");
        // Hidden boolean columns shown as check icons. IsAgent is computed from the two agent
        // flags rather than stored.
        yield return new GridDataColumn("IsAgent").Hide().Template("ActiveCheckIconTemplate");
        yield return new GridDataColumn("IsAgentServiceDesk").Hide().Template("ActiveCheckIconTemplate");
        yield return new GridDataColumn("IsAgentManagement").Hide().Template("ActiveCheckIconTemplate");
        yield return new GridDataColumn("BusinessApprover").Hide().Template("ActiveCheckIconTemplate");

        yield return new GridCrudColumn(GridCrudAction.All);

    }

}
