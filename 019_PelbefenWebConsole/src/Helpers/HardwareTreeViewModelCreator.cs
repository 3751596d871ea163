/*
 * Builds the nodes of a hardware tree for one agent, one level per call, so a tree view can load
 * children only when a node is expanded. CreateBranch receives the id of the node being expanded:
 * null yields the single root node (id 0), 0 yields nine category nodes (ids 1 to 9), and 1 to 9
 * fetch that category's items through the ApiContext and turn each into a leaf node. Leaf items
 * come from a specific scan when scanId is set, otherwise from the agent's latest scan when
 * agentId is set, otherwise the branch is empty. Each category numbers its leaves upward from its
 * own base (100, 200, up to 900), and the injected AutoMapper instance converts API results into
 * view models before labels are formatted.
 */
using AutoMapper;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.AgentInventory.HardwareScans;
using Pelbefen.Web.Console.Controllers;
using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Helpers;

/// <summary>
/// Keeps no per-request state besides the injected mapper; the localizer and the API context are
/// passed in on every call instead of being stored.
/// </summary>
public class HardwareTreeViewModelCreator
{
    /// <summary>
    /// Converts the lists returned by the ApiContext into the ScanWindows*VM types whose Display*
    /// properties supply the formatted values used in node labels.
    /// </summary>
    private readonly IMapper mapper;

    public HardwareTreeViewModelCreator(IMapper mapper)
    {
        this.mapper = mapper;
    }
    /// <summary>
    /// Returns null, not an empty list, for any id outside 0 to 9, including leaf ids such as 101,
    /// so callers must handle null. Leaf nodes are created with hasChildren false, which tells the
    /// tree not to ask for their children. scanId is checked before agentId in every category
    /// branch, so when both are supplied agentId is ignored.
    /// </summary>
    public async Task<List<AgentHardwareTreeViewNodeVM>> CreateBranch(IStringLocalizer<AgentsController> localizer, ApiContext apiContext, int? id = null, Guid? scanId = null, Guid? agentId = null)
    {
        // A null id is the first request, made before any node exists, and it produces only the
        // root.
        if (id is null)
        {
            return CreateRootBranch(localizer);
        }

        // 0 is the id given to the root node in CreateRootBranch, so expanding the root lists the
        // hardware categories.
        if (id is 0)
        {
            return CreateDevicesTypesBranch(localizer);
        }

        // The numbers 1 to 9 tested here must match the ids assigned in CreateDevicesTypesBranch;
        // renumbering a category in one place without the other sends its expansion to the wrong
        // loader or to null.
        if (id is 1)
        {
            var dbItemsBranch = await CreateProcessorsBranch(localizer, apiContext, scanId, agentId);
            return dbItemsBranch;
        }

        if (id is 2)
        {
            var dbItemsBranch = await CreatePhysicalMemoryBranch(localizer, apiContext, scanId, agentId);
            return dbItemsBranch;
        }

        if (id is 3)
        {
            var dbItemsBranch = await CreateOperatingSystemsBranch(localizer, apiContext, scanId, agentId);
            return dbItemsBranch;
        }

        if (id is 4)
        {
            var dbItemsBranch = await CreateBiosBranch(localizer, apiContext, scanId, agentId);
            return dbItemsBranch;
        }

        if (id is 5)
        {
            var dbItemsBranch = await CreateDiskDrivesBranch(localizer, apiContext, scanId, agentId);
            return dbItemsBranch;
        }

        if (id is 6)
        {
                var dbItemsBranch = await CreateMotheboardsBranch(localizer, apiContext, scanId, agentId);
                return dbItemsBranch;
        }

        // Categories 7 to 9 label their leaves with the raw device name only, so their builders
        // take no localizer.
        if (id is 7)
        {
            var dbItemsBranch = await CreateNetworkadaptersBranch(apiContext, scanId, agentId);
            return dbItemsBranch;
        }

        if (id is 8)
        {
            var dbItemsBranch = await CreateGraphicCardsBranch(apiContext, scanId, agentId);
            return dbItemsBranch;
        }

        if (id is 9)
        {
            var dbItemsBranch = await CreateMonitorBranch(apiContext, scanId, agentId);
            return dbItemsBranch;
        }

        // Reached for any id with no matching branch; the caller receives null rather than an
        // empty list.
        return null;
    }

    /// <summary>
    /// The root node's label goes through the localizer, so the text shown depends on the current
    /// culture's resources.
    /// </summary>
    private List<AgentHardwareTreeViewNodeVM> CreateRootBranch(IStringLocalizer<AgentsController> localizer) =>
        new()
        {
            new AgentHardwareTreeViewNodeVM
            {
                // Expanding this node passes 0 back into CreateBranch, which then returns the
                // category list.
                id = 0,
                Name =  localizer["Computer"],
                hasChildren = true
            }
        };

    /// <summary>
    /// Every category is marked hasChildren true even when the scan later turns out to contain no
    /// items of that kind; the tree then shows an empty expansion.
    /// </summary>
    private List<AgentHardwareTreeViewNodeVM> CreateDevicesTypesBranch(IStringLocalizer<AgentsController> localizer) => 
        new()
        {
            new AgentHardwareTreeViewNodeVM
            {
                // Category ids run 1 to 9 in display order, and CreateBranch dispatches on exactly
                // these values.
                id = 1,
                Name = localizer["Processors"],
                hasChildren = true
            },
            new AgentHardwareTreeViewNodeVM
            {
                id = 2,
                Name = localizer["RAM memory"],
                hasChildren = true
            },
            new AgentHardwareTreeViewNodeVM
            {
                id = 3,
                Name = localizer["Operating systems"],
                hasChildren = true
            },
            new AgentHardwareTreeViewNodeVM
            {
                id = 4,
                Name = localizer["BIOS / UEFI"],
                hasChildren = true
            },
            new AgentHardwareTreeViewNodeVM
            {
                id = 5,
                Name = localizer["Disk drives"],
                hasChildren = true
            },
            new AgentHardwareTreeViewNodeVM
            {
                id = 6,
                Name = localizer["Motherboard"],
                hasChildren = true
            },
            new AgentHardwareTreeViewNodeVM
            {
                id = 7,
                Name = localizer["Network adapters"],
                hasChildren = true
            },
            new AgentHardwareTreeViewNodeVM
            {
                id = 8,
                Name = localizer["Video controllers"],
                hasChildren = true
            },
            new AgentHardwareTreeViewNodeVM
            {
                id = 9,
                Name = localizer["Monitors"],
                hasChildren = true
            }
        };

    /// <summary>
    /// Loads the processor records of one scan or of the agent's latest scan and formats one leaf
    /// per processor.
    /// </summary>
    private async Task<List<AgentHardwareTreeViewNodeVM>> CreateProcessorsBranch(IStringLocalizer<AgentsController> localizer,
        ApiContext apiContext, Guid? scanId, Guid? agentId)
    {
        // The counter is captured by the Select lambda and incremented as ToList enumerates, so
        // with two processors the leaf ids are 100 and 101. Being a local, it restarts at 100 on
        // every call.
        var procId = 100;
        // Projecting an empty sequence never runs the lambda, so this is simply an empty list,
        // returned when neither scanId nor agentId is set.
        var procsTree = Enumerable.Empty<ScanWindowsProcessorVM>()
            .Select(x => new AgentHardwareTreeViewNodeVM
            {
                id = procId++,
                Name =
                    $"{x.Name}, {localizer["L2 size"]}: {x.DisplayL2CacheSize}, {localizer["L3 size"]}: {x.DisplayL3CacheSize}",
                hasChildren = false
            }).ToList();

        // scanId wins over agentId: a caller looking at a historical scan passes scanId, and
        // agentId is only consulted when it is null.
        if (scanId != null)
        {
            // Fetches the processors of that scan and maps them to view models; the label has the
            // form "Name, L2 size: x, L3 size: y", where the two captions are localized and the
            // sizes come from the Display properties.
            var procs = mapper.Map<List<ScanWindowsProcessorVM>>(await apiContext.ScanWindowsProcessor.GetByScanId(scanId.Value));
            procsTree = procs
                .Select(x => new AgentHardwareTreeViewNodeVM
                {
                    id = procId++,
                    Name = $"{x.Name}, {localizer["L2 size"]}: {x.DisplayL2CacheSize}, {localizer["L3 size"]}: {x.DisplayL3CacheSize}",
                    hasChildren = false
                }).ToList();
        }
        else if (agentId != null)
        {
            // Without a scan id, the processors of the agent's most recent scan are used, with the
            // same label format and the same id numbering.
            var procs = mapper.Map<List<ScanWindowsProcessorVM>>(await apiContext.ScanWindowsProcessor.GetLastOfAgentAsync(agentId.Value));
            procsTree = procs
                .Select(x => new AgentHardwareTreeViewNodeVM
                {
                    id = procId++,
                    Name = $"{x.Name}, {localizer["L2 size"]}: {x.DisplayL2CacheSize}, {localizer["L3 size"]}: {x.DisplayL3CacheSize}",
                    hasChildren = false
                }).ToList();
        }

        return procsTree;
    }

    /// <summary>
    /// Builds memory-module leaves in the same way as the processor branch, from the chosen scan or
    /// from the agent's latest scan.
    /// </summary>
    private async Task<List<AgentHardwareTreeViewNodeVM>> CreatePhysicalMemoryBranch(IStringLocalizer<AgentsController> localizer,
        ApiContext apiContext, Guid? scanId, Guid? agentId)
    {
        // Memory leaves are numbered upward from 200, so the first module is 200, the second 201.
        var memId = 200;
        var memTree = Enumerable.Empty<ScanWindowsPhysicalMemoryVM>()
            .Select(x => new AgentHardwareTreeViewNodeVM
            {
                id = memId++,
                Name = $"{x.Manufacturer} {x.PartNumber}, {localizer["Clock Speed"]}: {x.DisplaySpeed}, {localizer["Capacity"]}: {x.DisplayCapacityInMB}",
                hasChildren = false
            }).ToList();

        if (scanId != null)
        {
            // Each label joins manufacturer and part number, then the localized clock speed and
            // capacity captions with their display values.
            var mems = mapper.Map<List<ScanWindowsPhysicalMemoryVM>>(await apiContext.ScanWindowsPhysicalMemory.GetByScanId(scanId.Value));
            memTree = mems
                .Select(x => new AgentHardwareTreeViewNodeVM
                {
                    id = memId++,
                    Name = $"{x.Manufacturer} {x.PartNumber}, {localizer["Clock Speed"]}: {x.DisplaySpeed}, {localizer["Capacity"]}: {x.DisplayCapacityInMB}",
                    hasChildren = false
                }).ToList();
        }
        else if (agentId != null)
        {
            // Falls back to the agent's latest scan when no scan id is given.
            var mems = mapper.Map<List<ScanWindowsPhysicalMemoryVM>>(await apiContext.ScanWindowsPhysicalMemory.GetLastOfAgentAsync(agentId.Value));
            memTree = mems
                .Select(x => new AgentHardwareTreeViewNodeVM
                {
                    id = memId++,
                    Name = $"{x.Manufacturer} {x.PartNumber}, {localizer["Clock Speed"]}: {x.DisplaySpeed}, {localizer["Capacity"]}: {x.DisplayCapacityInMB}",
                    hasChildren = false
                }).ToList();
        }

        return memTree;
    }

    /// <summary>
    /// Builds operating-system leaves; names are shortened at the first '|' before the version is
    /// appended.
    /// </summary>
    private async Task<List<AgentHardwareTreeViewNodeVM>> CreateOperatingSystemsBranch(IStringLocalizer<AgentsController> localizer,
        ApiContext apiContext, Guid? scanId, Guid? agentId)
    {
        // Operating-system leaves are numbered upward from 300.
        var osId = 300;
        // This lambda never runs because the source is empty, so its unguarded Substring is never
        // evaluated.
        var osTree = Enumerable.Empty<ScanWindowsOperatingSystemVM>()
            .Select(x => new AgentHardwareTreeViewNodeVM
            {
                id = osId++,
                Name = $"{x.Name.Substring(0, x.Name.IndexOf("|", StringComparison.Ordinal))}, {localizer["Version"]}: {x.Version}",
                hasChildren = false
            }).ToList();

        if (scanId != null)
        {
            // Fetches the operating-system records of the given scan and maps them to view models.
            var oss = mapper.Map<List<ScanWindowsOperatingSystemVM>>(await apiContext.ScanWindowsOperatingSystem.GetByScanId(scanId.Value));
            osTree = oss
                .Select(x => new AgentHardwareTreeViewNodeVM
                {
                    id = osId++,
                    hasChildren = false,
                    Name = x.Name.Contains('|')
                        ? $"{x.Name.Substring(0, x.Name.IndexOf("|", StringComparison.Ordinal))}, {localizer["Version"]}: {x.Version}"
                        : $"{x.Name}, {localizer["Version"]}: {x.Version}"
                }).ToList();
        }
        else if (agentId != null)
        {
            // Same trimming and formatting, applied to the agent's latest scan.
            var oss = mapper.Map<List<ScanWindowsOperatingSystemVM>>(await apiContext.ScanWindowsOperatingSystem.GetLastOfAgentAsync(agentId.Value));
            osTree = oss
                .Select(x => new AgentHardwareTreeViewNodeVM
                {
                    id = osId++,
                    hasChildren = false,
                    Name = x.Name.Contains('|')
                        ? $"{x.Name.Substring(0, x.Name.IndexOf("|", StringComparison.Ordinal))}, {localizer["Version"]}: {x.Version}"
                        : $"{x.Name}, {localizer["Version"]}: {x.Version}"
                }).ToList();
        }

        return osTree;
    }

    /// <summary>
    /// Builds BIOS leaves that show only localized version and status fields, with no product name.
    /// </summary>
    private async Task<List<AgentHardwareTreeViewNodeVM>> CreateBiosBranch(IStringLocalizer<AgentsController> localizer, ApiContext apiContext, Guid? scanId, Guid? agentId)
    {
            // BIOS leaves are numbered upward from 400.
            var biosId = 400;
            var biosTree = Enumerable.Empty<ScanWindowsBiosVM>()
                .Select(x => new AgentHardwareTreeViewNodeVM
                {
                    id = biosId++,
                    Name = $"{localizer["Version"]}: {x.Version}, {localizer["Status"]}: {x.Status}",
                    hasChildren = false
                }).ToList();

        if (scanId != null)
            {
                // Fetches the BIOS records of the given scan and maps them to view models.
                var biosl = mapper.Map<List<ScanWindowsBiosVM>>(await apiContext.ScanWindowsBios.GetByScanId(scanId.Value));
                biosTree = biosl
                    .Select(x => new AgentHardwareTreeViewNodeVM
                    {
                        id = biosId++,
                        Name = $"{localizer["Version"]}: {x.Version}, {localizer["Status"]}: {x.Status}",
                        hasChildren = false
                    }).ToList();
            }
            else if (agentId != null)
            {
                // Falls back to the agent's latest scan when no scan id is given.
                var biosl = mapper.Map<List<ScanWindowsBiosVM>>(await apiContext.ScanWindowsBios.GetLastOfAgentAsync(agentId.Value));
                biosTree = biosl
                    .Select(x => new AgentHardwareTreeViewNodeVM
                    {
                        id = biosId++,
                        Name = $"{localizer["Version"]}: {x.Version}, {localizer["Status"]}: {x.Status}",
                        hasChildren = false
                    }).ToList();
            }

        return biosTree;
    }

    /// <summary>
    /// Builds disk-drive leaves labelled with the caption and the localized size in gigabytes.
    /// </summary>
    private async Task<List<AgentHardwareTreeViewNodeVM>> CreateDiskDrivesBranch(IStringLocalizer<AgentsController> localizer, ApiContext apiContext, Guid? scanId, Guid? agentId)
    {
        // Disk-drive leaves are numbered upward from 500.
        var diskDriveId = 500;
        var diskDrivesTree = Enumerable.Empty<ScanWindowsDiskDriveVM>()
            .Select(x => new AgentHardwareTreeViewNodeVM
            {
                id = diskDriveId++,
                Name = $"{x.Caption}, {localizer["Size"]}: {x.DisplaySizeInGB}",
                hasChildren = false
            }).ToList();

        if (scanId != null)
        {
            // Fetches the disk drives of the given scan and maps them to view models.
            var dd = mapper.Map<List<ScanWindowsDiskDriveVM>>(await apiContext.ScanWindowsDiskDrive.GetByScanId(scanId.Value));
             diskDrivesTree = dd
                .Select(x => new AgentHardwareTreeViewNodeVM
                {
                    id = diskDriveId++,
                    Name = $"{x.Caption}, {localizer["Size"]}: {x.DisplaySizeInGB}",
                    hasChildren = false
                }).ToList();
        }
        else if (agentId != null)
        {
            // Falls back to the agent's latest scan when no scan id is given.
            var dd = mapper.Map<List<ScanWindowsDiskDriveVM>>(await apiContext.ScanWindowsDiskDrive.GetLastOfAgentAsync(agentId.Value));
             diskDrivesTree = dd
                .Select(x => new AgentHardwareTreeViewNodeVM
                {
                    id = diskDriveId++,
                    Name = $"{x.Caption}, {localizer["Size"]}: {x.DisplaySizeInGB}",
                    hasChildren = false
                }).ToList();
        }

        return diskDrivesTree;
    }

    /// <summary>
    /// Builds motherboard leaves showing the manufacturer under the localized "Make" caption and
    /// the product under "Model".
    /// </summary>
    private async Task<List<AgentHardwareTreeViewNodeVM>> CreateMotheboardsBranch(IStringLocalizer<AgentsController> localizer, ApiContext apiContext, Guid? scanId, Guid? agentId)
    {
        // Motherboard leaves are numbered upward from 600.
        var motherboardId = 600;
        var motehoardsTree = Enumerable.Empty<ScanWindowsMotherboardVM>()
            .Select(x => new AgentHardwareTreeViewNodeVM
            {
                id = motherboardId++,
                Name = $"{localizer["Make"]}: {x.Manufacturer}, {localizer["Model"]}: {x.Product}",
                hasChildren = false
            }).ToList();

        if (scanId != null)
        {
            // Fetches the motherboard records of the given scan and maps them to view models.
            var motehoards = mapper.Map<List<ScanWindowsMotherboardVM>>(await apiContext.ScanWindowsMotherboard.GetByScanId(scanId.Value));
            motehoardsTree = motehoards
                .Select(x => new AgentHardwareTreeViewNodeVM
                {
                    id = motherboardId++,
                    Name = $"{localizer["Make"]}: {x.Manufacturer}, {localizer["Model"]}: {x.Product}",
                    hasChildren = false
                }).ToList();
        }
        else if (agentId != null)
        {
            // Falls back to the agent's latest scan when no scan id is given.
            var motehoards = mapper.Map<List<ScanWindowsMotherboardVM>>(await apiContext.ScanWindowsMotherboard.GetLastOfAgentAsync(agentId.Value));
            motehoardsTree = motehoards
                .Select(x => new AgentHardwareTreeViewNodeVM
                {
                    id = motherboardId++,
                    Name = $"{localizer["Make"]}: {x.Manufacturer}, {localizer["Model"]}: {x.Product}",
                    hasChildren = false
                }).ToList();
        }

        return motehoardsTree;
    }

    /// <summary>
    /// Builds network-adapter leaves whose label is the adapter name as stored, with no localized
    /// text.
    /// </summary>
    private async Task<List<AgentHardwareTreeViewNodeVM>> CreateNetworkadaptersBranch(ApiContext apiContext, Guid? scanId, Guid? agentId)
    {
            // Network-adapter leaves are numbered upward from 700.
            var networkAdapterId = 700;
            var networkadapterTree = Enumerable.Empty<ScanWindowsNetworkAdapterVM>()
                .Select(x => new AgentHardwareTreeViewNodeVM
                {
                    id = networkAdapterId++,
                    Name = x.Name,
                    hasChildren = false
                }).ToList();

        if (scanId != null)
            {
                // Fetches the adapters of the given scan and maps them to view models.
                var networkadapters = mapper.Map<List<ScanWindowsNetworkAdapterVM>>(await apiContext.ScanWindowsNetworkAdapter.GetByScanId(scanId.Value));
                networkadapterTree = networkadapters
                    .Select(x => new AgentHardwareTreeViewNodeVM
                    {
                        id = networkAdapterId++,
                        Name = x.Name,
                        hasChildren = false
                    }).ToList();
            }
            else if (agentId != null)
            {
                // Falls back to the agent's latest scan when no scan id is given.
                var networkadapters = mapper.Map<List<ScanWindowsNetworkAdapterVM>>(await apiContext.ScanWindowsNetworkAdapter.GetLastOfAgentAsync(agentId.Value));
                networkadapterTree = networkadapters
                    .Select(x => new AgentHardwareTreeViewNodeVM
                    {
                        id = networkAdapterId++,
                        Name = x.Name,
                        hasChildren = false
                    }).ToList();
            }

        return networkadapterTree;
    }

    /// <summary>
    /// Builds video-controller leaves labelled only with the controller name; this is the "Video
    /// controllers" category, id 8.
    /// </summary>
    private async Task<List<AgentHardwareTreeViewNodeVM>> CreateGraphicCardsBranch(ApiContext apiContext, Guid? scanId, Guid? agentId)
    {
            // Video-controller leaves are numbered upward from 800.
            var videoControllerId = 800;
            var videoControllerTree = Enumerable.Empty<ScanWindowsVideoControllerVM>()
                .Select(x => new AgentHardwareTreeViewNodeVM
                {
                    id = videoControllerId++,
                    Name = x.Name,
                    hasChildren = false
                }).ToList();

        if (scanId != null)
            {
                // Fetches the video controllers of the given scan and maps them to view models.
                var videoControllers = mapper.Map<List<ScanWindowsVideoControllerVM>>(await apiContext.ScanWindowsVideoController.GetByScanId(scanId.Value));
                videoControllerTree = videoControllers
                    .Select(x => new AgentHardwareTreeViewNodeVM
                    {
                        id = videoControllerId++,
                        Name = x.Name,
                        hasChildren = false
                    }).ToList();
            }
            else if (agentId != null)
            {
                // Falls back to the agent's latest scan when no scan id is given.
                var videoControllers = mapper.Map<List<ScanWindowsVideoControllerVM>>(await apiContext.ScanWindowsVideoController.GetLastOfAgentAsync(agentId.Value));
                videoControllerTree = videoControllers
                    .Select(x => new AgentHardwareTreeViewNodeVM
                    {
                        id = videoControllerId++,
                        Name = x.Name,
                        hasChildren = false
                    }).ToList();
            }
        return videoControllerTree;
    }

    /// <summary>
    /// Builds monitor leaves labelled only with the monitor name; this is category id 9, the last
    /// one dispatched by CreateBranch.
    /// </summary>
    private async Task<List<AgentHardwareTreeViewNodeVM>> CreateMonitorBranch(ApiContext apiContext, Guid? scanId, Guid? agentId)
    {
        // Monitor leaves are numbered upward from 900, the highest base, so their ids have no
        // following range to run into.
        var monitorId = 900;
        var monitorTree = Enumerable.Empty<ScanWindowsMonitorVM>()
            .Select(x => new AgentHardwareTreeViewNodeVM
            {
                id = monitorId++,
                Name = x.Name,
                hasChildren = false
            }).ToList();

        if (scanId != null)
        {
            // Fetches the monitors of the given scan and maps them to view models.
            var monitors = mapper.Map<List<ScanWindowsMonitorVM>>(await apiContext.ScanWindowsMonitor.GetByScanId(scanId.Value));
            monitorTree = monitors
                .Select(x => new AgentHardwareTreeViewNodeVM
                {
                    id = monitorId++,
                    Name = x.Name,
                    hasChildren = false
                }).ToList();
        }
        else if (agentId != null)
        {
            // Falls back to the agent's latest scan when no scan id is given.
            var monitors = mapper.Map<List<ScanWindowsMonitorVM>>(await apiContext.ScanWindowsMonitor.GetLastOfAgentAsync(agentId.Value));
            monitorTree = monitors
                .Select(x => new AgentHardwareTreeViewNodeVM
                {
                    id = monitorId++,
                    Name = x.Name,
                    hasChildren = false
                }).ToList();
        }

        // Returns the empty list when neither id was supplied, otherwise one leaf per monitor in
        // the order the API returned them.
        return monitorTree;
    }
}
