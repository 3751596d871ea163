/*
 * Grid for picking a view definition. Rows load by Ajax from AllForViewCode on UIViewDefinitions,
 * and each row shows only the name column. Row checkboxes and URL state persistence are turned
 * off.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;

namespace Pelbefen.Web.Console.Models.Settings
{
	public class UIViewDefinitionSelectionGridVM : GridReportVM<UIViewDefinitionVM>
	{
		public UIViewDefinitionSelectionGridVM(string key, string viewCode = null) : base(key)
		{
			// Sends viewCode as a route value. Its default is null when the caller omits it.
			DataSource = new AjaxGridDataSource("AllForViewCode", "UIViewDefinitions", new { viewCode }, "");
			PersistStateToUrl = false;
		}

		public override bool Checkboxes => false;

		public override IEnumerable<GridColumn> GetColumns()
		{
			yield return new GridDataColumn(nameof(UIViewDefinitionDto.Name));
		}
	}
}
