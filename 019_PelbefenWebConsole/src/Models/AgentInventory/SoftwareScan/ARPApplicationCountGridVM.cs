/*
 * Shows per-application counts in a grid with row checkboxes, built from a list the caller hands
 * in rather than from a query. The constructor wraps that list in a local data source and keeps
 * the shared localizer, which GetColumns uses to label the row action. The row type below supplies
 * each column's values.
 */
using Pelbefen.Shared;
using Microsoft.AspNetCore.Mvc.Localization;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
namespace Pelbefen.Web.Console.Models.AgentInventory.SoftwareScan;

public class ARPApplicationCountGridVM : GridReportVM<ARPApplicationCountVM>, IPelbefenSendToAction
{

    private readonly IHtmlLocalizer<SharedResource> sharedLocalizer;

    /// <summary>
    /// The string passed to the base names this grid. The localizer has to be non-null, because
    /// GetColumns reads a label from it.
    /// </summary>
    public ARPApplicationCountGridVM(List<ARPApplicationCountVM> data, IHtmlLocalizer<SharedResource> sharedLocalizer) : base("GridARPApplicationCount")
    {
        DataSource = new LocalGridDataSource(data);
        this.sharedLocalizer = sharedLocalizer;
    }

    public override bool Checkboxes => true;

    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn("ApplicationName").Titled("Software name").Template("ScanSoftwareApplicationName");
        yield return new GridDataColumn("Count");
        // The max score uses its own template, is hidden by default and is left out of filtering.
        yield return new GridDataColumn("VulnerabilitiesMaxScore").Template("ApplicationVulnerabilitiesTemplate").Filterable(false).Hide();

        // Adds a single per-row action whose label is the localized "Assets" text and whose action
        // name is goToAssets.
        yield return new GridActionColumn()
               .AddAction(
                   new GridAction(sharedLocalizer["Assets"].Value, "goToAssets", "far fa-list"))
                   ;
    }

    /// <summary>
    /// Implemented explicitly, so these settings are reachable only through an
    /// IPelbefenSendToAction reference.
    /// </summary>
    string IPelbefenSendToAction.SendToActionLocalizerKey { get; set; }
    string IPelbefenSendToAction.SendToActionButtonIcon { get; set; }
    string IPelbefenSendToAction.ActionUrl { get; set; }
    string IPelbefenSendToAction.ActionQueryParameterName { get; set; }
}

public class ARPApplicationCountVM
{
    public Guid Id { get; set; }

    [Display(Name = "Application name")]
    public string ApplicationName { get; set; }

    [Display(Name = "Count")]
    public int Count { get; set; }

    [Display(Name = "Vulnerabilities max score")]
    public double VulnerabilitiesMaxScore { get; set; }

    [Display(Name = "Vulnerabilities сount")]
    public int VulnerabilitiesCount { get; set; }

    public Guid? ScanARPId { get; set; }
}
