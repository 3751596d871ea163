/*
 * Defines the credentials grid. It loads rows through an Ajax data source and shows name and
 * description columns plus update and delete actions.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Settings;

public class CredentialsGridVM : GridReportVM<CredentialVM>
{
	public CredentialsGridVM()
		: base("GridCredential")
	{
	}

	/// <summary>
	/// A new data source object is created on each read.
	/// </summary>
	public override GridDataSource DataSource => new AjaxGridDataSource("All", "Credentials");

	public override IEnumerable<GridColumn> GetColumns()
	{
		yield return new GridDataColumn(nameof(CredentialVM.Name));
		yield return new GridDataColumn(nameof(CredentialVM.Description));
		yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
	}
}
