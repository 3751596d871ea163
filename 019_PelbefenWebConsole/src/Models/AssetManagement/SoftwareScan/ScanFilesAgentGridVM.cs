/*
 * Defines a read-only grid of the files found by one agent's file scan. It is built on ScanFileVM
 * rows that an AJAX source fetches from the Agents controller's ScanFiles action.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.AssetManagement.SoftwareScan;

/// <summary>
/// Read-only grid of the files found by one agent's file scan (Agents/ScanFiles, paged by the API).
/// </summary>
public class ScanFilesAgentGridVM : GridReportVM<ScanFileVM>
{
    public ScanFilesAgentGridVM() : base("ScanFilesAgentGrid") { }

    public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource("ScanFiles", "Agents", null, "getHardwareScanDataParameters");

    public override bool Checkboxes => false;

    public override IEnumerable<GridColumn> GetColumns()
    {
        // All four columns use dotted string paths into the nested UniqueFile and UniquePath
        // objects, which nameof cannot express. Renaming those properties is therefore not caught
        // at compile time, and each column needs an explicit title.
        yield return new GridDataColumn("UniqueFile.FileName").Titled("File name");
        yield return new GridDataColumn("UniqueFile.FileExtension").Titled("Extension");
        yield return new GridDataColumn("UniqueFile.Size").Titled("Size");
        yield return new GridDataColumn("UniquePath.Path").Titled("Path");
    }
}
