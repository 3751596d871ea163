/*
 * Stores a snapshot of stock figures for one product in one warehouse. It has the same quantity,
 * price and serial-number fields as WarehouseInventory, but no removal fields.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Products;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.Warehouses;

public class WarehouseInventoryHistory : BaseModel
{
  public Guid WarehouseId { get; set; }
  public Warehouse? Warehouse { get; set; }

  public Guid ProductId { get; set; }
  public Product? Product { get; set; }

  /// <summary>
  /// The link back to the inventory row is nullable, so a history row can exist without one.
  /// </summary>
  public Guid? WarehouseInventoryId { get; set; }
  public WarehouseInventory? WarehouseInventory { get; set; }

  public decimal QuantityOnHand { get; set; }
  public decimal QuantityReserved { get; set; }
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
}
