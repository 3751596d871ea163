/*
 * Describes the filter fields available for agent chart reports and where their data is read from.
 * Each constructor points the data source at the Agents controller's AllReportData action with
 * page size 20, and fills the operator dictionaries from FilterOperators. GetItems lazily yields
 * the agent fields with localized labels, then any asset fields that InitializeAssetFilter
 * borrowed from an asset management filter, renamed and labelled with an [A] prefix. Initialize
 * sets a sort key that moves those asset fields toward the end of an alphabetical list.
 * InitializeAssetFilter is separate from Initialize and must be awaited before GetItems for asset
 * fields to appear.
 */
using Pelbefen.Shared.Common;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Reports.CMDB;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using Pelbefen.Web.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel.Design;
using Pelbefen.Web.ApiClient;
using Microsoft.Extensions.Localization;
using AutoMapper;

namespace Pelbefen.Web.Console.Models.Reports.Agent
{
	public class AgentFilterVM : FilterVM<AgentVM>
	{
		/// <summary>
		/// GetItems uses this for every field label without a null check, so GetItems needs the
		/// constructor that receives localizers.
		/// </summary>
		IStringLocalizer _localizer;
		/// <summary>
		/// Operator dictionaries from FilterOperators, built in GenerateOperators. GetItems passes
		/// one of them to each FilterItem according to its type.
		/// </summary>
		Dictionary<string, string> DateOperators;
		Dictionary<string, string> TimeOperators;
		Dictionary<string, string> DropDownOperators;
		Dictionary<string, string> StringOperators;
		Dictionary<string, string> BitOperators;
		Dictionary<string, string> NumberOperators;
		/// <summary>
		/// Filled only by InitializeAssetFilter and yielded at the end of GetItems. Each call to
		/// that method adds another copy of the asset fields.
		/// </summary>
		List<FilterItem> AssetFilters = new List<FilterItem>();
		public AgentFilterVM() : base("FilterAgent")
		{
			DataSource = new AjaxDataSource(readAction: "AllReportData", readController: "Agents", routeData: null, pageSize: 20);
			GenerateOperators(null);
		}
		public AgentFilterVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer, ChartReportModule module) : base("FilterAgent")
		{
			// Adds the module to the route data of every read request.
			DataSource = new AjaxDataSource(readAction: "AllReportData", readController: "Agents", routeData: new { module = module }, pageSize: 20);
			this._localizer = localizer;
			// Operator labels come from the shared localizer, while field labels use _localizer.
			GenerateOperators(sharedlocalizer);
		}
		/// <summary>
		/// Replaces all six dictionaries. The parameterless constructor passes null when no
		/// localizer is available.
		/// </summary>
		private void GenerateOperators(IStringLocalizer localizer = null)
		{
			DateOperators = FilterOperators.GetDateOperators(localizer);
			TimeOperators = FilterOperators.GetTimeOperators(localizer);
			DropDownOperators = FilterOperators.GetDropDownOperators(localizer);
			BitOperators = FilterOperators.GetBitOperators(localizer);
			StringOperators = FilterOperators.GetStringOperators(localizer);
			NumberOperators = FilterOperators.GetNumberOperators(localizer);
		}

		public async Task InitializeAssetFilter(ApiContext apiContext, IStringLocalizer assetLocalizer, IStringLocalizer<SharedResource> sharedlocalizer, IMapper mapper)
		{

			// The asset filter is built and initialized here only so its field list can be read;
			// its own name, FilterAssetManagement, is not kept.
			var filter = new AssetManagementFilterVM(assetLocalizer, sharedlocalizer, "FilterAssetManagement");
			await filter.Initialize(apiContext, mapper);
			var result = filter.GetItems();
			// Drops items that the asset filter also holds in attributeValueItems, so only the
			// remaining fields are borrowed.
			result = result.Where(x => !filter.attributeValueItems.Contains(x));
			// AddRange enumerates the projection once, so the lambda runs once per item and
			// changes the asset filter's items in place rather than copies of them.
			AssetFilters.AddRange(result.Select(x =>
			{
				// Every HorizonFilter. occurrence gains the Asset segment, so HorizonFilter.Vendor
				// becomes HorizonFilter.Asset.Vendor and stays distinct from the agent field of
				// the same name. Initialize's sort key looks for the [A] label prefix.
				x.Name = x.Name.Replace("HorizonFilter.", "HorizonFilter.Asset.");
				x.Label = $"[A] {x.Label}";
				return x;
			}));
		}

		/// <summary>
		/// An iterator: nothing runs until enumeration. Each enumeration creates new agent
		/// FilterItem objects and localizes their labels again, while the asset items are the same
		/// stored objects every time.
		/// </summary>
		public override IEnumerable<FilterItem> GetItems()
		{
			yield return new FilterItem("HorizonFilter.AgentVersion", _localizer["Agent Version"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.Name", _localizer["Name"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.Model", _localizer["Model"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.Vendor", _localizer["Vendor"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.CreatedDate", _localizer["Created"].Value, "date", DateOperators);
			yield return new FilterItem("HorizonFilter.LastSeenDate", _localizer["Last Seen"].Value, "date", DateOperators);
			yield return new FilterItem("HorizonFilter.LastRebootTime", _localizer["Last Reboot"].Value, "date", DateOperators);
			yield return new FilterItem("HorizonFilter.FirstCheckInTime", _localizer["First check in"].Value, "date", DateOperators);
			yield return new FilterItem("HorizonFilter.LastCheckInTime", _localizer["Last check in"].Value, "date", DateOperators);
			yield return new FilterItem("HorizonFilter.OperatingSystemVersion", _localizer["OS Version"].Value, "number", StringOperators);
			
			yield return new FilterItem("HorizonFilter.NetworkName", _localizer["Network name"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.ServiceTag", _localizer["Service tag"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.MotherBoardManufacturer", _localizer["Motherboard Manufacturer"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.MotherBoardModel", _localizer["Motherboard Model"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.MotherBoardVersion", _localizer["Motherboard Version"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.MotherBoardSerialNumber", _localizer["Motherboard Serial Number"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.CpuModel", _localizer["CPU model"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.HddSerialNumber", _localizer["Hdd Serial Number"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.HddType", _localizer["Hdd type"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.MemorySizeInMegabytes", _localizer["Memory size"].Value, "number", NumberOperators);
			yield return new FilterItem("HorizonFilter.MemoryMaxSize", _localizer["Memory max size"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.MemorySlotsNumber", _localizer["Memory slots number"].Value, "string", StringOperators);
			
			yield return new FilterItem("HorizonFilter.InstallationId", _localizer["Installation Id"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.LastIP", _localizer["Last IP Address"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.ConnectionGatewayIP", _localizer["Connection gateway IP"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.DNSServer1", _localizer["DNS server 1"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.DNSServer2", _localizer["DNS server 2"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.DHCPServer", _localizer["DHCP server"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.MacAddress", _localizer["MAC address"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.IMEINo", _localizer["IMEI"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.SerialNo", _localizer["Serial no"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.OperatingSystem", _localizer["Operating System"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.OperatingSystemBuildVersion", _localizer["OS build version"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.LoggedUser", _localizer["Logged user"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.LastLoggedUserLogin", _localizer["Last logged userlogin"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.TeamViewerId", _localizer["TeamViewer ID"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.DomainControllerName", _localizer["Domain controller"].Value, "string", StringOperators);
			// Id fields use drop-down operators and the Editor template instead of free text.
			yield return new FilterItem("HorizonFilter.OrganizationalStructureId", _localizer["Organizational structure"].Value, "number", DropDownOperators).Template("Editor");
			yield return new FilterItem("HorizonFilter.UsedById", _localizer["Used by"].Value, "number", DropDownOperators).Template("Editor");
			yield return new FilterItem("HorizonFilter.LastLoggedPersonId", _localizer["Last logged user"].Value, "number", DropDownOperators).Template("Editor");
			yield return new FilterItem("HorizonFilter.DomainControllerId", _localizer["Domain controller"].Value, "number", DropDownOperators).Template("Editor");

			yield return new FilterItem("HorizonFilter.WarrantyExpired", _localizer["Warranty date"].Value, "date", DateOperators);
			yield return new FilterItem("HorizonFilter.ExternalKey", _localizer["External key"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.ChassisType", _localizer["Chassis type"].Value, "string", StringOperators);
			yield return new FilterItem("HorizonFilter.ChassisSerialNumber", _localizer["Chassis serial number"].Value, "string", StringOperators);


			// Asset fields come last in yield order.
			foreach (var item in this.AssetFilters)
			{
				yield return item;
			}
		}

		/// <summary>
		/// Uses neither argument and loads nothing; it only sets OrderBy.
		/// </summary>
		public override async Task Initialize(ApiContext apiContext, IMapper mapper)
		{
			// Asset labels start with [A] from InitializeAssetFilter, and the ZZZ_ prefix moves
			// them toward the end of an alphabetical sort. For example, [A] Vendor is keyed
			// ZZZ_[A] Vendor, while the agent label Vendor stays as is.
			OrderBy = x => x.Label.StartsWith("[A]") ? $"ZZZ_{x.Label}" : x.Label;
		}
	}
}
