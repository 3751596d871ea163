/*
 * Records one stock movement of a product in a warehouse. It holds incoming and outgoing
 * quantities with an available quantity, prices and values, and separate incoming and outgoing
 * serial numbers. Type starts as Manual and VATRate as Rate23 unless set.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Products;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.Warehouses;

public class WarehouseInventoryMovement : BaseModel
{
  public Guid WarehouseId { get; set; }
  public Warehouse? Warehouse { get; set; }

  public Guid ProductId { get; set; }
  public Product? Product { get; set; }

  public Guid? WarehouseDocumentItemId { get; set; } // if movement is document related
  /// <summary>
  /// The navigation is declared non-nullable even though its id above can be null.
  /// </summary>
  public WarehouseDocumentItem WarehouseDocumentItem { get; set; }

  public decimal QuantityIncoming { get; set; }
  public decimal QuantityOutgoing { get; set; }
  /// <summary>
  /// QuantityAvailable is stored with the movement and is not derived here from the incoming and
  /// outgoing quantities.
  /// </summary>
  public decimal QuantityAvailable { get; set; }

  public WarehouseProductUnit Unit { get; set; }
  public WarehouseInventoryMovementType Type { get; set; } = WarehouseInventoryMovementType.Manual;
  public VATRate VATRate { get; set; } = VATRate.Rate23;

  public decimal NetPrice { get; set; }
  public decimal GrossPrice { get; set; }
  public decimal NetValue { get; set; }
  public decimal GrossValue { get; set; }

  public string? SerialNumbersIncoming { get; set; }
  public string? SerialNumbersOutgoing { get; set; }

  public string? CreatedBy { get; set; }
  public Guid? CreatedByUserId { get; set; }
  public DateTime CreatedDate { get; set; }
  public string? UpdatedBy { get; set; }
  public Guid? UpdatedByUserId { get; set; }
  public DateTime UpdatedDate { get; set; }
}
