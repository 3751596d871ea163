/*
 * Grid of one issue's change history. Rows are read from the GetIssueHistoryForGrid action of the
 * Issues controller, keyed by issueId. It may scroll inside a tab strip. Type is shown through a
 * foreign column whose localized select list maps "0", "1" and "2" to Create, Update and Delete.
 * Besides the columns shared with document history, it adds a rule definition column. It also
 * carries two translated-value columns that are present but hidden.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueHistory
{
    public class IssueHistoryGridVM : GridReportVM<IssueHistoryVM>
    {
        public SelectList AvalaibleTypes { get; set; }

        public IssueHistoryGridVM(Guid issueId, IStringLocalizer localizer)
        : base("GridIssueHistory")
        {
            AutoFill = true;
            EnableScrollInTabStrip = true;
            DataSource = new AjaxGridDataSource(readAction: "GetIssueHistoryForGrid", readController: "Issues", routeData: new { issueId });
            AvalaibleTypes = new SelectList(new List<SelectListItem>
            {
                new SelectListItem{ Text = localizer["Create"].Value, Value = "0"},
                new SelectListItem{ Text = localizer["Update"].Value, Value = "1"},
                new SelectListItem{ Text = localizer["Delete"].Value, Value = "2"},
            }, nameof(SelectListItem.Value), nameof(SelectListItem.Text));
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridForeignColumn(nameof(IssueHistoryVM.Type), AvalaibleTypes).DefaultColumnWidth(120).MinWidth(80).Template("HistoryTypeTemplate");
            yield return new GridDataColumn(nameof(IssueHistoryVM.Title)).MinWidth(20);
            yield return new GridDataColumn(nameof(IssueHistoryVM.Subtitle)).MinWidth(20);
            yield return new GridDataColumn(nameof(IssueHistoryVM.OldValueText)).Template("HistoryTextTemplate").MinWidth(20);
            yield return new GridDataColumn(nameof(IssueHistoryVM.NewValueText)).Template("HistoryTextTemplate").MinWidth(20);
            yield return new GridDataColumn(nameof(IssueHistoryVM.Date)).DefaultColumnWidth(130).MinWidth(130).Template("HistoryDateTimeTemplate");
            yield return new GridDataColumn(nameof(IssueHistoryVM.Author)).MinWidth(20);
            // The rule definition name gets its own template, separate from the plain text
            // columns.
            yield return new GridDataColumn(nameof(IssueHistoryVM.RuleDefinitionName)).MinWidth(20).Template("issueHistoryRuleDefinitionTemplate");
            // Hidden columns stay in the grid definition, so their data is loaded with each row
            // without being shown.
            yield return new GridDataColumn(nameof(IssueHistoryVM.OldValueTextTranslated)).Template("HistoryTextTemplate").MinWidth(20).Hide();
            yield return new GridDataColumn(nameof(IssueHistoryVM.NewValueTextTranslated)).Template("HistoryTextTemplate").MinWidth(20).Hide();
        }
    }
}
