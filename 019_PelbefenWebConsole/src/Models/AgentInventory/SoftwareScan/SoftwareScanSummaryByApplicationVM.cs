/*
 * Pairs an application name with its optional version count grid.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.AgentInventory.SoftwareScan;

public class SoftwareScanSummaryByApplicationVM
{
    public string? ApplicationName { get; set; }
    public IGridReport? GridARPApplicationWithVersionCount { get; set; }
}
