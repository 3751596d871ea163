/*
 * Defines a read-only grid of one agent's installed applications. Its rows are ScanArpVM items
 * that an AJAX data source fetches from the Agents controller's ScanARP action, and they are shown
 * as five columns.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.AssetManagement.SoftwareScan;

/// <summary>
/// Read-only grid of the installed applications of one agent's software scan (Agents/ScanARP,
/// paged by the API).
/// </summary>
public class ScanArpAgentGridVM : GridReportVM<ScanArpVM>
{
    public ScanArpAgentGridVM() : base("ScanArpAgentGrid") { }

    /// <summary>
    /// The fourth argument names a client-side parameter function that the files grid also uses.
    /// The third argument is left null.
    /// </summary>
    public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource("ScanARP", "Agents", null, "getHardwareScanDataParameters");

    public override bool Checkboxes => false;

    public override IEnumerable<GridColumn> GetColumns()
    {
        // The name is read through the nested UniqueARP object rather than the row's
        // ApplicationName, so the column gets an explicit title.
        yield return new GridDataColumn("UniqueARP.ARPName").Titled("Name");
        yield return new GridDataColumn(nameof(ScanArpVM.Version));
        yield return new GridDataColumn(nameof(ScanArpVM.InstallationDate)).Format(GridDataColumnFormat.ShortDateTime);
        yield return new GridDataColumn(nameof(ScanArpVM.UserProfile));
        yield return new GridDataColumn(nameof(ScanArpVM.CVSSScore));
    }
}
