/*
 * Grid of cost centers loaded over ajax from the "All" action of "CostCenters". Column titles come
 * from the attribute definitions passed to the constructor, matched by system code. Custom
 * attributes become extra columns. When the selected view shows the attachments column, the data
 * request is asked to include attachments.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;

namespace Pelbefen.Web.Console.Models.Core.CostCenter;

public class CostCentersGridVM : GridReportVM<CostCenterVM>
{
	#region Properties
	private List<GridDataColumn> attributeValueColumns = new();
	private List<DTO.CMDB.AttributeDefinition.AttributeDefinitionDto> attributes = new();

	public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource("All", "CostCenters");
	#endregion Properties

	#region Constructors
	public CostCentersGridVM() : base("GridCostCenters")
	{
		Maximize = true;
	}

	public CostCentersGridVM(List<DTO.CMDB.AttributeDefinition.AttributeDefinitionDto> attributes) : this()
	{
		Maximize = true;

		this.attributes = attributes;

		// Keeps the first definition per name, drops system attributes, and keeps only names made
		// of letters or digits: "Region2" stays, while "Cost area" and "Code-1" are dropped.
		var attributeslinq = attributes
		.GroupBy(c => c.Name)
		.Select(g => g.First())
		.Where(
			c =>
			c.SystemAttributeCode == null
			&&
			c.Name.All(char.IsLetterOrDigit)
		);

		foreach (var a in attributeslinq)
		{
			var col = new GridAttributeValueColumn(a);
			col.Name += ".Value";
			attributeValueColumns.Add(col);
		}
	}
	#endregion

	public override IEnumerable<GridColumn> GetColumns()
	{
		// Fixed columns come first, then the custom attribute columns, then update/delete. When no
		// definition carries a code, the title is null, as it always is with the parameterless
		// constructor's empty list.
		yield return new GridDataColumn(nameof(CostCenterVM.Number))
			.Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.CostCenterNumber)?.LabelTranslated);
		yield return new GridDataColumn(nameof(CostCenterVM.SubNumber))
			.Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.CostCenterSubNumber)?.LabelTranslated);
		yield return new GridDataColumn(nameof(CostCenterVM.Name))
			.Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.CostCenterName)?.LabelTranslated);
		yield return new GridDataColumn(nameof(CostCenterVM.Description)).Hide().Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.CostCenterDescription)?.LabelTranslated);
		// Attachments render through the "fileAttchmentsTemplate" client template, cannot be
		// sorted or filtered, and start hidden like Description.
		yield return new GridDataColumn(nameof(CostCenterVM.FileAttachments))
			.Hide().Sortable(false).Filterable(false)
			.Template("fileAttchmentsTemplate").Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.CostCenterAttachments)?.LabelTranslated);

		foreach (var column in attributeValueColumns)
		{
			yield return column;
		}

		yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
	}

	public override void SelectViewDefinition(Guid? id)
	{
		base.SelectViewDefinition(id);
		// Runs after the base has selected the view, so the hidden state is current. TryAdd leaves
		// an existing key in place, so selecting views again does not fail.
		if (!IsColumnHidden(nameof(CostCenterVM.FileAttachments)))
		{
			var ajaxDataSource = DataSource as AjaxGridDataSource;
			ajaxDataSource.RouteData.TryAdd("includeFileAttachments", true);
		}
	}
}
