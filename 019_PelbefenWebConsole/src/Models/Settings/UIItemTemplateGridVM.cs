/*
 * Grid model that lists UI item templates. Rows load by Ajax from the All action of
 * UIItemTemplates, and each row shows the name column plus update and delete actions.
 */
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.Settings.UIItemTemplates;

namespace Pelbefen.Web.Console.Models.Settings
{
	public class UIItemTemplateGridVM : GridReportVM<UIItemTemplateVM>
	{
		public UIItemTemplateGridVM() : base("UIItemTemplates")
		{
			AutoFill = true;
		}

		/// <summary>
		/// Expression-bodied, so each read creates a new data source object.
		/// </summary>
		public override GridDataSource DataSource => new AjaxGridDataSource("All", "UIItemTemplates", null, "");

		public override IEnumerable<GridColumn> GetColumns()
		{
			yield return new GridDataColumn(nameof(UIItemTemplateDto.Name)).MinWidth(200);
			yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
		}
	}
}
