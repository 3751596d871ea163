/*
 * Supplies the option lists for configuring a configuration item chart. The constructor seeds
 * metricItemList with an ASSET entry, and Initialize then loads attribute definitions through the
 * API's cached attribute client and appends them, with attribute Ids as values and translated
 * labels as text. Category fields come only from Initialize, so GetCategoryFileds is empty until
 * it has run. GetAggregates offers periods from day to year with localized labels. FromJson
 * returns a fresh, uninitialized instance without localizers.
 */
using Kendo.Mvc.UI;
using Kendo.Mvc.UI.Fluent;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.Reports.CMDB
{
	/// <summary>
	/// Chart configuration for configuration item reports. The parameterless constructor has no
	/// localizers, so its labels use the raw keys.
	/// </summary>
	public class CMDBChartConfigurationVM : ChartConfigurationVM
	{
		IStringLocalizer _localizer;
		IStringLocalizer _sharedlocalizer;
		/// <summary>
		/// Starts with the ASSET entry and grows with each Initialize call.
		/// </summary>
		List<SelectListItem> metricItemList;
		/// <summary>
		/// Empty until Initialize fills it with asset attributes.
		/// </summary>
		List<SelectListItem> categoryFiledList = new List<SelectListItem>();
		/// <summary>
		/// Used by JSON deserialization in FromJson. Here metricItemList starts with the "ASSET"
		/// entry and no localizer is set.
		/// </summary>
		public CMDBChartConfigurationVM() : this(null, null)
		{
		}

		public CMDBChartConfigurationVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer)
		{
			_localizer = localizer;
			_sharedlocalizer = sharedlocalizer;
			metricItemList = new List<SelectListItem>();
			metricItemList.Add(new SelectListItem { Text = _localizer != null ? _localizer["ASSET"].Value : "ASSET", Value = "ASSET" });
		}

		/// <summary>
		/// Each call appends again, so a second call duplicates the entries in both lists.
		/// </summary>
		public async Task Initialize(ApiContext apiContext)
		{
			// Two separate lookups in the CMDB module: configuration item attributes and asset
			// attributes.
			var allAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.ConfigurationItem);
			var assetAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset);
			// Configuration item attributes of Numeric or DictionaryValue type; these go into
			// metricItemList.
			var categoryFilds = from attribute in allAttributes
								where attribute.DataType == AttributeDataType.Numeric || attribute.DataType == AttributeDataType.DictionaryValue
								select attribute;

			// Asset dictionary attributes with no system attribute code; these go into
			// categoryFiledList.
			var metricFilds = assetAttributes.Where(x => x.DataType == AttributeDataType.DictionaryValue && x.SystemAttributeCode == null);

			foreach (var attribute in categoryFilds)
			{
				// Value is the attribute Id as text, so a saved selection refers to an attribute
				// by Id, not by label.
				metricItemList.Add(new SelectListItem { Text = attribute.LabelTranslated, Value = attribute.Id.ToString() });
			}

			foreach (var attribute in metricFilds)
			{
				categoryFiledList.Add(new SelectListItem { Text = attribute.LabelTranslated, Value = attribute.Id.ToString() });
			}
		}

		/// <summary>
		/// Values 0 to 4 stand for Day, Week, Month, Quarter and Year, in that order. Labels fall
		/// back to English when no shared localizer is set.
		/// </summary>
		public override IEnumerable<SelectListItem> GetAggregates()
		{
			List<SelectListItem> aggregates = new List<SelectListItem>();
			aggregates.Add(new SelectListItem { Text = _sharedlocalizer != null ? _sharedlocalizer["Day"].Value : "Day", Value = "0" });
			aggregates.Add(new SelectListItem { Text = _sharedlocalizer != null ? _sharedlocalizer["Week"].Value : "Week", Value = "1" });
			aggregates.Add(new SelectListItem { Text = _sharedlocalizer != null ? _sharedlocalizer["Month"].Value : "Month", Value = "2" });
			aggregates.Add(new SelectListItem { Text = _sharedlocalizer != null ? _sharedlocalizer["Quarter"].Value : "Quarter", Value = "3" });
			aggregates.Add(new SelectListItem { Text = _sharedlocalizer != null ? _sharedlocalizer["Year"].Value : "Year", Value = "4" });
			return aggregates;
		}

		public override IEnumerable<SelectListItem> GetCategoryFileds()
		{
			return categoryFiledList;
		}

		/// <summary>
		/// Newtonsoft builds the result with the parameterless constructor and does not run
		/// Initialize, so its category list is empty and its metric list holds only ASSET.
		/// </summary>
		public override IChartConfiguration FromJson(string value)
		{
			return JsonConvert.DeserializeObject<CMDBChartConfigurationVM>(value);
		}
	}
}
