/*
 * Contact grid used for picking contacts. It reuses the ContactsGridVM columns, removes the
 * update/delete column and can switch off filtering. Organization ids, when passed, point the data
 * source at contacts of those organizations plus unassigned ones. The grid state is not written to
 * the URL.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Contact;
using Pelbefen.Web.Console.Models.Core.CostCenter;
using Pelbefen.Web.Console.Models.Core.OrganizationalStructure;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.Organization;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

namespace Pelbefen.Web.Console.Models.Core.Organization;

public class ContactSelectGridVM : ContactsGridVM
{
	private bool disableFiltering;

	#region Properties

	public List<Guid> OrganizationIds { get; private set; }

	private List<GridDataColumn> attributeValueColumns = new();
	private List<DTO.CMDB.AttributeDefinition.AttributeDefinitionDto> attributes = new();
	#endregion

	#region Constructors
	public ContactSelectGridVM(string key, List<DTO.CMDB.AttributeDefinition.AttributeDefinitionDto> attributes, bool disableFiltering = false, bool deffered = false, List<Guid> organizationIds = null) : base(key, attributes)
	{
		this.disableFiltering = disableFiltering;
		OrganizationIds = organizationIds;
		Deffered = deffered;
		PersistStateToUrl = false;

		if (OrganizationIds != null)
		{
			// Replaces the base data source, sending the organizationIds list and
			// includeNotAssigned set to true; with null ids the source from the base stays.
			DataSource = new AjaxGridDataSource("All", "Contacts", new { organizationIds = OrganizationIds, includeNotAssigned = true });
		}
	}
	#endregion

	public override IEnumerable<GridColumn> GetColumns()
	{
		foreach (var column in base.GetColumns())
		{
			if (disableFiltering)
			{
				// When filtering is disabled, each data column is made non-filterable before it is
				// passed on.
				if (column is GridDataColumn dc)
				{
					dc.Filterable(false);
				}
			}

			// CRUD columns are dropped so that no update or delete actions appear in this grid.
			if (column is not GridCrudColumn)
			{
				yield return column;
			}
		}
	}
}
