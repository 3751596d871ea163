/*
 * Holds one agent's most recent hardware scan for display: a nullable scan date and nine separate
 * grid reports, one for each component kind. Every grid is typed as IGridReport, so a view can
 * render each of them the same way.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.AssetManagement.HardwareScan;

/// <summary>
/// The hardware of one agent's last scan, one grid per component kind.
/// </summary>
public class ScanHardwareVM
{
    /// <summary>
    /// Like every grid property here, this stays null until a caller sets it, because nothing in
    /// this class fills any of them.
    /// </summary>
    public DateTime? ScanDate { get; set; }
    public IGridReport AgentScanWindowsProcessorGrid { get; set; }
    public IGridReport AgentScanWindowsMemoryGrid { get; set; }
    public IGridReport AgentScanWindowsOperatingSystemGrid { get; set; }
    public IGridReport AgentScanWindowsBiosGrid { get; set; }
    public IGridReport AgentScanWindowsDiskDriveGrid { get; set; }
    public IGridReport AgentScanWindowsMotherboardGrid { get; set; }
    public IGridReport AgentScanWindowsNetworkAdapterGrid { get; set; }
    public IGridReport AgentScanWindowsVideoControllerGrid { get; set; }
    public IGridReport AgentScanWindowsMonitorGrid { get; set; }
}
