/*
 * Defines a read-only grid of CVE rows, each a ScanArpVulnerabilityVM. The rows are loaded by an
 * AJAX source from the Assets controller's ArpVulnerabilities action and shown as five columns.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.AssetManagement.SoftwareScan;

/// <summary>
/// Read-only grid of the CVEs of an installed application or agent (Assets/ArpVulnerabilities).
/// </summary>
public class ScanArpVulnerabilitiesGridVM : GridReportVM<ScanArpVulnerabilityVM>
{
    public ScanArpVulnerabilitiesGridVM() : base("ScanArpVulnerabilitiesGrid") { }

    /// <summary>
    /// Unlike the agent scan grids, this source names no client-side parameter function.
    /// </summary>
    public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource("ArpVulnerabilities", "Assets");

    public override bool Checkboxes => false;

    public override IEnumerable<GridColumn> GetColumns()
    {
        // The columns bind through nameof, so renaming a ScanArpVulnerabilityVM property updates
        // the bound field instead of leaving a stale string behind.
        yield return new GridDataColumn(nameof(ScanArpVulnerabilityVM.ARPName));
        yield return new GridDataColumn(nameof(ScanArpVulnerabilityVM.CveId));
        yield return new GridDataColumn(nameof(ScanArpVulnerabilityVM.Published)).Format(GridDataColumnFormat.ShortDateTime);
        yield return new GridDataColumn(nameof(ScanArpVulnerabilityVM.VulnerabilitiesMaxScore));
        yield return new GridDataColumn(nameof(ScanArpVulnerabilityVM.Description));
    }
}
