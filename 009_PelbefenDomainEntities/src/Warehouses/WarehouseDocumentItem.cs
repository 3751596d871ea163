/*
 * Represents one line of a warehouse document: a product with its quantity, unit, VAT rate, prices
 * and values, optional serial numbers, and source and target inventory locations. The constructor
 * assigns a new Id, and VATRate starts as Rate23 unless set. Prices and values are separate stored
 * fields. Nothing here derives gross from net or value from quantity times price.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Products;
using Pelbefen.Shared;
using System;

namespace Pelbefen.Domain.Entities.Warehouses;

public class WarehouseDocumentItem : BaseModel
{
  public WarehouseDocumentItem()
  {
    this.Id = Guid.NewGuid();
  }

  public Guid WarehouseDocumentId { get; set; }
  public WarehouseDocument? WarehouseDocument { get; set; }

  /// <summary>
  /// This class does not check DocumentPositionNumber for uniqueness within its document.
  /// </summary>
  public int DocumentPositionNumber { get; set; }

  public Guid ProductId { get; set; }
  public Product? Product { get; set; }
  public string? ProductName { get; set; }
  public Guid ProductTypeId { get; set; }
  public Guid? AssetTypeId { get; set; }

  public decimal Quantity { get; set; }
  public WarehouseProductUnit Unit { get; set; }
  public VATRate VATRate { get; set; } = VATRate.Rate23;

  public decimal NetPrice { get; set; }
  public decimal GrossPrice { get; set; }
  public decimal NetValue { get; set; }
  public decimal GrossValue { get; set; }

  public string? SerialNumbers { get; set; }

  public Guid? WarehouseInventoryId { get; set; }

  public Guid? WarehouseInventoryLocationId { get; set; }
  public WarehouseInventoryLocation? WarehouseInventoryLocation { get; set; }

  public Guid? TargetWarehouseInventoryLocationId { get; set; }
  public WarehouseInventoryLocation? TargetWarehouseInventoryLocation { get; set; }

  /// <summary>
  /// Both null and Guid.Empty count as no target, so either one returns false.
  /// </summary>
  public bool HasTargetLocation()
  {
    return this.TargetWarehouseInventoryLocationId != null && this.TargetWarehouseInventoryLocationId != Guid.Empty;
  }

  public string? CreatedBy { get; set; }
  public Guid? CreatedByUserId { get; set; }
  public DateTime CreatedDate { get; set; }
  public string? UpdatedBy { get; set; }
  public Guid? UpdatedByUserId { get; set; }
  public DateTime UpdatedDate { get; set; }
  public string? RemovedBy { get; set; }
  public Guid? RemovedByUserId { get; set; }
  public DateTime? RemovedDate { get; set; }
}
