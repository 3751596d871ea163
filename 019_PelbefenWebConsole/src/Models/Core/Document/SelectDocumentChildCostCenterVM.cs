/*
 * Modal model for picking cost centers to link to the document in ParentDocumentId, using the cost
 * center selection with a document-specific view.
 */
using Pelbefen.Web.Console.Models.Core.CostCenter;

namespace Pelbefen.Web.Console.Models.Core.Document;

public class SelectDocumentChildCostCenterVM : SelectCostCenterVM
{
    public Guid ParentDocumentId { get; set; }

    public SelectDocumentChildCostCenterVM() : base("Documents/SelectDocumentChildCostCenterView")
    {
    }
}
