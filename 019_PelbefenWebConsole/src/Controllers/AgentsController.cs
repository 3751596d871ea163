/*
 * Serves the agent inventory part of the web console: an index page that sets up the agent grid
 * and eleven hardware and software scan grids together, an edit form for the asset behind an
 * agent, and JSON endpoints that feed those grids and tree views. All data comes through the
 * shared ApiContext. AutoMapper turns the returned DTOs into view models, and Kendo's
 * DataSourceResult wraps them for the client grids. Most scan endpoints take either a scan id,
 * which selects that scan's rows, or an agent id, which selects the agent's latest scan. The
 * organization tree is loaded one level per request: the client sends back the id and node type of
 * the node it expanded.
 */
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.AgentInventory.Agent;
using Pelbefen.Web.Console.Models.AgentInventory.HardwareScans;
using Pelbefen.Web.Console.Models.AgentInventory.SoftwareScan;
using Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent;
using Pelbefen.Web.Console.Models.AssetManagement.SoftwareScan;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Reports.ReportData;
using DNTCaptcha.Core;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Controller for agent pages and their AJAX data sources. It keeps its own ApiContext
    /// reference and several localizers. The base class receives the same ApiContext, notification
    /// service and mapper, and supplies mapper, InitializedGridReport, JsonNotSucceedEditPartial
    /// and ApplyModelErrorsAndNotiffyUserAsync.
    /// </summary>
    public class AgentsController : BaseHorizonController
    {
        /// <summary>
        /// Same ApiContext instance that is handed to the base class; every action here reads and
        /// writes through it.
        /// </summary>
        private ApiContext _apiContext;
        /// <summary>
        /// Resources specific to this controller; passed to the hardware tree builder in
        /// DevicesTreeViewItems.
        /// </summary>
        private readonly IStringLocalizer<AgentsController> _localizer;
        /// <summary>
        /// HTML localizer used when attribute validation errors are written into ModelState in the
        /// POST Edit.
        /// </summary>
        private IHtmlLocalizer<Models.SharedResource> _sharedLocalizer;
        private IStringLocalizer<Models.SharedResource> _sharedStringLocalizer;
        /// <summary>
        /// Localizer keyed to the inline agent grid view model; used only when the agent grid is
        /// initialized in Index.
        /// </summary>
        private IStringLocalizer<Models.AgentInventory.WindowsAgent.AgentGridInlineVM> _agentLocalizer;
        private IStringLocalizer<Models.CMDB.Asset.AssetVM> _assetStringLocalizer;

        /// <summary>
        /// All dependencies come from dependency injection. apiContext, notifficationService and
        /// mapper are also forwarded to the base controller.
        /// </summary>
        public AgentsController(ApiContext apiContext,
            NotificationService notifficationService,
            IHtmlLocalizer<Models.SharedResource> sharedLocalizer,
            IStringLocalizer<AgentsController> localizer,
            IStringLocalizer<Models.AgentInventory.WindowsAgent.AgentGridInlineVM> agentLocalizer,
            IStringLocalizer<Models.SharedResource> sharedStringLocalizer,
            IStringLocalizer<Models.CMDB.Asset.AssetVM> assetStringLocalizer,
            AutoMapper.IMapper mapper
            ) : base(apiContext, notifficationService, mapper)
        {
            _apiContext = apiContext;
            _localizer = localizer;
            _sharedLocalizer = sharedLocalizer;
            _agentLocalizer = agentLocalizer;
            _sharedStringLocalizer = sharedStringLocalizer;
            _assetStringLocalizer = assetStringLocalizer;
        }

        // GET: Agents
        public async Task<IActionResult> Index(Guid? viewDefinitionId, Guid? viewDefinitionProcessorGrid, Guid? viewDefinitionMemoryGrid, Guid? viewDefinitionOsGrid, Guid? viewDefinitionArpGrid, Guid? viewDefinitionFilesGrid, Guid? viewDefinitionBiosGrid, Guid? viewDefinitionDiskDrivesGrid, Guid? viewDefinitionMotherboardGrid, Guid? viewDefinitionNetworkAdapterGrid, Guid? viewDefinitionVideoControllerGrid, Guid? viewDefinitionMonitorGrid)
        {
            // Every nested grid view model is created here before any initialization runs, because
            // the report tasks below read these properties and would receive null otherwise.
            AgentListVM model = new AgentListVM();
            // The grid is named "AgentGrid"; the false flag is passed through to the AgentGridVM
            // constructor.
            model.AgentsGrid = new AgentGridVM("AgentGrid", false);
            model.Hardware = new Models.AssetManagement.HardwareScan.ScanHardwareVM();
            model.Hardware.AgentScanWindowsProcessorGrid = new AgentScanWindowsProcessorGridVM();
            model.Hardware.AgentScanWindowsMemoryGrid = new AgentScanWindowsPhysicalMemoryGridVM();
            model.Hardware.AgentScanWindowsOperatingSystemGrid = new AgentScanWindowsOperatingSystemGridVM();
            model.Hardware.AgentScanWindowsBiosGrid = new AgentScanWindowsBiosGridVM();
            model.Hardware.AgentScanWindowsDiskDriveGrid = new AgentScanWindowsDiskDriveGridVM();
            model.Hardware.AgentScanWindowsMotherboardGrid = new Models.AgentInventory.Agent.AgentScanWindowsMotherboardGridVM();
            model.Hardware.AgentScanWindowsNetworkAdapterGrid = new Models.AgentInventory.Agent.AgentScanWindowsNetworkAdapterGridVM();
            model.Hardware.AgentScanWindowsVideoControllerGrid = new Models.AgentInventory.Agent.AgentScanWindowsVideoControllerGridVM();
            model.Hardware.AgentScanWindowsMonitorGrid = new Models.AgentInventory.Agent.AgentScanWindowsMonitorGridVM();
            model.SoftwareGrids = new Models.AgentInventory.SoftwareScan.ScanSoftwareGridsVM();
            model.SoftwareGrids.GridScanArpAgent = new Models.AssetManagement.SoftwareScan.ScanArpAgentGridVM();
            model.SoftwareGrids.GridScanFilesAgent = new Models.AssetManagement.SoftwareScan.ScanFilesAgentGridVM();

            // Awaited on its own before the report tasks start. This guarantees the agent grid has
            // its localizers, mapper and API data before InitializedGridReport, which is first in
            // the list below, works on it.
            await ((AgentGridVM)model.AgentsGrid).Initialize(_apiContext,_sharedStringLocalizer, _agentLocalizer, _assetStringLocalizer,mapper);

            // Create tasks for all InitializedGridReport calls
            var initTasks = new List<Task<Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.IGridReport>>
        {
            InitializedGridReport(model.AgentsGrid, viewDefinitionId),
            InitializedGridReport(model.Hardware.AgentScanWindowsMemoryGrid, viewDefinitionMemoryGrid),
            InitializedGridReport(model.Hardware.AgentScanWindowsProcessorGrid, viewDefinitionProcessorGrid),
            InitializedGridReport(model.Hardware.AgentScanWindowsOperatingSystemGrid, viewDefinitionOsGrid),
            InitializedGridReport(model.Hardware.AgentScanWindowsBiosGrid, viewDefinitionBiosGrid),
            InitializedGridReport(model.Hardware.AgentScanWindowsDiskDriveGrid, viewDefinitionDiskDrivesGrid),
            InitializedGridReport(model.Hardware.AgentScanWindowsMotherboardGrid, viewDefinitionMotherboardGrid),
            InitializedGridReport(model.Hardware.AgentScanWindowsNetworkAdapterGrid, viewDefinitionNetworkAdapterGrid),
            InitializedGridReport(model.Hardware.AgentScanWindowsVideoControllerGrid, viewDefinitionVideoControllerGrid),
            InitializedGridReport(model.Hardware.AgentScanWindowsMonitorGrid, viewDefinitionMonitorGrid),
            InitializedGridReport(model.SoftwareGrids.GridScanArpAgent, viewDefinitionArpGrid),
            InitializedGridReport(model.SoftwareGrids.GridScanFilesAgent, viewDefinitionFilesGrid)
        };

            // Wait only for the Task instances
            await Task.WhenAll(initTasks);
            // The task results are not read. The view receives the same model whose grid objects
            // were handed to the report calls.
            return View(model);
        }

        // GET: Agents/Edit/5
        public async Task<IActionResult> Edit(Guid id)
        {
            // Builds the asset edit form in three steps. It loads the asset, takes the first form
            // definition registered for the asset's type, and keeps only the form attributes whose
            // business object is Asset.
            var asset = await _apiContext.Assets.GetAsync(id);
            var response = await _apiContext.FormDefinition.GetAssetCIFormDefinition(new Pelbefen.Web.DTO.Core.FormDefinition.Queries.GetAssetCIFormDefinitionListQuery { AssetCITypeId = asset.AssetTypeId });
            var formDefinition = response?.Content?.FirstOrDefault();
            var formAttributes = (await _apiContext.FormAttributeClient.WithAttributes().GetAllForForm(formDefinition.Id))
                .Where(x => x.Attribute.BusinessObject == Pelbefen.Shared.Common.BusinessObjectType.Asset).ToList(); ;
            // Dictionary definitions come from the cached client and are mapped once, then reused
            // for both the asset form and the configuration item form.
            var dictionaryDefinitions = await _apiContext.CachedDictionaryDefinitions.GetAllAsync();
            // The current user's id is read from the claims principal through GetDralaDexId and
            // passed into the form model.
            var model = new AssetFormVM(formAttributes, asset, mapper.Map<List<Models.Settings.DirectoryDefinition.DictionaryDefinitionVM>>(dictionaryDefinitions), mapper, User.GetDralaDexId().Value);
            // When the asset is linked to a configuration item, that item's form attributes are
            // appended to the asset form. One partial then edits both sets of attributes.
            if (asset.ConfigurationItemId != null)
            {
                // The configuration item is requested with asset.ConfigurationItemId.
                var ci = await _apiContext.ConfigurationItems.GetToEdit(asset.ConfigurationItemId.Value);
                var responseCit = await _apiContext.FormDefinition.GetAssetCIFormDefinition(new Pelbefen.Web.DTO.Core.FormDefinition.Queries.GetAssetCIFormDefinitionListQuery { AssetCITypeId = ci.CITypeId });
                var formDefinitionCit = responseCit?.Content?.FirstOrDefault();
                // The configuration item's attributes use the same Asset business object filter as
                // the asset's own attributes above.
                var formAttributesCit = (await _apiContext.FormAttributeClient.WithAttributes().GetAllForForm(formDefinitionCit.Id))
                    .Where(x => x.Attribute.BusinessObject == Pelbefen.Shared.Common.BusinessObjectType.Asset).ToList();
                var modelCIT = new Models.CMDB.ConfigurationItem.ConfigurationItemFormVM(formAttributesCit, ci, mapper.Map<List<Models.Settings.DirectoryDefinition.DictionaryDefinitionVM>>(dictionaryDefinitions), mapper, User.GetDralaDexId().Value);
                // Only the attribute list of the configuration item form is kept; the rest of
                // modelCIT is discarded.
                model.Attributes.AddRange(modelCIT.Attributes);
            }


            // Returned as a partial view, so the client is expected to load this form into an
            // existing page, such as a dialog.
            return PartialView(model);
        }

        // POST: Agents/Edit/5
        [HttpPost]
        public async Task<IActionResult> Edit(AssetFormVM model, [FromServices] NotificationService notifficationService)
        {
            // Attribute-level validation errors are copied into ModelState first, so the IsValid
            // check below covers both model binding and attribute rules.
            model.ApplyAttributeErrors(ModelState,_sharedLocalizer);
            if (!ModelState.IsValid)
            {

                // On a failed validation the form is shown again. Each posted attribute gets its
                // DictionaryDefinition looked up again by DictionaryDefinitionId. An id with no
                // match leaves it null.
                var dictionaryDefinitions = mapper.Map<List<Models.Settings.DirectoryDefinition.DictionaryDefinitionVM>>(await _apiContext.CachedDictionaryDefinitions.GetAllAsync());
                // A post with no attributes is treated as an empty list, so the loop and the
                // re-rendered partial do not see null.
                model.Attributes = model.Attributes ?? new List<Models.CMDB.AttributeDefinition.FormAttributeValueVM>();
                foreach (var attr in model.Attributes)
                {
                    attr.Attribute.DictionaryDefinition = dictionaryDefinitions.FirstOrDefault(d => d.Id == attr.Attribute.DictionaryDefinitionId);
                }
                // The failure response is produced by the base class from this model and its
                // ModelState errors.
                return await JsonNotSucceedEditPartial(model);
            }
            try
            {
                // The update command carries only the mapped attribute values. The asset id is
                // sent separately as the route key of the update.
                var toUpdate = new DTO.CMDB.Asset.Commands.UpdateAssetCommand();
                toUpdate.AttributeValueList = model.Attributes.Select(a => mapper.Map<DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto>(a)).ToList();
                // model.AssetId must have a value here. An empty one throws on .Value and ends up
                // in the catch below as a model error.
                var response = await _apiContext.Assets.UpdateAsync(toUpdate, model.AssetId.Value);
                // Errors reported in the API response are applied to ModelState and the user is
                // notified. Any such error returns the partial instead of the success JSON.
                await ApplyModelErrorsAndNotiffyUserAsync(response);
                // ModelState is checked again after the API call, so errors returned by the API
                // lead to the same partial response as local validation errors.
                if (!ModelState.IsValid)
                    return await JsonNotSucceedEditPartial(model);
            }
            catch (Exception ex)
            {
                // The exception message is added under the empty key, which makes it a model-level
                // error rather than one tied to a field.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }

            // The client receives a bare success flag. The error paths above return the form
            // partial through JsonNotSucceedEditPartial instead.
            return Json(new { success = true });
        }

        /// <summary>
        /// Loads every agent with its types, organizational and location structure, asset, user and
        /// organization. Kendo then pages, sorts and filters that full list in memory according to
        /// the grid request.
        /// </summary>
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            var result = mapper.Map<List<AgentVM>>(await _apiContext.AgentClient.WithAgentTypes().WithOrganizationalStucture().WithLocationStructure().WithAsset().WithUsedBy().WithOrganization().GetAllAsync());
            return Json(result.ToDataSourceResult(request));
        }
        public async Task<JsonResult> AllAgentTypes([DataSourceRequest] DataSourceRequest request)
        {
            // Here the raw HTTP Request is passed to the API client. The list is then mapped, and
            // the grid request is applied to it again in memory.
            var result = mapper.Map<List<AgentTypeVM>>((await _apiContext.AgentClient.GetAgentTypes(Request)).Content);
            return Json(result.ToDataSourceResult(request));
        }
        /// <summary>
        /// Unlike AllAgentTypes, no request is forwarded. A plain JSON array is returned for list
        /// controls rather than a DataSourceResult.
        /// </summary>
        public async Task<JsonResult> AllAgentTypesForList()
        {
            var result = mapper.Map<List<AgentTypeVM>>((await _apiContext.AgentClient.GetAgentTypes()).Content);
            return Json(result);
        }

        /// <summary>
        /// Chart data for reports. The defaults count records with "Agent" as the metrics item.
        /// ToDataSourceResult is called without the grid request, so no paging, sorting or
        /// filtering is applied here.
        /// </summary>
        public async Task<JsonResult> AllReportData([DataSourceRequest] DataSourceRequest request, string categoryField = "", string field = "", AggregateFunctionType aggregateFunctionType = AggregateFunctionType.Count, string metricsItem = "Agent", string condition = "", double? conditionValue = null, ChartReportModule? module = null)
        {
            var result = await _apiContext.AgentClient.GetReportData(Request, categoryField, field, aggregateFunctionType, metricsItem, condition, conditionValue, module);
            return Json(result.ToDataSourceResult());
        }

        public async Task<JsonResult> SoftwareScans([DataSourceRequest] DataSourceRequest request, Guid? agentId)
        {
            // Defaults to an empty DataSourceResult, so a grid opened before any agent is selected
            // receives a well-formed empty page.
            var result = Json(Enumerable.Empty<ScanSoftwareVM>().ToDataSourceResult(request));
            if (agentId != null)
                result = Json((await _apiContext.ScanSoftware.GetAllForAgentAsync(agentId.Value)).ToDataSourceResult(request));
            return result;
        }
        /// <summary>
        /// Same pattern as SoftwareScans: an empty result without an agent id, otherwise every
        /// hardware scan of that agent.
        /// </summary>
        public async Task<JsonResult> HardwareScans([DataSourceRequest] DataSourceRequest request, Guid? agentId)
        {
            var result = Json(Enumerable.Empty<ScanWindowsHardwareVM>().ToDataSourceResult(request));
            if (agentId != null)
                result = Json((await _apiContext.ScanWindowsHardware.GetAllForAgentAsync(agentId.Value)).ToDataSourceResult(request));
            return result;
        }

        /// <summary>
        /// This and the following scan endpoints share one rule. A scan id selects that scan's rows
        /// and wins when both ids are given; otherwise an agent id selects the rows of that agent's
        /// latest scan.
        /// </summary>
        public async Task<JsonResult> ScanMonitor([DataSourceRequest] DataSourceRequest request, Guid? scanId, Guid? agentId)
        {
            // When neither id is given, the response is a bare empty JSON array, not a
            // DataSourceResult with Data and Total.
            var result = Json(Enumerable.Empty<ScanWindowsMonitorVM>());
            if (scanId != null)
            {
                var data = mapper.Map<List<ScanWindowsMonitorVM>>((await _apiContext.ScanWindowsMonitor.GetByScanId(scanId.Value)));
                result = Json(data.ToDataSourceResult(request));
            }
            else if (agentId != null)
            {
                var data = mapper.Map<List<ScanWindowsMonitorVM>>((await _apiContext.ScanWindowsMonitor.GetLastOfAgentAsync(agentId.Value)));
                result = Json(data.ToDataSourceResult(request));
            }

            return result;
        }
        /// <summary>
        /// Processor rows, resolved by scan id first, then by the agent's last scan, as in
        /// ScanMonitor.
        /// </summary>
        public async Task<JsonResult> ScanProcessors([DataSourceRequest] DataSourceRequest request, Guid? scanId, Guid? agentId)
        {
            var result = Json(Enumerable.Empty<ScanWindowsProcessorVM>());
            if (scanId != null)
            {
                result = Json(
                mapper.Map<List<ScanWindowsProcessorVM>>((await _apiContext.ScanWindowsProcessor.GetByScanId(scanId.Value)))
                .ToDataSourceResult(request));
            }
            else if (agentId != null)
            {
                result = Json(
                mapper.Map<List<ScanWindowsProcessorVM>>((await _apiContext.ScanWindowsProcessor.GetLastOfAgentAsync(agentId.Value)))
                .ToDataSourceResult(request));
            }

            return result;
        }
        /// <summary>
        /// Physical memory rows, resolved by the same scan-id-then-agent rule.
        /// </summary>
        public async Task<JsonResult> ScanPhysicalMemory([DataSourceRequest] DataSourceRequest request, Guid? scanId, Guid? agentId)
        {
            var result = Json(Enumerable.Empty<ScanWindowsPhysicalMemoryVM>());
            if (scanId != null)
            {
                result = Json(
                mapper.Map<List<ScanWindowsPhysicalMemoryVM>>((await _apiContext.ScanWindowsPhysicalMemory.GetByScanId(scanId.Value)))
                .ToDataSourceResult(request));
            }
            else if (agentId != null)
            {
                result = Json(
                mapper.Map<List<ScanWindowsPhysicalMemoryVM>>((await _apiContext.ScanWindowsPhysicalMemory.GetLastOfAgentAsync(agentId.Value)))
                .ToDataSourceResult(request));
            }

            return result;
        }
        /// <summary>
        /// Operating system rows, resolved by the same scan-id-then-agent rule.
        /// </summary>
        public async Task<JsonResult> ScanOperatingSystem([DataSourceRequest] DataSourceRequest request, Guid? scanId, Guid? agentId)
        {
            var result = Json(Enumerable.Empty<ScanWindowsOperatingSystemVM>());
            if (scanId != null)
            {
                result = Json(
                mapper.Map<List<ScanWindowsOperatingSystemVM>>((await _apiContext.ScanWindowsOperatingSystem.GetByScanId(scanId.Value)))
                .ToDataSourceResult(request));
            }
            else if (agentId != null)
            {
                result = Json(
                mapper.Map<List<ScanWindowsOperatingSystemVM>>((await _apiContext.ScanWindowsOperatingSystem.GetLastOfAgentAsync(agentId.Value)))
                .ToDataSourceResult(request));
            }

            return result;
        }
        /// <summary>
        /// BIOS rows, resolved by the same scan-id-then-agent rule.
        /// </summary>
        public async Task<JsonResult> ScanBios([DataSourceRequest] DataSourceRequest request, Guid? scanId, Guid? agentId)
        {
            var result = Json(Enumerable.Empty<ScanWindowsBiosVM>());
            if (scanId != null)
            {
                result = Json(
                mapper.Map<List<ScanWindowsBiosVM>>((await _apiContext.ScanWindowsBios.GetByScanId(scanId.Value)))
                .ToDataSourceResult(request));
            }
            else if (agentId != null)
            {
                result = Json(
                mapper.Map<List<ScanWindowsBiosVM>>((await _apiContext.ScanWindowsBios.GetLastOfAgentAsync(agentId.Value)))
                .ToDataSourceResult(request));
            }

            return result;
        }
        /// <summary>
        /// Disk drive rows, resolved by the same scan-id-then-agent rule.
        /// </summary>
        public async Task<JsonResult> ScanDiskDrives([DataSourceRequest] DataSourceRequest request, Guid? scanId, Guid? agentId)
        {
            var result = Json(Enumerable.Empty<ScanWindowsDiskDriveVM>());
            if (scanId != null)
            {
                result = Json(
                mapper.Map<List<ScanWindowsDiskDriveVM>>((await _apiContext.ScanWindowsDiskDrive.GetByScanId(scanId.Value)))
                .ToDataSourceResult(request));
            }
            else if (agentId != null)
            {
                result = Json(
                mapper.Map<List<ScanWindowsDiskDriveVM>>((await _apiContext.ScanWindowsDiskDrive.GetLastOfAgentAsync(agentId.Value)))
                .ToDataSourceResult(request));
            }

            return result;
        }
        /// <summary>
        /// Motherboard rows, resolved by the same scan-id-then-agent rule.
        /// </summary>
        public async Task<JsonResult> ScanMotherboard([DataSourceRequest] DataSourceRequest request, Guid? scanId, Guid? agentId)
        {
            var result = Json(Enumerable.Empty<ScanWindowsMotherboardVM>());
            if (scanId != null)
            {
                result = Json(
                mapper.Map<List<ScanWindowsMotherboardVM>>((await _apiContext.ScanWindowsMotherboard.GetByScanId(scanId.Value)))
                .ToDataSourceResult(request));
            }
            else if (agentId != null)
            {
                result = Json(
                mapper.Map<List<ScanWindowsMotherboardVM>>((await _apiContext.ScanWindowsMotherboard.GetLastOfAgentAsync(agentId.Value)))
                .ToDataSourceResult(request));
            }

            return result;
        }
        /// <summary>
        /// Network adapter rows, resolved by the same scan-id-then-agent rule.
        /// </summary>
        public async Task<JsonResult> ScanNetworkAdapter([DataSourceRequest] DataSourceRequest request, Guid? scanId, Guid? agentId)
        {
            var result = Json(Enumerable.Empty<ScanWindowsNetworkAdapterVM>());
            if (scanId != null)
            {
                result = Json(
                mapper.Map<List<ScanWindowsNetworkAdapterVM>>((await _apiContext.ScanWindowsNetworkAdapter.GetByScanId(scanId.Value)))
                .ToDataSourceResult(request));
            }
            else if (agentId != null)
            {
                result = Json(
                mapper.Map<List<ScanWindowsNetworkAdapterVM>>((await _apiContext.ScanWindowsNetworkAdapter.GetLastOfAgentAsync(agentId.Value)))
                .ToDataSourceResult(request));
            }

            return result;
        }
        /// <summary>
        /// Video controller rows, resolved by the same scan-id-then-agent rule.
        /// </summary>
        public async Task<JsonResult> ScanVideoController([DataSourceRequest] DataSourceRequest request, Guid? scanId, Guid? agentId)
        {
            var result = Json(Enumerable.Empty<ScanWindowsVideoControllerVM>());
            if (scanId != null)
            {
                result = Json(
                mapper.Map<List<ScanWindowsVideoControllerVM>>((await _apiContext.ScanWindowsVideoController.GetByScanId(scanId.Value)))
                .ToDataSourceResult(request));
            }
            else if (agentId != null)
            {
                result = Json(
                mapper.Map<List<ScanWindowsVideoControllerVM>>((await _apiContext.ScanWindowsVideoController.GetLastOfAgentAsync(agentId.Value)))
                .ToDataSourceResult(request));
            }

            return result;
        }

        /// <summary>
        /// Installed-programs rows are paged on the API side. The raw HTTP Request is forwarded,
        /// and the result is built by hand from the returned page. Total is taken from the
        /// response's paging metadata, so the grid's pager counts the whole set, not just the rows
        /// on this page.
        /// </summary>
        public async Task<JsonResult> ScanARP([DataSourceRequest] DataSourceRequest request, Guid? scanId, Guid? agentId)
        {
            List<ScanArpVM> data = null;
            int total = 0;
            if (scanId != null)
            {
                var result = await _apiContext.ScanARP.GetByScanId(Request, scanId.Value);
                total = result.Metadata.Paging.Total;
                data = mapper.Map<List<ScanArpVM>>(result.Content);
            }
            else if (agentId != null)
            {
                var result = await _apiContext.ScanARP.GetLast(Request, agentId.Value);
                total = result.Metadata.Paging.Total;
                data = mapper.Map<List<ScanArpVM>>(result.Content);
            }
            // With neither id given, Data stays null and Total is 0.
            var dataSourceResult = new DataSourceResult
            {
                Data = data,
                Total = total // Total number of records
            };

            return Json(dataSourceResult);
        }

        /// <summary>
        /// File scan rows, paged on the API side in the same way as ScanARP, with Total taken from
        /// the response's paging metadata.
        /// </summary>
        public async Task<JsonResult> ScanFiles([DataSourceRequest] DataSourceRequest request, Guid? scanId, Guid? agentId)
        {
            List<ScanFileVM> data = null;
            int total = 0;
            if (scanId != null)
            {
                var result = await _apiContext.ScanFile.GetByScanId(Request, scanId.Value);
                total = result.Metadata.Paging.Total;
                data = mapper.Map<List<ScanFileVM>>(result.Content);
            }
            else if (agentId != null)
            {
                var result = await _apiContext.ScanFile.GetLast(Request, agentId.Value);
                total = result.Metadata.Paging.Total;
                data = mapper.Map<List<ScanFileVM>>(result.Content);
            }

            // If neither id is supplied, Data is null and Total is 0, the same as in ScanARP.
            var dataSourceResult = new DataSourceResult
            {
                Data = data,
                Total = total // Total number of records
            };

            return Json(dataSourceResult);
        }

        /// <summary>
        /// Only the agent's latest user account scan is available; this endpoint takes no scan id.
        /// </summary>
        public async Task<JsonResult> ScanUserAccounts([DataSourceRequest] DataSourceRequest request, Guid? agentId)
        {
            var result = Json(Enumerable.Empty<ScanWindowsUserAccountVM>());
            if (agentId != null)
            {
                var data = mapper.Map<List<ScanWindowsUserAccountVM>>((await _apiContext.ScanWindowsUserAccount.GetLastOfAgentAsync(agentId.Value)));
                result = Json(data
                .ToDataSourceResult(request));
            }

            return result;
        }
        public async Task<JsonResult> DevicesTreeViewItems(int? Id, Guid? scanId, Guid? agentId)
        {
            // A new tree builder is created per request. It returns one branch of the hardware
            // tree, chosen by the node Id together with the scan or agent id.
            var result = await new HardwareTreeViewModelCreator(mapper).CreateBranch(_localizer, _apiContext, Id, scanId, agentId);
            return Json(result);
        }



        /// <summary>
        /// Lazy-loaded tree. With no Id the top level is returned. Otherwise nodeType says what
        /// kind of node was expanded, and its direct children are returned.
        /// </summary>
        public async Task<JsonResult> OrganisationStructureTreeViewItems(Guid? Id, int? nodeType)
        {
            var result = new List<OrganizationStructureTreeViewNodeVM>();
            if (Id == null)
            {
                // The top level lists organizations. Each is marked as having children without any
                // check, so the client always shows an expander.
                var model = await _apiContext.Organizations.GetAllWithOrganizationalStructure();

                result = model.Select(x => new OrganizationStructureTreeViewNodeVM
                {
                    id = x.Id,
                    Name = x.Name,
                    hasChildren = true,
                    NodeType = OrganizationStructureNodeType.Organization,
                }).ToList();

            }
            else
            {
                // Any nodeType other than Organization or OrganizationStructure, including null or
                // Workstation, matches no case and returns an empty list.
                switch (nodeType)
                {
                    case (int)OrganizationStructureNodeType.Organization:

                        // All structures of the organization are loaded at once, and only those
                        // without a parent become the visible roots.
                        var model = await _apiContext.OrganizationalStructures.GetAllAsync(Id.Value);
                        // A root has children if the loaded list contains a structure whose parent
                        // is this root. Only when none does, because || short-circuits, is the API
                        // asked whether any workstations are attached to it.
                        var roots = model.Where(x => x.ParentId == null).Select(async (c) => new OrganizationStructureTreeViewNodeVM
                        {
                            id = c.Id,
                            Name = c.Name,
                            hasChildren = model.Any(x => x.ParentId == c.Id) || await _apiContext.DirectoryServiceWorkstations.IsAnyAttachedToOrganizationStructure(c.Id),
                            NodeType = OrganizationStructureNodeType.OrganizationStructure,

                        });
                        // The per-node lambdas are async, so Task.WhenAll runs their API checks
                        // concurrently and collects the nodes in the original order.
                        var rootNodes = await Task.WhenAll(roots);
                        result = rootNodes.ToList();
                        break;
                    case (int)OrganizationStructureNodeType.OrganizationStructure:
                        // Direct children of the expanded structure. For each child, the
                        // grandchildren are fetched to decide whether it shows an expander.
                        var model2 = await _apiContext.OrganizationalStructures.GetAllByParentId(Id.Value);
                        var nodeTasks = model2.Select(async (c) => new OrganizationStructureTreeViewNodeVM
                        {
                            id = c.Id,
                            Name = c.Name,
                            hasChildren = (await _apiContext.OrganizationalStructures.GetAllByParentId(c.Id)).Any() || await _apiContext.DirectoryServiceWorkstations.IsAnyAttachedToOrganizationStructure(c.Id),
                            NodeType = OrganizationStructureNodeType.OrganizationStructure,

                        });
                        var childNodes = await Task.WhenAll(nodeTasks);
                        result = childNodes.ToList();
                        // Workstations are shown only under a structure that has no child
                        // structures. If both exist, the child structures are listed and the
                        // workstations are not.
                        if (result.Count == 0 && await _apiContext.DirectoryServiceWorkstations.IsAnyAttachedToOrganizationStructure(Id.Value))
                        {
                            // Workstations become leaf nodes. A workstation that has an agent uses
                            // the agent id as the node id, so a later request can use it as an
                            // agent id. Otherwise the workstation's own id is used.
                            var workstations = await _apiContext.DirectoryServiceWorkstations.GetByOrganizationStrictureId(Id.Value);
                            nodeTasks = workstations.Select(async (c) => new OrganizationStructureTreeViewNodeVM
                            {
                                id = c.AgentId != null ? c.AgentId.Value : c.Id,
                                Name = c.Name,
                                hasChildren = false,
                                NodeType = OrganizationStructureNodeType.Workstation,
                                AgentStatus = await GetAgentStatus(c.Id)

                            }).ToList();
                            var workstationNodes = await Task.WhenAll(nodeTasks);
                            result = workstationNodes.ToList();
                        }
                        break;
                }

            }
            return Json(result);
        }

        /// <summary>
        /// Classifies a workstation by its agent's last contact time. No agent gives NoExists. A
        /// last-seen time less than 120 seconds before DateTime.Now gives Working; anything else
        /// gives Disconnected. For example, 90 seconds ago is Working, and 120 or 200 seconds ago
        /// is Disconnected.
        /// </summary>
        private async Task<AgentStatus> GetAgentStatus(Guid workstationId)
        {
            var result = AgentStatus.NoExists;
            var workstation = await _apiContext.DirectoryServiceWorkstations.GetAsync(workstationId);
            if (workstation.AgentId != null)
            {
                var agent = await _apiContext.AgentClient.GetAsync(workstation.AgentId.Value);
                result = (DateTime.Now - agent.LastSeenDate).TotalSeconds < 120 ? AgentStatus.Working : AgentStatus.Disconnected;
            }
            return result;
        }

        [HttpGet]
        public async Task<IActionResult> WakeOnLan(int itmAgentId)
        {
            // A remote connection id for the "WakeOnLan" operation is requested from the Helix
            // client for the given agent number.
            var connectionId = await _apiContext.HelixClient.GetRemoteConnectionId(itmAgentId, "WakeOnLan");
            // The custom-scheme link is built from the configured Helix API URL. "/api" is
            // removed, the http or https prefix is removed, and the connection id is appended as
            // the path.
            var value = await _apiContext.Configuration.GetConfigurationValue(ConfigurationKey.HelixApiURL);
            var result = string.Empty;
            if (value.Contains("https://"))
            {
                result = $"itms://{value.Replace("/api", "").Replace("https://", "")}/{connectionId}";
            }
            else
            {
                result = $"itm://{value.Replace("/api", "").Replace("http://", "")}/{connectionId}";
            }
            // The link is returned as JSON for the client to open, rather than as a redirect.
            return Json(new { success = true, url = result });
        }
        [HttpGet]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> SelectRemoteOperation(Guid agentId, string agentName)
        {
            // Each remote operation available for the agent is wrapped in a RemoteOperationVM. The
            // agent name is passed to the partial only through ViewBag.
            var operations = (await _apiContext.AgentClient.GetRemoteOperationList(agentId)).Content;
            var model = operations.Select(x => new RemoteOperationVM(x)).ToList();
            ViewBag.AgentName = agentName;
            return PartialView("~/Views/Partial/Agents/SelectRemoteOperationView.cshtml", model);
        }
        [HttpGet]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> FileBrowser(Guid agentId)
        {
            // No API call is made. The partial receives only the agent id and does its own work on
            // the client side.
            var model = new FileBrowserVM();
            model.AgentId = agentId;
            return PartialView("~/Views/Partial/Agents/FileBrowser.cshtml", model);
        }
        [HttpGet]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> CommandLine(Guid agentId)
        {
            // As with FileBrowser, the model carries only the agent id into the partial.
            var model = new CommandLineVM();
            model.AgentId = agentId;
            return PartialView("~/Views/Partial/Agents/CommandLine.cshtml", model);
        }
        [HttpGet]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> MsiInstallation(Guid agentId)
        {
            // As with FileBrowser, the model carries only the agent id into the partial.
            var model = new MsiInstallationVM();
            model.AgentId = agentId;
            return PartialView("~/Views/Partial/Agents/MsiInstallation.cshtml", model);
        }
        [HttpGet]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Chat(Guid agentId)
        {
            // As with FileBrowser, the model carries only the agent id into the partial.
            var model = new ChatVM();
            model.AgentId = agentId;
            return PartialView("~/Views/Partial/Agents/Chat.cshtml", model);
        }
    }
}
