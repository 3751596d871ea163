/*
 * Serves a hardware-scan summary page together with the JSON feeds for its nine grids and for an
 * organisation-structure tree. Index builds one view model holding a grid model per hardware
 * category and passes each one, with an optional view-definition id, to the inherited
 * InitializedGridReport before rendering. Each AllLast action answers a Kendo grid data request by
 * calling the matching api client, mapping the returned DTOs to view models with the inherited
 * mapper, and returning the rows with the server's paging total.
 * OrganisationStructureTreeViewItems returns one level of tree nodes per call, chosen by whether
 * an Id is given and by nodeType. The controller keeps no state of its own between requests.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.AgentInventory.Agent;
using Pelbefen.Web.Console.Models.AssetManagement.HardwareScan;
using Pelbefen.Web.Console.Models.AgentInventory.HardwareScans;
using Pelbefen.Web.Console.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Core.Organization;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Every action reads the apiContext and mapper members it inherits from BaseHorizonController;
    /// nothing else is shared between the actions.
    /// </summary>
    public class ScanHardwareController : BaseHorizonController
    {
        /// <summary>
        /// Hands all three dependencies to the base class unchanged; the controller adds no fields
        /// of its own.
        /// </summary>
        public ScanHardwareController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper) : base(apiContext, notifficationService, mapper)
        { }

        #region Grids
        /// <summary>
        /// Load the index for the hardware scan summaries
        /// </summary>
        /// <returns></returns>
        public async Task<IActionResult> Index(Guid? viewDefinitionProcessorsGrid,
            Guid? viewDefinitionPhysicalMemoriesGrid,
            Guid? viewDefinitionOSGrid,
            Guid? viewDefinitionBiosGrid,
            Guid? viewDefinitionDiskDrivesGrid,
            Guid? viewDefinitionMotherboardsGrid,
            Guid? viewDefinitionNetworkAdaptersGrid,
            Guid? viewDefinitionVideoControllersGrid,
            Guid? viewDefinitionMonitorsGrid)
        {
            // The nine view-definition ids are independent and optional; a null id is passed
            // through as is to the matching grid's initialization.
            ScanHardwareSummaryVM model = new ScanHardwareSummaryVM();

            // All nine grid models are created before any initialization starts, because each
            // InitializedGridReport call is given the instance, and the view model then holds an
            // object for each grid whatever ids were supplied.
            model.GridScanProcessorsSummary = new ScanProcessorsSummaryGridVM();
            model.GridScanPhysicalMemoriesSummary = new ScanPhysicalMemoriesSummaryGridVM();
            model.GridScanOperatingSystemsSummary = new ScanOperatingSystemsSummaryGridVM();
            model.GridScanBiosSummary = new ScanBiosSummaryGridVM();
            model.GridScanDiskDrivesSummary = new ScanDiskDrivesSummaryGridVM();
            model.GridScanMotherboardsSummary = new ScanMotherboardsSummaryGridVM();
            model.GridScanNetworkAdaptersSummary = new ScanNetworkAdaptersSummaryGridVM();
            model.GridScanVideoControllersSummary = new ScanVideoControllersSummaryGridVM();
            model.GridScanMonitorsSummary = new ScanMonitorSummaryGridVM();

            // Each InitializedGridReport call starts as soon as the list is built; none is awaited
            // on its own, so the nine initializations can overlap instead of running one after
            // another.
            List<Task<Views.Shared.Components.HorizonGrid.IGridReport>> tasks = new List<Task<Views.Shared.Components.HorizonGrid.IGridReport>> {
                InitializedGridReport( model.GridScanProcessorsSummary, viewDefinitionProcessorsGrid),
                InitializedGridReport(model.GridScanPhysicalMemoriesSummary, viewDefinitionPhysicalMemoriesGrid),
                InitializedGridReport(model.GridScanOperatingSystemsSummary, viewDefinitionOSGrid),
                InitializedGridReport(model.GridScanBiosSummary, viewDefinitionBiosGrid),
                InitializedGridReport(model.GridScanDiskDrivesSummary, viewDefinitionDiskDrivesGrid),
                InitializedGridReport(model.GridScanMotherboardsSummary, viewDefinitionMotherboardsGrid),
                InitializedGridReport(model.GridScanNetworkAdaptersSummary, viewDefinitionNetworkAdaptersGrid),
                InitializedGridReport(model.GridScanVideoControllersSummary, viewDefinitionVideoControllersGrid),
                InitializedGridReport(model.GridScanMonitorsSummary, viewDefinitionMonitorsGrid)
            };
            // WhenAll completes only once all nine tasks finish; if any of them throws, the await
            // rethrows and no view is returned.
            await Task.WhenAll(tasks);

            // The view is rendered from the same grid model objects that were handed to the
            // initialization calls.
            return View(model);
        }

        /// <summary>
        ///  Handles querying all last Scan processors
        /// </summary>
        public async Task<JsonResult> AllLastScanProcessors([DataSourceRequest] DataSourceRequest request, List<Guid> filterOrganizationStructureIds)
        {          
            // Starts empty; each branch below sets both Data and Total before the result is
            // serialized.
            DataSourceResult result = new DataSourceResult();

            // An empty id list selects the unfiltered overload, while one or more ids select the
            // overload that also takes the ids; every AllLast action below branches the same way.
            if (filterOrganizationStructureIds.Count == 0)
            {
                // The current HTTP request is passed to the api client together with the call, so
                // the grid's query travels with it.
                var deviceResult =  await this.apiContext.ScanWindowsProcessor.GetAllAsync(this.Request);
                // AutoMapper turns the returned DTO content into the view models the grid columns
                // bind to.
                var listScanWindowsProcessorVM = mapper.Map<List<ScanWindowsProcessorVM>>(deviceResult.Content);
                result.Data = listScanWindowsProcessorVM;
                // Total comes from the server's paging metadata, not from the mapped list, so the
                // grid can page through rows it has not loaded; for example a page of 20 rows with
                // Total 350 gives a pager of 18 pages.
                result.Total = deviceResult.Metadata.Paging.Total;
            }
            else
            {
                // Same call as the unfiltered branch with the selected organisation-structure ids
                // added.
                var deviceResult = await this.apiContext.ScanWindowsProcessor.GetAllAsync(this.Request, filterOrganizationStructureIds);
                var listScanWindowsProcessorVM = mapper.Map<List<ScanWindowsProcessorVM>>(deviceResult.Content);
                result.Data = listScanWindowsProcessorVM;
                result.Total = deviceResult.Metadata.Paging.Total;      
            }

            // The DataSourceResult is serialized as JSON with its Data and Total for the grid data
            // source.
            return Json(result);
        }

        /// <summary>
        ///  Handles querying all last Scan physical memories
        /// </summary>
        public async Task<JsonResult> AllLastScanPhysicalMemories([DataSourceRequest] DataSourceRequest request, List<Guid> filterOrganizationStructureIds)
        {
            // Same flow as AllLastScanProcessors, using the physical-memory client and view model.
            DataSourceResult result = new DataSourceResult();

            // Empty id list means unfiltered; otherwise the ids are forwarded to the client.
            if (filterOrganizationStructureIds.Count == 0)
            {
                var deviceResult =  await this.apiContext.ScanWindowsPhysicalMemory.GetAllAsync(this.Request);
                var listScanWindowsPhysicalMemoryVM = mapper.Map<List<ScanWindowsPhysicalMemoryVM>>(deviceResult.Content);
                result.Data = listScanWindowsPhysicalMemoryVM;
                // Paging total from the server, so the grid can page beyond the rows in this
                // response.
                result.Total = deviceResult.Metadata.Paging.Total;
            }
            else
            {
                var deviceResult = await this.apiContext.ScanWindowsPhysicalMemory.GetAllAsync(this.Request, filterOrganizationStructureIds);
                var listScanWindowsPhysicalMemoryVM = mapper.Map<List<ScanWindowsPhysicalMemoryVM>>(deviceResult.Content);
                result.Data = listScanWindowsPhysicalMemoryVM;
                result.Total = deviceResult.Metadata.Paging.Total;
            }

            return Json(result);
        }

        /// <summary>
        ///  Handles querying all last Scan operating systems
        /// </summary>
        public async Task<JsonResult> AllLastScanOperatingSystems([DataSourceRequest] DataSourceRequest request, List<Guid> filterOrganizationStructureIds)
        {
            // Same flow as AllLastScanProcessors, using the operating-system client and view
            // model.
            DataSourceResult result = new DataSourceResult();

            if (filterOrganizationStructureIds.Count == 0)
            {
                var deviceResult = await this.apiContext.ScanWindowsOperatingSystem.GetAllAsync(this.Request);
                var listScanWindowsOperatingSystemVM = mapper.Map<List<ScanWindowsOperatingSystemVM>>(deviceResult.Content);
                result.Data = listScanWindowsOperatingSystemVM;
                // Total again comes from the server's paging metadata rather than the mapped list.
                result.Total = deviceResult.Metadata.Paging.Total;
            }
            else
            {
                var deviceResult = await this.apiContext.ScanWindowsOperatingSystem.GetAllAsync(this.Request, filterOrganizationStructureIds);
                var listScanWindowsOperatingSystemVM = mapper.Map<List<ScanWindowsOperatingSystemVM>>(deviceResult.Content);
                result.Data = listScanWindowsOperatingSystemVM;
                result.Total = deviceResult.Metadata.Paging.Total;
            }

            return Json(result);
        }

        /// <summary>
        ///  Handles querying all last Scan bioses
        /// </summary>
        public async Task<JsonResult> AllLastScanBioses([DataSourceRequest] DataSourceRequest request, List<Guid> filterOrganizationStructureIds)
        {
            // Same flow as AllLastScanProcessors, using the BIOS client and view model.
            DataSourceResult result = new DataSourceResult();

            if (filterOrganizationStructureIds.Count == 0)
            {
                var deviceResult = await this.apiContext.ScanWindowsBios.GetAllAsync(this.Request);
                var listScanWindowsBiosVM = mapper.Map<List<ScanWindowsBiosVM>>(deviceResult.Content);
                result.Data = listScanWindowsBiosVM;
                // Server-side paging total, as in the other grid actions.
                result.Total = deviceResult.Metadata.Paging.Total;
            }
            else
            {
                var deviceResult = await this.apiContext.ScanWindowsBios.GetAllAsync(this.Request, filterOrganizationStructureIds);
                var listScanWindowsBiosVM = mapper.Map<List<ScanWindowsBiosVM>>(deviceResult.Content);
                result.Data = listScanWindowsBiosVM;
                result.Total = deviceResult.Metadata.Paging.Total;
            }

            return Json(result);
        }

        /// <summary>
        ///  Handles querying all last Scan disk drives
        /// </summary>
        public async Task<JsonResult> AllLastDiskDrives([DataSourceRequest] DataSourceRequest request, List<Guid> filterOrganizationStructureIds)
        {
            // Same flow as AllLastScanProcessors, for disk drives; unlike its siblings the action
            // name has no Scan segment, so a grid bound to it must use AllLastDiskDrives.
            DataSourceResult result = new DataSourceResult();

            if (filterOrganizationStructureIds.Count == 0)
            {
                var deviceResult = await this.apiContext.ScanWindowsDiskDrive.GetAllAsync(this.Request);
                var listScanWindowsDiskDriveVM = mapper.Map<List<ScanWindowsDiskDriveVM>>(deviceResult.Content);
                result.Data = listScanWindowsDiskDriveVM;
                // Total from the server's paging metadata.
                result.Total = deviceResult.Metadata.Paging.Total;
            }
            else
            {
                var deviceResult = await this.apiContext.ScanWindowsDiskDrive.GetAllAsync(this.Request, filterOrganizationStructureIds);
                var listScanWindowsDiskDriveVM = mapper.Map<List<ScanWindowsDiskDriveVM>>(deviceResult.Content);
                result.Data = listScanWindowsDiskDriveVM;
                result.Total = deviceResult.Metadata.Paging.Total;
            }

            return Json(result);
        }

        /// <summary>
        ///  Handles querying all last Scan motherboards
        /// </summary>
        public async Task<JsonResult> AllLastScanMotherboards([DataSourceRequest] DataSourceRequest request, List<Guid> filterOrganizationStructureIds)
        {
            // Same flow as AllLastScanProcessors, using the motherboard client and view model.
            DataSourceResult result = new DataSourceResult();

            if (filterOrganizationStructureIds.Count == 0)
            {
                var deviceResult = await this.apiContext.ScanWindowsMotherboard.GetAllAsync(this.Request);
                var listScanWindowsMotherboardVM = mapper.Map<List<ScanWindowsMotherboardVM>>(deviceResult.Content);
                result.Data = listScanWindowsMotherboardVM;
                // Server-side paging total for the grid pager.
                result.Total = deviceResult.Metadata.Paging.Total;
            }
            else
            {
                var deviceResult = await this.apiContext.ScanWindowsMotherboard.GetAllAsync(this.Request, filterOrganizationStructureIds);
                var listScanWindowsMotherboardVM = mapper.Map<List<ScanWindowsMotherboardVM>>(deviceResult.Content);
                result.Data = listScanWindowsMotherboardVM;
                result.Total = deviceResult.Metadata.Paging.Total;
            }

            return Json(result);
        }

        /// <summary>
        ///  Handles querying all last Scan network adapters
        /// </summary>
        public async Task<JsonResult> AllLastScanNetworkAdapters([DataSourceRequest] DataSourceRequest request, List<Guid> filterOrganizationStructureIds)
        {
            // Same flow as AllLastScanProcessors, using the network-adapter client and view model.
            DataSourceResult result = new DataSourceResult();

            if (filterOrganizationStructureIds.Count == 0)
            {
                var deviceResult = await this.apiContext.ScanWindowsNetworkAdapter.GetAllAsync(this.Request);
                var listScanWindowsNetworkAdapterVM = mapper.Map<List<ScanWindowsNetworkAdapterVM>>(deviceResult.Content);
                result.Data = listScanWindowsNetworkAdapterVM;
                // Total taken from the server's paging metadata.
                result.Total = deviceResult.Metadata.Paging.Total;
            }
            else
            {
                var deviceResult = await this.apiContext.ScanWindowsNetworkAdapter.GetAllAsync(this.Request, filterOrganizationStructureIds);
                var listScanWindowsNetworkAdapterVM = mapper.Map<List<ScanWindowsNetworkAdapterVM>>(deviceResult.Content);
                result.Data = listScanWindowsNetworkAdapterVM;
                result.Total = deviceResult.Metadata.Paging.Total;
            }

            return Json(result);
        }

        /// <summary>
        ///  Handles querying all last Scan videocontrollers
        /// </summary>
        public async Task<JsonResult> AllLastScanVideoControllers([DataSourceRequest] DataSourceRequest request, List<Guid> filterOrganizationStructureIds)
        {
            // Same flow as AllLastScanProcessors, using the video-controller client and view
            // model.
            DataSourceResult result = new DataSourceResult();

            if (filterOrganizationStructureIds.Count == 0)
            {
                var deviceResult = await this.apiContext.ScanWindowsVideoController.GetAllAsync(this.Request);
                var listScanWindowsVideoControllerVM = mapper.Map<List<ScanWindowsVideoControllerVM>>(deviceResult.Content);
                result.Data = listScanWindowsVideoControllerVM;
                // Server-side paging total for the grid pager.
                result.Total = deviceResult.Metadata.Paging.Total;
            }
            else
            {
                var deviceResult = await this.apiContext.ScanWindowsVideoController.GetAllAsync(this.Request, filterOrganizationStructureIds);
                var listScanWindowsVideoControllerVM = mapper.Map<List<ScanWindowsVideoControllerVM>>(deviceResult.Content);
                result.Data = listScanWindowsVideoControllerVM;
                result.Total = deviceResult.Metadata.Paging.Total;
            }

            return Json(result);
        }

        /// <summary>
        ///  Handles querying all last Scan monitors
        /// </summary>
        public async Task<JsonResult> AllLastScanMonitors([DataSourceRequest] DataSourceRequest request, List<Guid> filterOrganizationStructureIds)
        {
            // Same flow as AllLastScanProcessors, using the monitor client and view model.
            DataSourceResult result = new DataSourceResult();

            if (filterOrganizationStructureIds.Count == 0)
            {
                var deviceResult = await this.apiContext.ScanWindowsMonitor.GetAllAsync(this.Request);
                var listScanWindowsMonitorVM = mapper.Map<List<ScanWindowsMonitorVM>>(deviceResult.Content);
                result.Data = listScanWindowsMonitorVM;
                // Total from the server's paging metadata.
                result.Total = deviceResult.Metadata.Paging.Total;
            }
            else
            {
                var deviceResult = await this.apiContext.ScanWindowsMonitor.GetAllAsync(this.Request, filterOrganizationStructureIds);
                var listScanWindowsMonitorVM = mapper.Map<List<ScanWindowsMonitorVM>>(deviceResult.Content);
                result.Data = listScanWindowsMonitorVM;
                result.Total = deviceResult.Metadata.Paging.Total;
            }

            return Json(result);
        }

        #endregion

        /// <summary>
        /// Get all nodes and sub-nodes (if any) of the organisation structure tree view
        /// </summary>
        public async Task<JsonResult> OrganisationStructureTreeViewItems(Guid? Id, int? nodeType)
        {
            // Starts empty, so any request not handled below returns an empty JSON array.
            List<OrganizationStructureTreeViewNodeVM> nodes = new List<OrganizationStructureTreeViewNodeVM>();
            // With no Id this is the top-level request: one node per organisation that has an
            // organisational structure.
            if (!Id.HasValue)
            {
                List<OrganizationListDto> organisationStructures = await this.apiContext.Organizations.GetAllWithOrganizationalStructure();
                // Organisation nodes are always marked hasChildren true without checking, so
                // expanding one may show nothing beneath it.
                nodes = organisationStructures.Select(x => new OrganizationStructureTreeViewNodeVM { id = x.Id, Name = x.Name, hasChildren = true, NodeType = OrganizationStructureNodeType.Organization }).ToList();
            }
            else
                switch (nodeType)
                {
                    // nodeType 0 fetches the full structure list for Id in a single call and keeps
                    // only the entries with no parent.
                    case 0:
                        var model = await this.apiContext.OrganizationalStructures.GetAllAsync(Id);
                        // hasChildren is found by searching the same fetched list, so it costs no
                        // extra calls; for example with A (no parent), B (parent A) and C (no
                        // parent), the nodes are A with hasChildren true and C with hasChildren
                        // false.
                        nodes = model.Where(x => x.ParentId == null).Select(c => new OrganizationStructureTreeViewNodeVM { id = c.Id, Name = c.Name, hasChildren = (model.Any(x => x.ParentId == c.Id)), NodeType = OrganizationStructureNodeType.OrganizationStructure }).ToList();
                        break;
                    // nodeType 1 treats Id as a parent structure and lists its direct children.
                    case 1:
                        var model1 = await this.apiContext.OrganizationalStructures.GetAllByParentId(Id.Value);
                        // hasChildren is judged by fetching each direct child's own children, so
                        // a node with sub-structures shows an expander.
                        nodes = new List<OrganizationStructureTreeViewNodeVM>();
                        foreach (var c in model1)
                        {
                            // One extra request per child, awaited in turn, so a node with 10
                            // children costs 11 calls; a null answer counts as having no children.
                            var subModel = await this.apiContext.OrganizationalStructures.GetAllByParentId(c.Id);
                            nodes.Add(new OrganizationStructureTreeViewNodeVM { id = c.Id, Name = c.Name, hasChildren = (subModel != null && subModel.Any()), NodeType = OrganizationStructureNodeType.OrganizationStructure });
                        }
                        break;
                    // Any other nodeType, including null with an Id, leaves the list empty.
                    default:
                        break;
                }
            // Each node carries id, Name, hasChildren and NodeType, the fields the tree needs to
            // show the node and to ask for the next level.
            return Json(nodes);
        }
    }
}
