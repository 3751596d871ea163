/*
 * Grid of one document's change history. Rows come over Ajax from the GetDocumentHistoryForGrid
 * action of the Documents controller, with documentId passed as route data. A localized select
 * list pairs the values 0, 1 and 2 with Create, Update and Delete texts. The grid hands this list
 * to a foreign column for Type. The columns then list title, subtitle, old and new text, date and
 * author, in that order.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.DocumentHistory;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueHistory
{
    public class DocumentHistoryGridVM : GridReportVM<DocumentHistoryVM>
    {
        public SelectList AvalaibleTypes { get; set; }

        public DocumentHistoryGridVM(Guid documentId, IStringLocalizer localizer) : base("GridDocumentHistory")
        {
            AutoFill = true;

            DataSource = new AjaxGridDataSource(
                readAction: "GetDocumentHistoryForGrid",
                readController: "Documents",
                routeData: new { documentId });

            // Values are strings here, while the column is bound to Type. The label shown for a
            // row depends on the row's Type matching "0", "1" or "2".
            AvalaibleTypes = new SelectList(new List<SelectListItem>
                {
                    new SelectListItem{ Text = localizer["Create"].Value, Value = "0"},
                    new SelectListItem{ Text = localizer["Update"].Value, Value = "1"},
                    new SelectListItem{ Text = localizer["Delete"].Value, Value = "2"},
                }, nameof(SelectListItem.Value), nameof(SelectListItem.Text));
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            // The Type column starts at 120 px wide with a floor of 80. The date column below is
            // fixed at a minimum of 130 so a full timestamp fits.
            yield return new GridForeignColumn(nameof(DocumentHistoryVM.Type), AvalaibleTypes).DefaultColumnWidth(120).MinWidth(80).Template("HistoryTypeTemplate");
            yield return new GridDataColumn(nameof(DocumentHistoryVM.Title)).MinWidth(20);
            yield return new GridDataColumn(nameof(DocumentHistoryVM.Subtitle)).MinWidth(20);
            yield return new GridDataColumn(nameof(DocumentHistoryVM.OldValueText)).Template("HistoryTextTemplate").MinWidth(20);
            yield return new GridDataColumn(nameof(DocumentHistoryVM.NewValueText)).Template("HistoryTextTemplate").MinWidth(20);
            yield return new GridDataColumn(nameof(DocumentHistoryVM.Date)).DefaultColumnWidth(130).MinWidth(130).Template("HistoryDateTimeTemplate");
            yield return new GridDataColumn(nameof(DocumentHistoryVM.Author)).MinWidth(20);
        }
    }
}
