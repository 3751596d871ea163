/*
 * Builds the organization's location structure tree-list grid, with rows loaded by Ajax from the
 * AllForGrid action of LocationStructures. GetColumns yields the fixed columns first, then the
 * dynamic attribute columns, then an action column whose buttons depend on the user's permissions.
 * Initialize fills the dynamic columns from the default location form's attributes. It must be
 * awaited before the columns are enumerated, or no attribute columns appear. AvalaibleTypes is
 * held only for the view to use.
 */
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Organization;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.LocationStructure;
using Pelbefen.Web.DTO.Settings.Dictionary;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Models.Core.LocationStructure
{
	public class LocationStructureGridVM : GridReportVM<LocationStructureGridInlineVM>
	{
		private readonly ClaimsPrincipal user;

		public Microsoft.AspNetCore.Mvc.Rendering.SelectList AvalaibleTypes { get; set; }

		/// <summary>
		/// Filled only by Initialize and read by GetColumns each time the columns are enumerated.
		/// </summary>
		private List<GridDataColumn> attributeValueColumns = new List<GridDataColumn>();

		public LocationStructureGridVM(OrganizationVM organization, ClaimsPrincipal user, SelectList avalaibleTypes)
			: base("TreeListLocationStructures")
		{
			this.Organization = organization;
			this.user = user;
			this.AvalaibleTypes = avalaibleTypes;
			ConfigureDefaultSort("Name", Kendo.Mvc.ListSortDirection.Ascending);
		}

		public override GridDataSource DataSource =>
			new AjaxGridDataSource("AllForGrid", "LocationStructures", new { OrganizationId = this.Organization.Id });

		public OrganizationVM Organization { get; }

		public override IEnumerable<GridColumn> GetColumns()
		{

			yield return new GridDataColumn("Name").TemplateId("location-treelist-template");
			yield return new GridDataColumn("FullPathName");
			yield return new GridDataColumn("Description");
			yield return new GridDataColumn("AddressCity").Hide();
			yield return new GridDataColumn("AddressStreet").Hide();
			yield return new GridDataColumn("AddressZipCode").Hide();
			yield return new GridDataColumn("PhoneNumbers").Hide();
			yield return new GridDataColumn("TerritorialCode").Hide();
			yield return new GridDataColumn("IdentificationNumber").Hide();
			yield return new GridDataColumn("LocationStructureTypeName").Hide();
			yield return new GridDataColumn("ManagedBy.FullName")
				.Titled("Managed by")
				.Template("managedByPersonFullNameLinkTemplate");
			yield return new GridDataColumn("ManagedByUserGroupName")
				.Titled("Managed by user group")
				.Template("nullableRefTemplate");
			

			foreach (var col in this.attributeValueColumns)
			{
				yield return col;
			}

			var crudCol = new GridCrudColumn();

			// Each action is added only when the user holds the matching permission. With none of
			// them, an empty action column is still yielded.
			if (user.HasPermission(PermissionCode.PossibilityToEditLocationStructureItem))
			{
				crudCol.AddAction(new GridUpdateAction());
			}
			if (user.HasPermission(PermissionCode.PossibilityToRemoveLocationStructureItem))
			{
				crudCol.AddAction(new GridDeleteAction());
			}
			if (user.HasPermission(PermissionCode.PossibilityToAddLocationStructureItem))
			{
				crudCol.AddAction(new GridAction("addStructure", "addStructure", "far fa-plus"));
			}

			yield return crudCol;
		}






		/// <summary>
		/// Fetches the attribute definitions of the default LocationStructure form and adds one
		/// grid column for each eligible attribute.
		/// </summary>
		public async Task Initialize(ApiContext apiContext)
		{
			List<FormAttributeDto> values = await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.LocationStructure);
			AttributeDefinitionDto[] atts = values.Select(x => x.Attribute).ToArray();
			// Keeps the first definition for each name, because columns are keyed by name.
			// Example: two attributes both named Floor produce one column.
			AttributeDefinitionDto[] attsDist = atts.GroupBy(x => x.Name).Select(g => g.First()).ToArray();

			// Only names made entirely of letters or digits pass: Floor2 qualifies, while Room No
			// (with a space) does not. An empty name passes, because All is true on an empty
			// sequence. Attributes with a system code are left out.
			foreach (
				var attr in attsDist.Where(c => c.Name.All(char.IsLetterOrDigit))
					.Where(c => !c.SystemAttributeCode.HasValue))
			{

				GridDataColumn gridColumn;

				gridColumn = new GridAttributeValueColumn(attr, "", "");
				// The column reads the row's Values entry under the attribute name.
				gridColumn.SetValueAccessor<LocationStructureGridInlineVM>(x => x.Values.GetValueOrDefault(attr.Name));

				// For dictionary attributes this column is replaced by a foreign column whose
				// SelectList maps each value Id to its display Value.
				if (attr.DictionaryDefinitionId != null && attr.DataType == AttributeDataType.DictionaryValue)
				{
					// Each dictionary attribute awaits a cached definition lookup before its
					// column is built.
					DictionaryDefinitionDto dict = await apiContext.CachedDictionaryDefinitions.GetAsync(attr.DictionaryDefinitionId.Value);
					DictionaryDefinitionDto dictValues = dict;
					SelectList gridValues = new SelectList(dictValues.Values, "Id", "Value");

					gridColumn = new GridAttributeValueForeignColumn(attr, gridValues, "", "");
				}

				this.attributeValueColumns.Add(gridColumn);
			}
		}
	}
}
