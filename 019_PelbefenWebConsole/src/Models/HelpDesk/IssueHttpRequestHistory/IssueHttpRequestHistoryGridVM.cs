/*
 * Configures the grid that lists an issue's HTTP request history, loading its rows by AJAX for the
 * given issue and defining the columns shown.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueHttpRequestHistory
{
    public class IssueHttpRequestHistoryGridVM : GridReportVM<IssueHttpRequestHistoryVM>
    {
        public IssueHttpRequestHistoryGridVM(Guid issueId, IStringLocalizer localizer)
            : base("IssueHttpRequestHistoryGrid")
        {
            AutoFill = true;
            Unlocked = true;
            // The data source names the "GetIssueHttpRequestHistoryForGrid" action and "Issues",
            // and sends issueId as an anonymous route-values object with every load.
            DataSource = new AjaxGridDataSource("GetIssueHttpRequestHistoryForGrid", "Issues", new { issueId });
        }

        /// <summary>
        /// Columns are yielded in display order, and each name must match a property of
        /// IssueHttpRequestHistoryVM.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Request");
            yield return new GridDataColumn("Response");
            yield return new GridDataColumn("ExecutedDate").Format(GridDataColumnFormat.ShortDateTime);
            // The rule definition column is rendered through a client-side template rather than as
            // plain text, with a minimum width of 20.
            yield return new GridDataColumn("RuleDefinitionName").MinWidth(20).Template("issueHistoryRuleDefinitionTemplate");
        }
    }
}
