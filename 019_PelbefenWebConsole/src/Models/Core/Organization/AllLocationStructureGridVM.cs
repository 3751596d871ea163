/*
 * Grid of location structures loaded from the "AllForGrid" action of "LocationStructures". It is
 * sorted by name by default and shows name, full path, description and identification number. The
 * caller decides whether filtering is disabled and whether the grid is deferred; Initialize is a
 * separate step that maximizes the grid.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.LocationStructure;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.ApiClient;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Models.Core.Organization;

public class AllLocationStructureGridVM : GridReportVM<LocationStructureGridInlineVM>
{
	#region Properties
	ClaimsPrincipal user;
	#endregion

	#region Constructors
	public AllLocationStructureGridVM(string key, ClaimsPrincipal user, bool disableFiltering, bool deffered = false) : base(key)
	{
		// Registers Name as the default sort key.
		this.ConfigureDefaultSort(nameof(LocationStructureGridInlineVM.Name));
		this.DataSource = new AjaxGridDataSource("AllForGrid", "LocationStructures");
		this.user = user;
		DisableFiltering = disableFiltering;
		Deffered = deffered;
	}
	#endregion

	public override IEnumerable<GridColumn> GetColumns()
	{
		yield return new GridDataColumn(nameof(LocationStructureGridInlineVM.Name));
		yield return new GridDataColumn(nameof(LocationStructureGridInlineVM.FullPathName));
		yield return new GridDataColumn(nameof(LocationStructureGridInlineVM.Description));
		yield return new GridDataColumn(nameof(LocationStructureGridInlineVM.IdentificationNumber));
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
