/*
 * Defines the two filter fields for configuration item reports, a CI selection and a CI type
 * selection, both with editor templates. The data source reads from the CMDB controller's
 * AllReportData action with page size 20.
 */
using Kendo.Mvc.UI;
using Kendo.Mvc.UI.Fluent;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using System.ComponentModel.Design;

namespace Pelbefen.Web.Console.Models.Reports.CMDB
{
	public class CMDBFilterVM : FilterVM<ConfigurationItemVM>
	{
		private readonly IStringLocalizer _localizer;
		private readonly IStringLocalizer _sharedLocalizer;
		private Dictionary<string, string> CITypesDropDown;
		private Dictionary<string, string> ConfigurationItemsDropDown;
		private List<FilterItem> attributeValueItems;

		public CMDBFilterVM(IStringLocalizer localizer, IStringLocalizer sharedLocalizer) : base("FilterCMDB")
		{
			_localizer = localizer;
			_sharedLocalizer = sharedLocalizer;
			DataSource = new AjaxDataSource(readAction: "AllReportData", readController: "CMDB", routeData: null, pageSize: 20);
			GenerateOperators(_localizer, sharedLocalizer);
		}
		/// <summary>
		/// CI type operators come from the main localizer, and CI operators are multi-select
		/// operators from the shared localizer.
		/// </summary>
		private void GenerateOperators(IStringLocalizer localizer = null, IStringLocalizer sharedLocalizer = null)
		{
			CITypesDropDown = FilterOperators.GetDropDownOperators(localizer);
			ConfigurationItemsDropDown = FilterOperators.GetMultiSelectOperators(sharedLocalizer);
		}

		/// <summary>
		/// An iterator yielding two items. Labels are localized on each enumeration, so _localizer
		/// must be non-null.
		/// </summary>
		public override IEnumerable<FilterItem> GetItems()
		{
			yield return new FilterItem("HorizonFilter.ConfigurationItems", _localizer["CI"].Value, "number", ConfigurationItemsDropDown).Template("Editor");
			yield return new FilterItem("HorizonFilter.CITypeId", _localizer["CI type"].Value, "number", CITypesDropDown).Template("Editor");
		}

		/// <summary>
		/// Only resets attributeValueItems to an empty list; both arguments are unused.
		/// </summary>
		public override async Task Initialize(ApiContext apiContext, IMapper mapper)
		{
			attributeValueItems = new List<FilterItem>();
		}
	}

}
