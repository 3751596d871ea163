/*
 * Describes the issue approvals grid: where its rows are fetched and which columns it shows, in
 * order. Rows are IssueApprovalGridInlineVM instances loaded over Ajax from the All action of
 * IssueApprovalsController. Column names come from nameof, so the compiler flags a renamed row
 * property. The localizer given to the constructor is only passed on to the result column.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Controllers;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueApproval;

public class IssueApprovalGridVM : GridReportVM<IssueApprovalGridInlineVM>
{
    private readonly IStringLocalizer localizer;

    /// <summary>
    /// The property initializer assigns this once, before the constructor body runs. The controller
    /// and action names are taken from the controller type, so they follow renames.
    /// </summary>
    public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource(
                readAction: nameof(IssueApprovalsController.All),
                readController: ControllerTraits<IssueApprovalsController>.ControllerName,
                routeData: null,
                readData: "");

    public IssueApprovalGridVM(IStringLocalizer localizer)
        : base("GridIssueApprovals")
    {
        this.localizer = localizer;
    }

    public override IEnumerable<GridColumn> GetColumns()
    {
        // This column binds to the integer code rather than the nullable bool, so null, false and
        // true reach approvalResultTemplate as -1, 0 and 1.
        yield return new GridNullableBoolColumn(nameof(IssueApprovalGridInlineVM.ApprovalResultFormatted), localizer)
            .Template("approvalResultTemplate");
        yield return new GridDataColumn(nameof(IssueApprovalGridInlineVM.ApprovedOrRejectedDate))
            .Template("DateTimeTemplate");
        yield return new GridDataColumn(nameof(IssueApprovalGridInlineVM.CreatedDate))
            .Template("DateTimeTemplate");
        yield return new GridDataColumn(nameof(IssueApprovalGridInlineVM.ApprovalByFullName))
            .Template("approvalByTemplate");
        yield return new GridDataColumn(nameof(IssueApprovalGridInlineVM.IssueNumber))
            .Template("issueNumberApprovalTemplate");
        yield return new GridDataColumn(nameof(IssueApprovalGridInlineVM.IssueSubject));
        yield return new GridDataColumn(nameof(IssueApprovalGridInlineVM.IssueCreatedDate))
            .Template("DateTimeTemplate");
        yield return new GridDataColumn(nameof(IssueApprovalGridInlineVM.IssueClosedDate))
            .Template("DateTimeTemplate");
        yield return new GridDataColumn(nameof(IssueApprovalGridInlineVM.IssueReporterFullName))
            .Template("issueReporterApprovalTemplate");
        yield return new GridDataColumn(nameof(IssueApprovalGridInlineVM.IssueAuthorFullName))
            .Template("issueAuthorApprovalTemplate");
        // The two comma-joined list columns are hidden but remain part of the column set.
        yield return new GridDataColumn(nameof(IssueApprovalGridInlineVM.ApprovalAssetsFormatted)).Hide();
        yield return new GridDataColumn(nameof(IssueApprovalGridInlineVM.ApprovalConfigurationItemsFormatted)).Hide();
    }
}
