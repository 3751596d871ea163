/*
 * Holds the stock record of one product in one warehouse. It carries on-hand, reserved and
 * available quantities, the unit, VAT rate, prices and values, serial numbers and audit fields.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Products;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.Warehouses;

public class WarehouseInventory : BaseModel
{
  public Guid WarehouseId { get; set; }
  public Warehouse? Warehouse { get; set; }

  public Guid ProductId { get; set; }
  public Product? Product { get; set; }

  public decimal QuantityOnHand { get; set; }
  public decimal QuantityReserved { get; set; }
  /// <summary>
  /// QuantityAvailable is stored, not computed from on-hand minus reserved, so it keeps whatever
  /// value a caller last set.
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
