/*
 * Builds the report definition for agent charts, pairing an AgentFilterVM data source with a
 * default column chart that counts agents per vendor.
 */
using Kendo.Mvc.UI;
using Kendo.Mvc.UI.Fluent;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Reports.Agent
{
	public class AgentChartReportDefinitionVM : ReportDefinitionVM
	{
		public AgentChartReportDefinitionVM()
		{
		}
		/// <summary>
		/// Sets only a configuration without localizers; Filter and Module are left as the base
		/// constructor leaves them.
		/// </summary>
		public AgentChartReportDefinitionVM(List<LanguageCode> avalaibleLanguages) : base(avalaibleLanguages)
		{
			Configuration = new AgentChartConfigurationVM();
		}
		public AgentChartReportDefinitionVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer, List<LanguageCode> avalaibleLanguages, ChartReportModule module) : base(avalaibleLanguages)
		{
			Filter = new AgentFilterVM(localizer, sharedlocalizer, module);
			// Keeps the data request's CategoryField in step with the Vendor category set in the
			// configuration below.
			Filter.DataSource.RouteData.TryAdd("CategoryField", "Vendor");
			Module = module;
			ChartType = ChartType.Column;
			// localizer is dereferenced directly here, so this constructor needs a non-null
			// localizer. Text is a fixed literal and is not localized.
			Configuration = new AgentChartConfigurationVM(localizer, sharedlocalizer) { Field = "Vendor", CategoryField = "Vendor", Aggregate = "count", MetricsItem = "Agent", Name = localizer["Vendor"].Value, Icon = "fa-user-chart", Text = "Licznik", Color = "#3f6ba1" };
		}
	}
}
