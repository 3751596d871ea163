/*
 * Carries nine separate grid reports for one summary page, one per hardware component kind. All
 * are settable and stay null until assigned.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.AssetManagement.HardwareScan;

/// <summary>
/// The hardware summary page: the latest scans of every component kind across agents.
/// </summary>
public class ScanHardwareSummaryVM
{
    public IGridReport GridScanProcessorsSummary { get; set; }
    public IGridReport GridScanPhysicalMemoriesSummary { get; set; }
    public IGridReport GridScanOperatingSystemsSummary { get; set; }
    public IGridReport GridScanBiosSummary { get; set; }
    public IGridReport GridScanDiskDrivesSummary { get; set; }
    public IGridReport GridScanMotherboardsSummary { get; set; }
    public IGridReport GridScanNetworkAdaptersSummary { get; set; }
    public IGridReport GridScanVideoControllersSummary { get; set; }
    public IGridReport GridScanMonitorsSummary { get; set; }
}
