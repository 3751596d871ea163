#nullable disable // bound from posted forms: only what says [Required] is required
using Pelbefen.Web.Console.Models.Core.CostCenter;

namespace Pelbefen.Web.Console.Models.Core.Document;

/// <summary>
/// Cost-centre picker whose selection is linked to ParentDocumentId.
/// </summary>
public class SelectDocumentChildCostCenterVM : SelectCostCenterVM
{
    public Guid ParentDocumentId { get; set; }

    public SelectDocumentChildCostCenterVM() : base("Documents/SelectDocumentChildCostCenterView")
    {
    }
}
