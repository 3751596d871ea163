/*
 * Describes a deferred tree-list grid of one organization's structure units with each unit's agent
 * configuration group. The constructor records the organization id and the user and sets a default
 * ascending sort by Name. The DataSource property builds a new Ajax source on each read,
 * requesting the All action of OrganizationalStructures for that organization with unit details
 * filled in. Checkboxes are turned off, several detail columns are hidden, and the row action
 * column carries update as its only action.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Organization;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Models.Core.OrganizationalStructure
{
	/// <summary>
	/// Organizational structure agent configuration grid view model.
	/// </summary>
	/// <seealso cref="Pelbefen.Web.Console.Models.Common.GridReportVM&lt;Pelbefen.Web.Console.Models.Core.OrganizationalStructure.OrganizationalStructureVM&gt;" />
	public class OrganizationalStructureAgentConfigurationGridVM : GridReportVM<OrganizationalStructureVM>
	{

		public OrganizationalStructureAgentConfigurationGridVM(Guid organizationId, ClaimsPrincipal user) : base("TreeListOrganizationalStructureAgentConfiguration")
		{
			Deffered = true;
			this.OrganizationId = organizationId;
			this.user = user;
			ConfigureDefaultSort("Name", Kendo.Mvc.ListSortDirection.Ascending);
		}

		/// <summary>
		/// Computed on every access rather than stored, so a change to OrganizationId after
		/// construction is reflected in the next request.
		/// </summary>
		public override GridDataSource DataSource => new AjaxGridDataSource("All", "OrganizationalStructures", new { organizationId = OrganizationId, fillOrganizationalUnitDetails = true });

		public OrganizationVM Organization { get; }

		public Guid OrganizationId { get; set; }

		private ClaimsPrincipal user;

		public override bool Checkboxes => false;

		public override IEnumerable<GridColumn> GetColumns() {
			yield return new GridDataColumn("Name").TemplateId("organizational-treelist-template").MinWidth(50);
			// Reads the nested AgentConfigurationGroup.Name of each row and renders it through the
			// orgStructAgentConfigurationTemplate, with a default width of 200.
			yield return new GridDataColumn("AgentConfigurationGroup.Name").Titled("Configuration").Template("orgStructAgentConfigurationTemplate").DefaultColumnWidth(200);
			// This and the remaining data columns are marked with Hide.
			yield return new GridDataColumn("FullPathName").Hide();
			yield return new GridDataColumn("Description").Hide();
			yield return new GridDataColumn("ManagedBy.FullName").Titled("Managed by").Template("managedByPersonFullNameLinkTemplate").Hide();
			yield return new GridDataColumn("ManagedByUserGroup.Name").Titled("Managed by user group").Template("nullableRefTemplate").Hide();
			// Starts with GridCrudAction.None, and update is the only action then added.
			var crudColumn = new GridCrudColumn(GridCrudAction.None);
			crudColumn.AddAction(new GridUpdateAction());
			yield return crudColumn;
		}
	}
}
