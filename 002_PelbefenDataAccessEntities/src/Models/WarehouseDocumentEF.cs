/*
 * Entity for a warehouse document of a given type and status. It holds a number, dates, invoice
 * data, an optional supplier, deliverer and recipient, and a linked issue. It belongs to one
 * required warehouse and may name a target warehouse. WarehouseDocumentItems holds its lines, with
 * ItemCount, NetValue and GrossValue stored on the document itself. The created, approved, updated
 * and removed fields each pair a name string, a user key and a UserIdentityEF navigation, and the
 * class implements IModificationInformation.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.Shared;


namespace Pelbefen.DataAccess.Entities.Models;

public class WarehouseDocumentEF : HorizonEntityBase, IModificationInformation
{
    #region HORIZON BACKEND PROPERTIES //dont reorder or change or remove if you want horizon backend to calculate

    /// <summary>
    /// WarehouseId is required, so every document belongs to one warehouse.
    /// </summary>
    public Guid WarehouseId { get; set; }
    public WarehouseEF Warehouse { get; set; }
    public WarehouseDocumentType Type { get; set; }
    public string Number { get; set; }
    public string? Description { get; set; }
    public WarehouseDocumentStatus Status { get; set; }
    public Guid? SupplierId { get; set; }
    public OrganizationEF? Supplier { get; set; }
    public Guid? DelivererId { get; set; }
    public PersonEF? Deliverer { get; set; }
    public Guid? RecipientId { get; set; }
    public PersonEF? Recipient { get; set; }
    public Guid? IssueId { get; set; }
    public IssueEF Issue { get; set; }
    public DateTime DocumentDate { get; set; }
    public DateTime? InvoiceDate { get; set; }
    public string? InvoiceNo { get; set; }

    #endregion

    #region SHARED BACKEND PROPERTIES //Must be Identical to ClientModel!

    public List<WarehouseDocumentItemEF> WarehouseDocumentItems { get; set; }
    #endregion

    #region HORIZON BACKEND PROPERTIES //dont reorder or change or remove if you want horizon backend to calculate

    public int ItemCount { get; set; }
    /// <summary>
    /// TargetWarehouseId is optional and kept separate from the required WarehouseId.
    /// </summary>
    public Guid? TargetWarehouseId { get; set; }
    public WarehouseEF? TargetWarehouse { get; set; }
    /// <summary>
    /// Values are decimal, so amounts keep exact base-10 precision, with no binary floating-point
    /// rounding.
    /// </summary>
    public decimal NetValue { get; set; }
    public decimal GrossValue { get; set; }
    public string? CreatedBy { get; set; }
    public Guid? CreatedByUserId { get; set; }
    public UserIdentityEF? CreatedByUser { get; set; }
    public DateTime CreatedDate { get; set; }
    public string? ApprovedBy { get; set; }
    public Guid? ApprovedByUserId { get; set; }
    public UserIdentityEF? ApprovedByUser { get; set; }
    /// <summary>
    /// ApprovedDate and UpdatedDate are non-nullable, unlike RemovedDate. On a new instance they
    /// start at DateTime.MinValue until they are set.
    /// </summary>
    public DateTime ApprovedDate { get; set; }
    public string? UpdatedBy { get; set; }
    public Guid? UpdatedByUserId { get; set; }
    public UserIdentityEF? UpdatedByUser { get; set; }
    public DateTime UpdatedDate { get; set; }
    public string? RemovedBy { get; set; }
    public Guid? RemovedByUserId { get; set; }
    public UserIdentityEF? RemovedByUser { get; set; }
    /// <summary>
    /// RemovedDate is nullable, so a document with no removal data keeps it null.
    /// </summary>
    public DateTime? RemovedDate { get; set; }

    #endregion

    #region HORIZON BACKEND NAVIGATORS //dont reorder or change or remove if you want horizon backend to calculate


    /// <summary>
    /// IssueRelation links the document to issues alongside the single optional IssueId.
    /// </summary>
    public ICollection<IssueRelationEF> IssueRelation { get; set; }

    #endregion
}
