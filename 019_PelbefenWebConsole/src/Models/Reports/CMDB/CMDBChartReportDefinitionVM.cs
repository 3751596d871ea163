/*
 * Builds the report definition for configuration item charts: a CMDBFilterVM reading CMDB data and
 * a default column chart that counts items per CI type. The three-argument constructor creates
 * both parts, and Initialize must then be awaited so that the filter and the configuration load
 * their API-backed data.
 */
using Kendo.Mvc.UI;
using Kendo.Mvc.UI.Fluent;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;

namespace Pelbefen.Web.Console.Models.Reports.CMDB
{
	public class CMDBChartReportDefinitionVM : ReportDefinitionVM
	{
		IStringLocalizer _localizer;
		IStringLocalizer _sharedlocalizer;
		List<SelectListItem> metricItemList;

		/// <summary>
		/// Sets only a configuration without localizers; its lists stay at their constructor
		/// defaults until its Initialize runs.
		/// </summary>
		public CMDBChartReportDefinitionVM(List<LanguageCode> avalaibleLanguages) : base( avalaibleLanguages)
		{
			Configuration = new CMDBChartConfigurationVM();
		}
		public CMDBChartReportDefinitionVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer, List<LanguageCode> avalaibleLanguages) : base (avalaibleLanguages)
		{
			_localizer = localizer;
			_sharedlocalizer = sharedlocalizer;
			Filter = new CMDBFilterVM(localizer, sharedlocalizer);
			// Keeps the data request's CategoryField equal to CITypeId, the category set in the
			// configuration below.
			Filter.DataSource.RouteData.TryAdd("CategoryField", "CITypeId");
			Module = ChartReportModule.CMDB;
			ChartType = ChartType.Column;
			// localizer is used without a null check, so it must be non-null. Text is a fixed
			// literal and is not localized.
			Configuration = new CMDBChartConfigurationVM(localizer,sharedlocalizer) { Field ="CITypeId", CategoryField ="CITypeId", Aggregate = "count" , MetricsItem = "ConfigurationItem",  Name = localizer["Configuration item"].Value, Icon = "fa-user-chart", Text = "Licznik", Color = "#3f6ba1" };
		}
		/// <summary>
		/// The casts expect the CMDBFilterVM and CMDBChartConfigurationVM that the three-argument
		/// constructor sets. The filter initializes first, then the configuration loads its
		/// attribute definitions.
		/// </summary>
		public async Task Initialize(ApiContext apiContext, IMapper mapper)
		{
			await ((CMDBFilterVM)Filter).Initialize(apiContext, mapper);
			await ((CMDBChartConfigurationVM)Configuration).Initialize(apiContext);
		}
	}
}
