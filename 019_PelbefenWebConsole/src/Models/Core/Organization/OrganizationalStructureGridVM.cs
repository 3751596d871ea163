/*
 * Grid model for an organization's organizational structure tree list, loaded by ajax from the
 * OrganizationalStructures controller's All action and filtered by organization id. Columns are
 * produced lazily, and the caller's claims decide which row actions appear.
 */
using Kendo.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.OrganizationalStructure;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Security.Claims;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.Core.UserGroup;

namespace Pelbefen.Web.Console.Models.Core.Organization {
	public class OrganizationalStructureGridVM : GridReportVM<OrganizationalStructureVM> {
		/// <summary>
		/// Kept only so GetColumns can check permissions when the columns are enumerated.
		/// </summary>
		private ClaimsPrincipal user;
		public OrganizationVM Organization { get; }
		public Guid OrganizationId { get; set; }
		/// <summary>
		/// Guid.Empty is used when the organization has no Id.
		/// </summary>
		public OrganizationalStructureGridVM(OrganizationVM organization, ClaimsPrincipal user) : base("TreeListOrganizationalStructures") {
			Organization = organization;
			OrganizationId = organization.Id.GetValueOrDefault();
			ConfigureDefaultSort(nameof(OrganizationalStructureVM.Name), ListSortDirection.Ascending);
			// The anonymous route object copies OrganizationId at this point, so the property must
			// already be assigned. Changing the property later does not change the request.
			DataSource = new AjaxGridDataSource(nameof(Pelbefen.Web.Console.Controllers.OrganizationalStructuresController.All), "OrganizationalStructures", new { OrganizationId }, "");
			this.user = user;
		}

		/// <summary>
		/// Leaves Organization null, for callers that know only the id.
		/// </summary>
		public OrganizationalStructureGridVM(Guid organizationId, ClaimsPrincipal user) : base("TreeListOrganizationalStructures") {
			OrganizationId = organizationId;
			ConfigureDefaultSort(nameof(OrganizationalStructureVM.Name), ListSortDirection.Ascending);
			DataSource = new AjaxGridDataSource(nameof(Pelbefen.Web.Console.Controllers.OrganizationalStructuresController.All), "OrganizationalStructures", new { OrganizationId }, "");
			this.user = user;
		}

		/// <summary>
		/// An iterator, so permission checks run during enumeration, not at construction. The
		/// action column is always yielded last, even when no permission adds an action to it.
		/// </summary>
		public override IEnumerable<GridColumn> GetColumns() {
			GridCrudColumn gridCrudColumn = new(GridCrudAction.None);
			yield return new GridDataColumn(nameof(OrganizationalStructureVM.Name)).TemplateId("organizational-treelist-template").MinWidth(50);
			yield return new GridDataColumn(nameof(OrganizationalStructureVM.FullPathName));
			yield return new GridDataColumn(nameof(OrganizationalStructureVM.Description));
			yield return new GridDataColumn($"{nameof(OrganizationalStructureVM.ManagedBy)}.{nameof(PersonVM.FullName)}").Titled("Managed by").Template("managedByPersonFullNameLinkTemplate");
			yield return new GridDataColumn($"{nameof(OrganizationalStructureVM.ManagedByUserGroup)}.{nameof(UserGroupVM.Name)}").Titled("Managed by user group").Template("nullableRefTemplate");
			yield return new GridDataColumn($"{nameof(OrganizationalStructureVM.UserGroupsFormatted)}");
			yield return new GridDataColumn(nameof(OrganizationalStructureVM.IdentificationNumber));
			// Hidden by default. Despite the Active title, the column is bound to the Disabled
			// flag and rendered through its template.
			yield return new GridDataColumn(nameof(OrganizationalStructureVM.Disabled)).Hide().Titled("Active").Template("OrganizationalStructureDisabledIconTemplate");
			if(user.HasPermission(PermissionCode.PossibilityToEditOrganizationalStructureItem)) {
				gridCrudColumn.AddAction(new GridUpdateAction());
			}
			if(user.HasPermission(PermissionCode.PossibilityToRemoveOrganizationalStructureItem)) {
				gridCrudColumn.AddAction(new GridDeleteAction());
			}
			if(user.HasPermission(PermissionCode.PossibilityToAddOrganizationalStructureItem)) {
				gridCrudColumn.AddAction(new GridAction("addStructure", "addStructure", "far fa-plus"));
			}
			yield return gridCrudColumn;
		}
	}
}
