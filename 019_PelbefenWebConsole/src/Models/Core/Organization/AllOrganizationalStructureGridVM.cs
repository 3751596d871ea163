/*
 * Grid of organizational structures loaded from the "All" action of "OrganizationalStructures". It
 * is sorted by name by default and shows name, full path, organization name, description and
 * identification number. The caller decides whether filtering is disabled and whether the grid is
 * deferred; Initialize is a separate step that maximizes the grid.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.OrganizationalStructure;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.ApiClient;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Models.Core.Organization;

public class AllOrganizationalStructureGridVM : GridReportVM<OrganizationalStructureVM>
{
	#region Properties
	ClaimsPrincipal user;
	#endregion

	#region Constructors
	public AllOrganizationalStructureGridVM(string key, ClaimsPrincipal user, bool disableFiltering, bool deffered = false) : base(key)
	{
		// Registers Name as the default sort key.
		this.ConfigureDefaultSort(nameof(OrganizationalStructureVM.Name));
		this.DataSource = new AjaxGridDataSource("All", "OrganizationalStructures");
		this.user = user;
		DisableFiltering = disableFiltering;
		Deffered = deffered;
	}
	#endregion

	public override IEnumerable<GridColumn> GetColumns()
	{
		yield return new GridDataColumn(nameof(OrganizationalStructureVM.Name));
		yield return new GridDataColumn(nameof(OrganizationalStructureVM.FullPathName));
		yield return new GridDataColumn(nameof(OrganizationalStructureVM.OrganizationName));
		yield return new GridDataColumn(nameof(OrganizationalStructureVM.Description));
		yield return new GridDataColumn(nameof(OrganizationalStructureVM.IdentificationNumber));
	}

	/// <summary>
	/// Replaces the principal given to the constructor and turns on Maximize.
	/// </summary>
	public async Task Initialize(ApiContext apiContext, ClaimsPrincipal user)
	{
		this.user = user;
		this.Maximize = true;
	}
}
