/*
 * Ties a WarehouseInventory row to an optional location. It holds the quantities, VAT rate, prices
 * and serial numbers for that pairing, with audit fields that include removal.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.Warehouses;

public class WarehouseInventoryRelation : BaseModel
{
  public Guid WarehouseInventoryId { get; set; }
  public WarehouseInventory? WarehouseInventory { get; set; }

  /// <summary>
  /// The location is optional, so a row can carry quantities for an inventory with no location set.
  /// </summary>
  public Guid? WarehouseInventoryLocationId { get; set; }
  public WarehouseInventoryLocation? WarehouseInventoryLocation { get; set; }

  public decimal QuantityOnHand { get; set; }
  public decimal QuantityReserved { get; set; }
  /// <summary>
  /// The three quantities are independent stored values; none is computed from the others.
  /// </summary>
  public decimal QuantityAvailable { get; set; }

  public WarehouseProductUnit Unit { get; set; }
  public VATRate VATRate { get; set; } = VATRate.Rate23;

  public decimal NetPrice { get; set; }
  public decimal GrossPrice { get; set; }
  public decimal NetValue { get; set; }
  public decimal GrossValue { get; set; }

  public string? SerialNumbers { get; set; }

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
