/*
 * Holds a scan date and two optional grids for one software scan view.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.AgentInventory.SoftwareScan;

public class ScanSoftwareGridsVM
{
    public DateTime? ScanDate { get; set; }
    public IGridReport? GridScanArpAgent { get; set; }
    public IGridReport? GridScanFilesAgent { get; set; }
}
