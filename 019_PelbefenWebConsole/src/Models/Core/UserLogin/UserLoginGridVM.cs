/*
 * Defines the user login grid: its row type, the source that loads rows, the columns in display
 * order, and a role list for picking roles. Call Initialize before rendering, since AvailableRoles
 * stays null until then.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.Core.Role;
using Pelbefen.Web.DTO.CMDB.Role.Queries;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.Core.UserLogin;

public class UserLoginGridVM : GridReportVM<UserLoginGridInlineVM>
{
	public SelectList AvailableRoles { get; set; }

	public UserLoginGridVM() : base("GridUserLoginsNew")
	{
		AutoFill = true;
		Maximize = true;
	}

	/// <summary>
	/// A new source object is built on each read, naming "AllForGrid" and "UserLogins" for loading
	/// rows.
	/// </summary>
	public override GridDataSource DataSource => new AjaxGridDataSource("AllForGrid", "UserLogins");

	public async Task Initialize(ApiContext apiContext)
	{
		Maximize = true;
		// Fetches all roles; the SelectList uses Id as the value and Name as the text.
		List<RoleDto> roleDtos = await apiContext.Roles.GetAllAsync();
		AvailableRoles = new SelectList(roleDtos, "Id", "Name");
	}

	/// <summary>
	/// Each column name matches a property of UserLoginGridInlineVM; EmailAddress is defined but
	/// hidden.
	/// </summary>
	public override IEnumerable<GridColumn> GetColumns()
	{
		yield return new GridDataColumn("ProviderName");
		yield return new GridDataColumn("Username").MinWidth(200);
		yield return new GridDataColumn("Roles");
		yield return new GridDataColumn("DomainControllerName");
		yield return new GridDataColumn("EmailAddress").Hide();
		yield return new GridDataColumn("Disabled").Template("UserLoginDisabledIconTemplate");
		yield return new GridDataColumn("LastLoginDate").Format(GridDataColumnFormat.ShortDateTime);
		yield return new GridDataColumn("IsAgent").Template("ActiveCheckIconTemplate");
		yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
	}
}
