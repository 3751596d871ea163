/*
 * Represents a warehouse document header: its type, status, counterparties stored both by id and
 * by name, dates, totals and line items, and an optional target warehouse. The constructor gives
 * each instance its own Id. isEditable and isRemovable are computed from Status, and isRemoved
 * from RemovedDate. Their private setters discard any value, so assigning them changes nothing.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Pelbefen.Domain.Entities.Warehouses;

public class WarehouseDocument : BaseModel
{
  public WarehouseDocument()
  {
    this.Id = Guid.NewGuid();
  }

  public Guid WarehouseId { get; set; }
  public Warehouse? Warehouse { get; set; }

  public WarehouseDocumentType Type { get; set; }
  public string? Number { get; set; }
  public string? Description { get; set; }
  public WarehouseDocumentStatus Status { get; set; }

  public Guid? SupplierId { get; set; } = null;
  public string? SupplierName { get; set; }
  public Guid? DelivererId { get; set; } = null;
  public string? DelivererName { get; set; }
  public Guid? RecipientId { get; set; } = null;
  public string? RecipientName { get; set; }
  public Guid? IssueId { get; set; } = null;
  public string? IssueNumber { get; set; }
  public DateTime DocumentDate { get; set; }
  public DateTime? InvoiceDate { get; set; }
  public string? InvoiceNo { get; set; }

  public List<WarehouseDocumentItem>? WarehouseDocumentItems { get; set; }
  /// <summary>
  /// ItemCount is stored on its own and nothing here keeps it equal to the item count. The
  /// WarehouseDocumentItems list is nullable and has no initializer.
  /// </summary>
  public int ItemCount { get; set; } = 0;

  public Guid? TargetWarehouseId { get; set; }
  public Warehouse? TargetWarehouse { get; set; }

  public decimal NetValue { get; set; }
  public decimal GrossValue { get; set; }

  // Actions
  public bool isEditable
  {
    // Any status other than Submitted allows editing; a Submitted document reports false.
    get { return this.Status != WarehouseDocumentStatus.Submitted; }
    private set { }
  }
  public bool isRemovable
  {
    // Removability follows the same rule as editability: only Submitted blocks it.
    get { return this.Status != WarehouseDocumentStatus.Submitted; }
    private set { }
  }
  public bool isRemoved
  {
    // A document counts as removed once RemovedDate has any value, whatever its Status.
    get { return this.RemovedDate.HasValue; }
    private set { }
  }
  public string? CreatedBy { get; set; }
  public Guid? CreatedByUserId { get; set; }
  public UserIdentity? CreatedByUser { get; set; }
  public DateTime CreatedDate { get; set; }
  public string? ApprovedBy { get; set; }
  public Guid? ApprovedByUserId { get; set; }
  public UserIdentity? ApprovedByUser { get; set; }
  /// <summary>
  /// ApprovedDate is non-nullable, so a document with no approval still holds DateTime's default
  /// value.
  /// </summary>
  public DateTime ApprovedDate { get; set; }
  public string? UpdatedBy { get; set; }
  public Guid? UpdatedByUserId { get; set; }
  public UserIdentity? UpdatedByUser { get; set; }
  public DateTime UpdatedDate { get; set; }
  public string? RemovedBy { get; set; }
  public Guid? RemovedByUserId { get; set; }
  public UserIdentity? RemovedByUser { get; set; }
  public DateTime? RemovedDate { get; set; }
}
