/*
 * Describes the asset history grid: where its rows are loaded from and which columns it shows. The
 * constructor points the grid at the GetAssetHistoryForGrid action on the Assets controller,
 * passing the asset id as configurationItemId, and builds a localized lookup for the change type.
 * GetColumns then uses that lookup for the Type column.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.CMDB.AssetHistory;

public class AssetHistoryGridVM : GridReportVM<AssetHistoryVM>
{
    public SelectList AvalaibleTypes { get; set; }

    public AssetHistoryGridVM(Guid assetId, IStringLocalizer localizer)
        : base("GridAssetHistory")
    {
        this.DataSource = new AjaxGridDataSource("GetAssetHistoryForGrid", "Assets", new { configurationItemId = assetId }, "");
        // Each item pairs a localized label with the value string "0", "1" or "2"; the SelectList
        // takes those roles from the Value and Text properties.
        this.AvalaibleTypes = new SelectList(new List<SelectListItem>()
        {
            new SelectListItem() { Text = localizer["Create"].Value, Value = "0" },
            new SelectListItem() { Text = localizer["Update"].Value, Value = "1" },
            new SelectListItem() { Text = localizer["Delete"].Value, Value = "2" }
        }, "Value", "Text");
    }

    public override IEnumerable<GridColumn> GetColumns()
    {
        // Being an iterator, GetColumns builds new column objects on every enumeration, in this
        // order, and reads AvalaibleTypes, which the constructor has already filled.
        yield return new GridForeignColumn("Type", AvalaibleTypes).MinWidth(20).Template("HistoryTypeTemplate");
        yield return new GridDataColumn("Title");
        // Subtitle is defined as a column but hidden.
        yield return new GridDataColumn("Subtitle").Hide();
        yield return new GridDataColumn("OldValueText").Template("HistoryTextTemplate");
        yield return new GridDataColumn("NewValueText").Template("HistoryTextTemplate");
        yield return new GridDataColumn("Date").Template("HistoryDateTimeTemplate");
        yield return new GridDataColumn("Author");
    }
}
