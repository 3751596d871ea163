/*
 * Grid model for SLA contract documents, optionally limited to one document type. Rows come by
 * AJAX from the Documents All action, with file attachments and child documents requested.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Core.Document;

public class SLAContractGirdVM : DocumentsGridVM
{
    private string[] hiddenColumns;

    public SLAContractGirdVM(Guid? documentTypeId) : base("GridSLAContract")
    {
        DocumentTypeId = documentTypeId;
        this.hiddenColumns = ["Description", "SenderName", "RecipientName", "SenderOrganizationName", "RecipientOrganizationName", "PostedDate", "DateOfWriting", "ReceivedDate", "IssuesNumbersFormatted", "CostCentersFormatted", "AssetsFormatted", "FileAttachments", "Number"];
    }

    public override GridDataSource DataSource => new AjaxGridDataSource("All", "Documents", new { withFileAttachments = true, withChildDocuments = true, documentTypeId = DocumentTypeId });

    /// <summary>
    /// Keeps only the base Name column, rebuilt with a 500 minimum width and its original title,
    /// then adds the unsortable SLA names column and the update/delete column. If the base has no
    /// Name column, only those two columns appear.
    /// </summary>
    public override IEnumerable<GridColumn> GetColumns()
    {
        foreach (GridColumn column in base.GetColumns())
        {
            if ("Name".Equals(column.Name))
            {
                if (column is GridDataColumn dataColumn) { yield return new GridDataColumn("Name").MinWidth(500).Titled(dataColumn.Title); }
            }
        }
        yield return new GridDataColumn("SLADefinitionName").MinWidth(500).Sortable(false);
        yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
    }
}
