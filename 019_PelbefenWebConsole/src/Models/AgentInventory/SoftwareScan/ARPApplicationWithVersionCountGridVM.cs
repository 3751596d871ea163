/*
 * Grid of application name, version and count rows held in memory, without row checkboxes. The
 * rows come from the list given to the constructor, wrapped in a local data source, so no server
 * request fills the grid. Each row gets a "goToAssets" action whose label is read from the shared
 * localizer under the key "Assets".
 */
using Microsoft.AspNetCore.Mvc.Localization;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.Console.Models.AgentInventory.SoftwareScan;

public class ARPApplicationWithVersionCountGridVM : GridReportVM<ARPApplicationWithVersionCountVM>
{
    private readonly IHtmlLocalizer<SharedResource> sharedLocalizer;

    public ARPApplicationWithVersionCountGridVM(List<ARPApplicationWithVersionCountVM> data, IHtmlLocalizer<SharedResource> sharedLocalizer) : base("GridARPApplicationWithVersionCount")
    {
        DataSource = new LocalGridDataSource(data);
        this.sharedLocalizer = sharedLocalizer;
    }

    public override bool Checkboxes => false;

    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn(nameof(ARPApplicationWithVersionCountVM.ApplicationName))
           .Titled("Software name")
           .Template("ScanSoftwareDetailsApplicationName");

        yield return new GridDataColumn(nameof(ARPApplicationWithVersionCountVM.ApplicationVersion))
            .Titled("Version");

        yield return new GridDataColumn(nameof(ARPApplicationWithVersionCountVM.Count));

        // The localizer is read only when columns are enumerated, after the constructor has stored
        // it.
        yield return new GridActionColumn().AddAction(
            new GridAction(sharedLocalizer["Assets"].Value, "goToAssets", "far fa-list"));
    }
}
