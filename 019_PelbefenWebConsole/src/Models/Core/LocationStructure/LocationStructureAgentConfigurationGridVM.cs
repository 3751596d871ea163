/*
 * Builds the Kendo tree-list grid that shows an organization's location structures with each one's
 * agent configuration group. Rows come by Ajax from the LocationStructures controller's All
 * action, which receives the current OrganizationId and OnlyRoot = true. The grid is sorted by
 * Name ascending by default and has no checkboxes. Only Name and Configuration are visible at
 * first; the other columns start hidden.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Organization;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Models.Core.LocationStructure
{
	public class LocationStructureAgentConfigurationGridVM : GridReportVM<LocationStructureVM>
	{
		private readonly ClaimsPrincipal user;
		public LocationStructureAgentConfigurationGridVM(Guid organizationId, ClaimsPrincipal user)
			: base("TreeListLocationStructureAgentConfiguration")
		{
			Deffered = true;
			OrganizationId = organizationId;
			this.user = user;
			
			ConfigureDefaultSort("Name", Kendo.Mvc.ListSortDirection.Ascending);
		}

		/// <summary>
		/// Expression-bodied, so a new data source is built on every read and always carries the
		/// OrganizationId current at that moment, even if it was set after construction.
		/// </summary>
		public override GridDataSource DataSource => 
			new AjaxGridDataSource("All", "LocationStructures", new { OrganizationId, OnlyRoot = true });

		public OrganizationVM Organization { get; }

		public Guid OrganizationId { get; set; }

		/// <summary>
		/// Fixed to false whatever the base grid would offer, so rows cannot be multi-selected
		/// here.
		/// </summary>
		public override bool Checkboxes {
			get {
				return false;
			}
		}

		public override IEnumerable<GridColumn> GetColumns()
		{
			yield return new GridDataColumn("Name")
				.TemplateId("location-treelist-template");

			yield return new GridDataColumn("AgentConfigurationGroup.Name")
				.Titled("Configuration")
				.Template("orgStructAgentConfigurationTemplate")
				.DefaultColumnWidth(200);

			yield return new GridDataColumn("Description").Hide();
			yield return new GridDataColumn("AddressCity").Hide();
			yield return new GridDataColumn("AddressStreet").Hide();
			yield return new GridDataColumn("AddressZipCode").Hide();
			yield return new GridDataColumn("PhoneNumbers").Hide();
			yield return new GridDataColumn("TerritorialCode").Hide();
			yield return new GridDataColumn("LocationStructureTypeName").Hide();
			
			yield return new GridDataColumn("ManagedBy.FullName")
				.Titled("Managed by")
				.Template("managedByPersonFullNameLinkTemplate")
				.Hide();
			
			yield return new GridDataColumn("ManagedByUserGroup.Name")
				.Titled("Managed by user group")
				.Template("nullableRefTemplate")
				.Hide();

			// The action column gets only the update action, and it is added for every user with
			// no permission check.
			var crudCol = new GridCrudColumn();

			crudCol.AddAction(new GridUpdateAction());

			yield return crudCol;
		}
	}
}
