/*
 * Grid of cost-center attribute definitions loaded from the "All" action of
 * "CostCenterAttributes", with icon columns for the required and unique flags, plus update and
 * delete actions.
 */
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Models.Core.CostCenterAttribute;

public class CostCenterAttributeDefinitionGridVM : GridReportVM<AttributeDefinitionVM>
{
	public CostCenterAttributeDefinitionGridVM() : base ("GridCostCenterAttributes")
	{
		AutoFill = true;
	}

	public override GridDataSource DataSource
	{
		get
		{
			// A new source is built on every read, so changes made to a returned instance, such as
			// its route values, are not kept.
			return new AjaxGridDataSource("All", "CostCenterAttributes");
		}
	}

	public override IEnumerable<GridColumn> GetColumns()
	{
		yield return new GridDataColumn(nameof(AttributeDefinitionVM.Name));
		yield return new GridDataColumn(nameof(AttributeDefinitionVM.LabelTranslated));
		yield return new GridDataColumn(nameof(AttributeDefinitionVM.DictionaryDefinitionName));
		yield return new GridDataColumn(nameof(AttributeDefinitionVM.DataFormat));
		// Required and Unique show through the RequiredIconTemplate and UniqueIconTemplate client
		// templates rather than as raw values.
		yield return new GridDataColumn(nameof(AttributeDefinitionVM.Required)).Template("RequiredIconTemplate");
		yield return new GridDataColumn(nameof(AttributeDefinitionVM.Unique)).Template("UniqueIconTemplate");

		// Only the data type display column has filtering turned off.
		yield return new GridDataColumn(nameof(AttributeDefinitionVM.DataTypeDisplayName)).Filterable(false);
		yield return new GridCrudColumn(
			 GridCrudAction.Update
			 | GridCrudAction.Delete
			 );

	}
}
