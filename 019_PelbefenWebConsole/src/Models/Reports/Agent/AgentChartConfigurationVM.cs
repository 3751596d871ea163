/*
 * Supplies the option lists for configuring an agent chart: three agent fields for category and
 * value selection, one fixed metric entry, and greater-than and less-than conditions. Each label
 * goes through the matching localizer when one is set and otherwise uses its English text, while
 * the Value carries a stable key, such as an AgentVM property name. The metric list is built once
 * in the constructor, and the other lists are rebuilt on every call. FromJson restores a saved
 * configuration into a fresh instance without localizers, and SetLocalizer can supply one
 * afterwards.
 */
using Kendo.Mvc.UI;
using Kendo.Mvc.UI.Fluent;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Localization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Reports.Agent
{
	public class AgentChartConfigurationVM : ChartConfigurationVM
	{
		IStringLocalizer _localizer;
		IStringLocalizer _sharedlocalizer;
		/// <summary>
		/// Built once in the constructor, so its label reflects the localizer present at that
		/// moment; a later SetLocalizer call does not relabel it.
		/// </summary>
		List<SelectListItem> metricItemList;
		/// <summary>
		/// Used by JSON deserialization. metricItemList starts with the "Agent" entry and no
		/// localizer is set.
		/// </summary>
		public AgentChartConfigurationVM() : this(null, null)
		{
		}

		/// <summary>
		/// Either localizer may be null, and every label below then falls back to its English key.
		/// _localizer labels the fields and the metric, and _sharedlocalizer labels the conditions.
		/// </summary>
		public AgentChartConfigurationVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer)
		{
			_localizer = localizer;
			_sharedlocalizer = sharedlocalizer;
			metricItemList = new List<SelectListItem>();
			metricItemList.Add(new SelectListItem { Text = _localizer != null ? _localizer["Agent"].Value : "Agent", Value = "Agent" });
		}
		/// <summary>
		/// Values are AgentVM property names taken with nameof, so renaming a property changes the
		/// stored value too. This list matches the one GetFileds returns.
		/// </summary>
		public override IEnumerable<SelectListItem> GetCategoryFileds()
		{
			var fileds = new List<SelectListItem>();
			fileds.Add(new SelectListItem { Text = _localizer != null ? _localizer["Agent Version"].Value : "Agent Version", Value = nameof(AgentVM.AgentVersion) });
			fileds.Add(new SelectListItem { Text = _localizer != null ? _localizer["Vendor"].Value : "Vendor", Value = nameof(AgentVM.Vendor) });
			fileds.Add(new SelectListItem { Text = _localizer != null ? _localizer["OS Version"].Value : "OS Version", Value = nameof(AgentVM.OperatingSystemVersion) });
			return fileds;
		}

		public override IEnumerable<SelectListItem> GetFileds()
		{
			var fileds = new List<SelectListItem>();
			fileds.Add(new SelectListItem { Text = _localizer != null ? _localizer["Agent Version"].Value : "Agent Version", Value = nameof(AgentVM.AgentVersion) });
			fileds.Add(new SelectListItem { Text = _localizer != null ? _localizer["Vendor"].Value : "Vendor", Value = nameof(AgentVM.Vendor) });
			fileds.Add(new SelectListItem { Text = _localizer != null ? _localizer["OS Version"].Value : "OS Version", Value = nameof(AgentVM.OperatingSystemVersion) });
			return fileds;
		}

		/// <summary>
		/// Returns the same list instance on every call, holding only the Agent entry.
		/// </summary>
		public override IEnumerable<SelectListItem> GetMetricsItems()
		{
			return metricItemList;
		}
		/// <summary>
		/// The values GreaterThan and LessThan are fixed; only their text is localized, through the
		/// shared localizer.
		/// </summary>
		public override IEnumerable<SelectListItem> GetConditions()
		{
			List<SelectListItem> conditions = new List<SelectListItem>();
			conditions.Add(new SelectListItem { Text = _sharedlocalizer != null ? _sharedlocalizer["GreaterThan"].Value : "Greater than", Value = "GreaterThan" });
			conditions.Add(new SelectListItem { Text = _sharedlocalizer != null ? _sharedlocalizer["LessThan"].Value : "Less than", Value = "LessThan" });

			return conditions;
		}

		/// <summary>
		/// Replaces only _localizer, so condition labels still depend on _sharedlocalizer, which
		/// stays null on a deserialized instance.
		/// </summary>
		public override void SetLocalizer(IStringLocalizer localizer)
		{
			this._localizer = localizer;
		}

		/// <summary>
		/// Agent charts offer no date aggregates: the list is always empty.
		/// </summary>
		public override IEnumerable<SelectListItem> GetDateAggregates()
		{
			List<SelectListItem> aggregates = new List<SelectListItem>();
			
			return aggregates;
		}
		/// <summary>
		/// Newtonsoft builds the result with the parameterless constructor, so both localizers are
		/// null until SetLocalizer is called.
		/// </summary>
		public override IChartConfiguration FromJson(string value)
		{
			return JsonConvert.DeserializeObject<AgentChartConfigurationVM>(value);

		}
	}

}
