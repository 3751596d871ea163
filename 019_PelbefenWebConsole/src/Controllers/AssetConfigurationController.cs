/*
 * Serves the asset configuration screens as partial views: grids for physical inventory lists,
 * inventory teams and software products, a general asset settings form, and the mobile application
 * configuration view. The settings form reads the "assets_general" section into a view model and
 * posts it back as a flat list of key/value pairs. Three "show in asset details" flags are held as
 * separate booleans in the stored section but as one list of keys in the view model, so they are
 * folded into a list on read and unfolded on save. A successful save sends a localized
 * notification.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.AssetManagement.Configuration;
using Pelbefen.Web.Console.Models.AssetManagement.Licenses;
using Pelbefen.Web.Console.Models.AssetManagement.PhysicalInventory;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Configuration.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
	/// <summary>
	/// The class-level policy applies to every action here, so each view and the save both require
	/// full access to asset configuration.
	/// </summary>
	[AuthorizePolice(PermissionCode.FullAccessToAssetConfiguration)]
	public class AssetConfigurationController : BaseHorizonController
	{
		/// <summary>
		/// Localizer used only to build the text of the notification sent after a successful save.
		/// </summary>
		private readonly IHtmlLocalizer<SharedResource> sharedLocalizer;

		public AssetConfigurationController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper, IHtmlLocalizer<SharedResource> sharedLocalizer) : base(apiContext, notifficationService, mapper)
		{
			this.sharedLocalizer = sharedLocalizer;
		}

		public IActionResult Index()
		{
			return View();
		}

		/// <summary>
		/// Each grid action creates its view model and awaits the base class's
		/// InitializedGridReport on it before rendering. The model must be initialized first
		/// because the partial view receives the same instance.
		/// </summary>
		public async Task<IActionResult> GetPhysicalInventoryListView()
		{
			var model = new PhysicalInventoryGridVM(autofill: true);
			await InitializedGridReport(model);
			// The view path is relative and points into the Configurations folder, not this
			// controller's own view folder.
			return PartialView("../Configurations/PhysicalInventoryListView", model);
		}

		public async Task<IActionResult> GetPhysicalInventoryTeamsView()
		{
			var model = new PhysicalInventoryTeamGridVM();
			await InitializedGridReport(model);
			return PartialView("../Configurations/PhysicalInventoryTeamsView", model);
		}

		public async Task<IActionResult> GetOthersGeneralView()
		{
			// The whole section comes back as one typed DTO, and its fields are copied one by one
			// into the form model.
			var configResults = await apiContext.Configuration.GetSection<AssetsGeneralConfigurationDto>("assets_general");
			var model = new AssetsGeneralConfigurationVM()
			{ 
				InheritingUsedByPersonToChildAssetsEnabled = configResults.InheritingUsedByPersonToChildAssetsEnabled,
				InheritingPersonOrgStructureWhenAssigningAssetEnabled = configResults.InheritingPersonOrgStructureWhenAssigningAssetEnabled,
				InheritingPersonLocStructureWhenAssigningAssetEnabled = configResults.InheritingPersonLocStructureWhenAssigningAssetEnabled,
				InheritingPersonLocationWhenAssigningAssetEnabled = configResults.InheritingPersonLocationWhenAssigningAssetEnabled,
				InheritingPersonCostCenterWhenAssigningAssetEnabled = configResults.InheritingPersonCostCenterWhenAssigningAssetEnabled,
				AssetsReturnToOrgStructureEnabled = configResults.AssetsReturnToOrgStructureEnabled,
				AssetsReturnToLocStructureEnabled = configResults.AssetsReturnToLocStructureEnabled,
				AssetsReturnToLocStructureDefaultValueId = configResults.AssetsReturnToLocStructureDefaultValueId,
				AssetsReturnToOrgStructureDefaultValueId = configResults.AssetsReturnToOrgStructureDefaultValueId,
				OpenDetailsAfterCreateAsset = configResults.OpenDetailsAfterCreateAsset,
				ValidateRequiredAssetAttributesOnAssigningAssetEnabled = configResults.ValidateRequiredAssetAttributesOnAssigningAssetEnabled,
				ShowAdditionalAttributeInAssetDetails = new List<string>()
			};
			// Each true flag adds its ConfigurationKey constant to the list. For example, if
			// UsedBy and InventoryNo are true and ManagedBy is false, the list holds those two
			// keys in that order. The POST action matches against the same constants, so the
			// values round-trip.
			if (configResults.ShowAssetUsedByInAssetDetails)
				model.ShowAdditionalAttributeInAssetDetails.Add(ConfigurationKey.ShowAssetUsedByInAssetDetails);
			if (configResults.ShowAssetManagedByInAssetDetails)
				model.ShowAdditionalAttributeInAssetDetails.Add(ConfigurationKey.ShowAssetManagedByInAssetDetails);
			if (configResults.ShowAssetInventoryNoInAssetDetails)
				model.ShowAdditionalAttributeInAssetDetails.Add(ConfigurationKey.ShowAssetInventoryNoInAssetDetails);


			// This is the same view that the POST action below renders by convention under its own
			// action name.
			return PartialView("../AssetConfiguration/AssetOthersGeneralView", model);
		}


		public async Task<IActionResult> GetSoftwareProductListView()
		{
			var model = new SoftwareProductGridVM();
			await InitializedGridReport(model);
			return PartialView("../AssetConfiguration/SoftwareProductListView", model);
		}


		/// <summary>
		/// Saves the general settings form. All fourteen keys are sent every time, not only those
		/// that changed.
		/// </summary>
		[HttpPost]
		public async Task<IActionResult> AssetOthersGeneralView(AssetsGeneralConfigurationVM model)
		{
			var command = new UpdateConfigurationCommand();

			// Booleans are stored as "1" or "0". A null ShowAdditionalAttributeInAssetDetails list
			// makes all three show flags "0" because of the ?. and == true. The default structure
			// ids are sent as their string form, for example 42 becomes "42", or null when unset.
			command.Values = new List<ConfigurationDto>()
			{
				new ConfigurationDto() { Key = ConfigurationKey.AssetInheritingUsedByPersonToChildAssetsEnabled, Value = model.InheritingUsedByPersonToChildAssetsEnabled ? "1" : "0" },
				new ConfigurationDto() { Key = ConfigurationKey.InheritingPersonOrgStructureWhenAssigningAssetEnabled, Value = model.InheritingPersonOrgStructureWhenAssigningAssetEnabled ? "1" : "0" },
				new ConfigurationDto() { Key = ConfigurationKey.InheritingPersonLocStructureWhenAssigningAssetEnabled, Value = model.InheritingPersonLocStructureWhenAssigningAssetEnabled ? "1" : "0" },
				new ConfigurationDto() { Key = ConfigurationKey.InheritingPersonLocationWhenAssigningAssetEnabled, Value = model.InheritingPersonLocationWhenAssigningAssetEnabled ? "1" : "0" },
				new ConfigurationDto() { Key = ConfigurationKey.InheritingPersonCostCenterWhenAssigningAssetEnabled, Value = model.InheritingPersonCostCenterWhenAssigningAssetEnabled ? "1" : "0" },
				new ConfigurationDto() { Key = ConfigurationKey.AssetsReturnToOrgStructureEnabled, Value = model.AssetsReturnToOrgStructureEnabled ? "1" : "0" },
				new ConfigurationDto() { Key = ConfigurationKey.AssetsReturnToLocStructureEnabled, Value = model.AssetsReturnToLocStructureEnabled ? "1" : "0" },
				new ConfigurationDto() { Key = ConfigurationKey.ValidateRequiredAssetAttributesOnAssigningAssetEnabled, Value = model.ValidateRequiredAssetAttributesOnAssigningAssetEnabled ? "1" : "0" },
				new ConfigurationDto() { Key = ConfigurationKey.OpenDetailsAfterCreateAsset, Value = model.OpenDetailsAfterCreateAsset ? "1" : "0" },
				new ConfigurationDto() { Key = ConfigurationKey.ShowAssetUsedByInAssetDetails, Value = model.ShowAdditionalAttributeInAssetDetails?.Contains(ConfigurationKey.ShowAssetUsedByInAssetDetails) == true ? "1" : "0"  },
				new ConfigurationDto() { Key = ConfigurationKey.ShowAssetManagedByInAssetDetails, Value = model.ShowAdditionalAttributeInAssetDetails?.Contains(ConfigurationKey.ShowAssetManagedByInAssetDetails) == true ? "1" : "0"  },
				new ConfigurationDto() { Key = ConfigurationKey.ShowAssetInventoryNoInAssetDetails, Value = model.ShowAdditionalAttributeInAssetDetails?.Contains(ConfigurationKey.ShowAssetInventoryNoInAssetDetails) == true ? "1" : "0"  },
				new ConfigurationDto() { Key = ConfigurationKey.AssetsReturnToOrgStructureDefaultValue, Value = model.AssetsReturnToOrgStructureDefaultValueId.HasValue == true ? model.AssetsReturnToOrgStructureDefaultValueId.Value.ToString() : null  },
				new ConfigurationDto() { Key = ConfigurationKey.AssetsReturnToLocStructureDefaultValue, Value = model.AssetsReturnToLocStructureDefaultValueId.HasValue == true ? model.AssetsReturnToLocStructureDefaultValueId.Value.ToString() : null }
			};
			// A new Guid is generated for every call, so two saves never share this argument.
			var result = await apiContext.Configuration.UpdateAsync(command, Guid.NewGuid());
			// The update result is handed to ApplyModelErrors before ModelState is checked, so
			// this call must come first.
			ApplyModelErrors(result, null);

			// The "Saved..." notification is sent only if ModelState is still valid after the
			// result has been applied.
			if (ModelState.IsValid)
				await Notify(sharedLocalizer["Saved..."].Value);

			// The posted model is returned as is, so the user's entries stay in the form whether
			// or not the save failed.
			return PartialView(model);
		}


        /// <summary>
        /// Renders a shared view from the MobileAgents folder with no model.
        /// </summary>
        public IActionResult GetMobileApplicationConfigurationView()
        {
            return PartialView("../MobileAgents/MobileAppConfigurationView");
        }
    }
}
