/*
 * Serves the asset grid pages, their JSON data sources and a server-side export of the asset grid.
 * The page actions (Index, AssetTreeGrid) load attribute definitions and relation types and build
 * an AssetGridVM. They call grid.Initialize first and then apply saved view or report settings
 * through the base controller's InitializedGridReport; that order is kept in every page action.
 * The data actions (All, AllForGrid) take a client from apiContext.Assets, apply each requested
 * filter by calling methods on it, fetch the assets and map each DTO into a view model for a Kendo
 * DataSourceResult. ExportServer reuses the AllForGrid data path in pages of 100 rows and hands a
 * page loader and a progress callback to the base ExportData.
 */
using Kendo.Core.Export;
using Kendo.Mvc.UI;
using Kendo.Mvc.UI.Fluent;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.API.WebApi;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.AssetManagement;
using Pelbefen.Web.Console.Models.CMDB;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Xml.Schema;
using AutoMapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.Console.Models;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Newtonsoft.Json;
using Dates.Recurring;
using Dates;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Mvc.Localization;
using Pelbefen.Web.Console.Models;
using Microsoft.Extensions.Logging;
using Kendo.Mvc.UI;
using AutoMapper;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB;
using Pelbefen.Web.Console.Services;
using System.Xml.Schema;
using Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Pelbefen.Web.DTO.CMDB.CIRelationType;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Queries;
using Pelbefen.Web.API.WebApi;

namespace Pelbefen.Web.Console.Controllers {
    [Authorize]
    [AuthorizePolice(ModulePermission.AssetManagement)]
    public partial class AssetsController : FileUploadController {
        private readonly IStringLocalizer<AssetsController> _localizer;
        /// <summary>
        /// Provides the text of the progress message sent during export and is handed to every grid
        /// initialization.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;
        private AssetCITypesClient _ciTypesClient;
        private ApiClient.CIRelationClient _ciRelationClient;
        /// <summary>
        /// Used only by Index, to turn the scan software ids in the request into display names.
        /// </summary>
        private ApiClient.ScanSoftwareClient _scanSoftwareClient;
        /// <summary>
        /// Passed to grid initialization and also used by AllForGrid to translate the result rows
        /// before they are serialized.
        /// </summary>
        private readonly TranslationService translationService;
        private IHtmlLocalizer<SharedResource> _sharedLocalizer;
        /// <summary>
        /// Passed to AssetGridVM.Initialize together with the shared localizer on every grid build.
        /// </summary>
        private readonly IStringLocalizer<Models.CMDB.Asset.AssetVM> assetModelLocalizer;
        private ILogger<AssetsController> _logger;

        /// <summary>
        /// All services are injected; apiContext, notificationService and mapper go to the base
        /// controller, which exposes the apiContext and mapper used by the actions.
        /// </summary>
        public AssetsController(IStringLocalizer<AssetsController> assetsLocalizer, 
            IStringLocalizer<SharedResource> sharedLocalizer,
            IHtmlLocalizer<SharedResource> _sharedLocalizer, 
            IStringLocalizer<Models.CMDB.Asset.AssetVM> _assetModelLocalizer, 
            AssetCITypesClient ciTypesClient, 
            ApiClient.CIRelationClient ciRelationClient, 
            ApiClient.ScanSoftwareClient scanSoftwareClient, 
            ApiContext apiContext,
            TranslationService translationService, 
            NotificationService notificationService, 
            IMapper mapper, 
            ILogger<AssetsController> logger) : base(apiContext, notificationService, mapper) {
            _localizer = assetsLocalizer;
            this.sharedLocalizer = sharedLocalizer;
            _ciTypesClient = ciTypesClient;
            _ciRelationClient = ciRelationClient;
            _scanSoftwareClient = scanSoftwareClient;
            this.translationService = translationService;
            this._sharedLocalizer = _sharedLocalizer;
            this.assetModelLocalizer = _assetModelLocalizer;
            this._logger = logger;
        }

        /// <summary>
        /// Returns no IActionResult; the outcome comes from the base ExportData, which gets a
        /// per-page loader and a progress callback. selectedIds and format are accepted but not
        /// passed on.
        /// </summary>
        [HttpGet]
        [MarkedAsNotSecured("User can export data without permission", SecurityRisk.Low)]
        public async Task ExportServer([FromQuery(Name = "columnSettings")] List<ExportColumnSettings> columnSettings, string format, string title, int[] selectedIds) {
            // here we don't need page setings because this is new request
            var queryParams = this.Request.GetDataSourceRequestAsQueryParams();

            // create part of query for req all from server and send progressing about it to client
            Func<int, Task<(IEnumerable, int)>> getDataFromPage = async (int index) => {
                // The same queryParams object taken from the current request is overwritten on
                // each call, so the filters and sort of the request are kept and only the page
                // changes. Overlapping calls would overwrite each other's page.
                queryParams.page = index.ToString();
                queryParams.pageSize = "100";

                // Every include flag is false and the scan software filters are empty, so export
                // rows carry none of the optional related data that AllForGrid can request.
                var configurationItems = await apiContext.Assets.GetAllForGrid(this.Request, queryParams, false, false, false, false, false, false, false, false, false, "", "", null);

                // Columns whose field starts with "Values" are custom attribute columns, and the
                // last dotted segment is the attribute key, e.g. "Values.SerialNo" gives
                // "SerialNo".
                var customValues = columnSettings.Where(x => x.Field.StartsWith("Values")).Select(x => x.Field.Split('.').Last()).ToList();
                var assets = configurationItems.Content.Select(x => {
                    var vm = new Models.CMDB.Asset.AssetGridInlineVM(x);
                    foreach(string field in customValues) {
                        // A missing key is filled with an empty string, so every exported row has
                        // a cell for every custom column even when the asset has no value for it.
                        if(!vm.Values.ContainsKey(field)) {
                            vm.Values[field] = "";
                        }
                    }
                    return vm;
                });
                // ToList runs the lazy Select once per page. The total from the paging metadata is
                // the server's full row count for the query, not the size of this page.
                return (assets.ToList(), configurationItems.Metadata.Paging.Total);
            };

            // define report about progress
            Func<int, Task> progressReport = async (int index) => {
                // index is shown as a percentage in a message localized with the shared "Progress"
                // text.
                await this.Notify($"{this.sharedLocalizer["Progress"].Value}: {index}%");
            };

            var attributes = await this.apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset);
            var relationTypes = mapper.Map<List<Models.CMDB.CIRelationType.CIRelationTypeVM>>(await this.apiContext.CIRelationTypes.GetAllAsync());
            // Built with the plain GridAssets key and no report id, so the export uses the
            // standard asset grid columns and not a report layout.
            var grid = new AssetGridVM(this.User.IsAgent(), HorizonGridKey.GridAssets);
            await grid.Initialize(this.apiContext, attributes, relationTypes, null, this.sharedLocalizer, this.assetModelLocalizer, this.mapper, this.translationService);
            await ExportData(grid, columnSettings, title, getDataFromPage, progressReport, this.Request, false);
        }

        /// <summary>
        /// The permission check is done in code: the user needs at least one of the two preview
        /// permissions, otherwise the action returns 401.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Index(Guid? viewDefinitionId, Guid? assetCiTypeId, Guid? reportId, Guid? usedById, Guid? licenseInventoryId, string scanSoftwareApplicationName = "", string scanSoftwareApplicationVersion = "", IList<Guid> scanSoftwareApplicationIds = null) {
            if (!User.HasPermission(PermissionCode.AccessToPreviewAssetViewList) && !User.HasPermission(PermissionCode.AccessToPreviewAssetManagementFormList)) {
                return Unauthorized();
            }
            var attributes = await this.apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset);
            var relationTypes = mapper.Map<List<Models.CMDB.CIRelationType.CIRelationTypeVM>>(await this.apiContext.CIRelationTypes.GetAllAsync());

            // A report id gives a grid key built from the GUID with hyphens replaced, e.g.
            // 1a2b3c4d-0000-… becomes ReportGridAssets1a2b3c4d_0000_…; otherwise the shared
            // GridAssets key is used. Both variants carry the same usage, license and scan
            // filters.
            var grid = reportId.HasValue ?
                new AssetGridVM(this.User.IsAgent(), $"ReportGridAssets{reportId.Value.ToString().Replace("-", "_")}", usedById:usedById, licenseInventoryId: licenseInventoryId, scanSoftwareApplicationName: scanSoftwareApplicationName, scanSoftwareApplicationVersion: scanSoftwareApplicationVersion, scanSoftwareApplicationIds: scanSoftwareApplicationIds) { Editable = User.HasPermission(PermissionCode.PossibilityToAddAsset), ServerExport = true } :
                new AssetGridVM(this.User.IsAgent(), HorizonGridKey.GridAssets, usedById: usedById, licenseInventoryId: licenseInventoryId, scanSoftwareApplicationName: scanSoftwareApplicationName, scanSoftwareApplicationVersion: scanSoftwareApplicationVersion, scanSoftwareApplicationIds: scanSoftwareApplicationIds) { Editable = User.HasPermission(PermissionCode.PossibilityToAddAsset), ServerExport = true };

            // A non-agent user without the service-company assignment permission gets a read-only
            // grid, even with the add-asset permission.
            if (!User.IsAgent() && !User.HasPermission(PermissionCode.PossibilityToAssignServiceCompanyToAsset)) {
                grid.Editable = false;
            }
            // Must run before InitializedGridReport so that the saved view or report settings are
            // applied to an initialized grid.
            await grid.Initialize(this.apiContext, attributes, relationTypes, reportId, this.sharedLocalizer, this.assetModelLocalizer, this.mapper, this.translationService);
            // Report grids pass GridAssets as the extra key argument; plain grids pass null.
            await base.InitializedGridReport<AssetGridVM>(grid, viewDefinitionId, null, reportId.HasValue ? HorizonGridKey.GridAssets : null);
            if(!viewDefinitionId.HasValue && !assetCiTypeId.HasValue) {
                grid.ServerExport = true;
            }
            var model = new AssetsIndexVM();
            model.AssetGrid = grid;
            model.ScanSoftwareApplicationName = scanSoftwareApplicationName;
            model.ScanSoftwareApplicationVersion = scanSoftwareApplicationVersion;
            // Names are fetched only for a non-empty id list; with null or no ids the model
            // property keeps its default.
            if (scanSoftwareApplicationIds != null && scanSoftwareApplicationIds.Count > 0) {
                model.ScanSoftwareApplicationNames = await _scanSoftwareClient.GetSoftwareScanNames(scanSoftwareApplicationIds);
            }
            return View(model);
        }

        /// <summary>
        /// Returns an empty tree model; no asset data is loaded by this action.
        /// </summary>
        [AuthorizePolice(PermissionCode.AccessToPreviewAssetViewList)]
        public async Task<IActionResult> TreeView() {
            var model = new AssetTreeViewVM();
            return View(model);
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewAssetViewList)]
        public async Task<IActionResult> AssetTreeGrid(Guid? viewDefinitionId = null) {
			// Unlike the other actions, attributes come from AssetAttributeClient and not from the
			// cached CMDB asset definitions.
			var attributes = await this.apiContext.AssetAttributeClient.GetAllAsync();
            var relationTypes = mapper.Map<List<Models.CMDB.CIRelationType.CIRelationTypeVM>>(await this.apiContext.CIRelationTypes.GetAllAsync());
            var grid = new AssetGridVM(this.User.IsAgent(), HorizonGridKey.GridTreeAssets);
            await grid.Initialize(this.apiContext, attributes, relationTypes, null, this.sharedLocalizer, this.assetModelLocalizer, this.mapper, this.translationService);
            await base.InitializedGridReport<AssetGridVM>(grid, viewDefinitionId, null, null);
            // The grid itself is the view model here, not wrapped in AssetsIndexVM.
            return View(grid);
        }

		/// <summary>
		/// Attribute values and asset type are always requested. Used-by and managed-by data, and
		/// the asset type or person filters, are added only when given.
		/// </summary>
		[MarkedAsSecured("This action is secured internally.")]
		public async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, List<UIViewDataFilterVM> customFilters = null, bool includeUsedBy = false, bool includeManagedBy = false, Guid? assetTypeId = null, Guid? personId = null) {
            var apiClient = this.apiContext.Assets.WithAttributeValues().WithAssetType();
            if(includeUsedBy) {
                apiClient.WithUsedBy();
            }
            if(includeManagedBy) {
                apiClient.WithManagedBy();
            }
            if (assetTypeId != null) {
                apiClient.ForAssetType((Guid)assetTypeId);
            }
            if (personId != null) {
				apiClient.ForPerson((Guid)personId).WithManagedBy().WithManagedBy();
			}
			var configurationItems = await apiClient.GetAllAsync(this.HttpContext.Request);
            var attributes = await this.apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset);
            // Attributes sharing a name are reduced to the first one, so the ToDictionary below
            // cannot fail on a duplicate key.
            var uniqueAttributes = attributes.GroupBy(c => c.Name).Select(g => g.First()).ToList();
            var result = configurationItems.ToDataSourceResult(asset => {
                var model = mapper.Map<AssetVM>(asset);

                // The mapped model is paired back with its source DTO by Id to read the raw
                // attribute values.
                var dto = configurationItems.Content.First(c => c.Id == model.Id);

                // Every attribute name gets an empty value first, so all rows expose the same set
                // of keys whether or not the asset has a value.
                model.Values = uniqueAttributes.ToDictionary(k => k.Name, v => new AssetAttributeValueVM());

                foreach (var attrValueDto in dto.AttributeValues) {
                    // The lookup runs against the reduced list, so a value that points to a
                    // dropped duplicate resolves to null and is skipped by the check below.
                    attrValueDto.Attribute = uniqueAttributes.FirstOrDefault(c => c.Id == attrValueDto.AttributeId);
                    if (attrValueDto.Attribute?.Name != null) {
                        // Only names made entirely of letters or digits are filled, e.g. "Serial
                        // No" with its space stays at the empty placeholder.
                        if(attrValueDto.Attribute.Name.All(char.IsLetterOrDigit)) {
                            model.Values[attrValueDto.Attribute.Name] = new AssetAttributeValueVM(attrValueDto);
                        }
                    }                    
                }
                return model;
            });
            return Json(result);
        }

        /// <summary>
        /// Each filter parameter is applied to the client only when it is supplied; null or false
        /// leaves that filter out.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> AllForGrid([DataSourceRequest] DataSourceRequest request,
            List<UIViewDataFilterVM> customFilters = null,
            bool includeOrganizationalStructures = false, 
            bool includeAssets = false, 
            bool includeInventory = false, 
            bool includeLicense = false, 
            bool includeSoftware = false, 
            bool includeWarehouse = false,
            bool includeAgent = false,
			bool includeRelations = false,
			Guid? assetTypeId = null, 
            Guid? personId = null, 
            Guid? childAssetId = null,
            Guid? parentAssetId = null,
            Guid? warehouseInventoryLocationId = null,
            bool onlyInWarehouse = false,
            Guid? usedById = null,
            bool? assigned = null,
            bool? agentable =null,
            Guid? licenseInventoryId = null,
            string scanSoftwareApplicationName = "",
            string scanSoftwareApplicationVersion = "",
			IList<Guid> scanSoftwareApplicationIds = null,
			Guid? warehouseId = null
            ) {
            var apiClient = this.apiContext.Assets;
            // Asset type ids are read only when the first custom filter is an asset view filter;
            // in every other case they are null.
            var assetTypes = customFilters?.FirstOrDefault() is UIAssetViewDataFilterVM asset ? asset.AssetTypeIds : null;

            if (assetTypeId != null) {
                apiClient.ForAssetType((Guid)assetTypeId);
            }
            if (personId != null) {
                apiClient.ForPerson((Guid)personId);
			}
            if(childAssetId!= null) {
                apiClient.ForChildAsset((Guid)childAssetId);
            }
            if (parentAssetId != null) {
                apiClient.ForParentAsset((Guid)parentAssetId);
            }
            if(warehouseInventoryLocationId != null) {
				apiClient.ForWarehouseInventoryLocation((Guid)warehouseInventoryLocationId);
            }
            if (warehouseId != null) {
				apiClient.ForWarehouse((Guid)warehouseId);
            }
            if (usedById != null) {
                apiClient.ForUsedBy((Guid)usedById);
            }
			if (assigned != null) {
                apiClient.ForAssigned((bool)assigned);
            }
            if (agentable !=null) {
                apiClient.ForAgentable((bool)agentable);
            }
            if(includeAssets) {
                apiClient.WithAssets();
            }
            if(licenseInventoryId != null) {
                // The license inventory filter is applied only when the custom filter selects no
                // asset types, so a filter with types ignores licenseInventoryId.
                if (assetTypes == null || assetTypes.Count == 0) {
                    apiClient.ForLicenseInventory((Guid)licenseInventoryId);
                }
            }
            // Use special extensions to be sure named parsed correctly with no lose data.
            DataSourceRequestQueryParams clientRequest = this.Request.GetDataSourceRequestAsQueryParams();
            // The include flags and scan software filters are passed straight to the API together
            // with the parsed request query.
            var configurationItems = await apiClient.GetAllForGrid(this.Request, clientRequest, includeOrganizationalStructures, includeAssets, includeInventory, includeLicense, includeSoftware, includeWarehouse, includeAgent, onlyInWarehouse, includeRelations, scanSoftwareApplicationName, scanSoftwareApplicationVersion, scanSoftwareApplicationIds);
            var result = configurationItems.ToDataSourceResult(dto => {
                // Each DTO is wrapped in the same inline grid model that the export uses for its
                // rows.
                var model = new AssetGridInlineVM(dto);
                return model;
            });
            // Translation runs on the finished result, after mapping and before JSON
            // serialization.
            await result.Translate(this.translationService);
            return Json(result);
        }
    }
}
