/*
 * Describes a location inside a warehouse that can nest under a parent location. It has a code, a
 * name, a stored child count and audit fields.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Warehouses;

public class WarehouseInventoryLocation : BaseModel
{
  public Guid WarehouseId { get; set; }
  public Warehouse? Warehouse { get; set; }

  /// <summary>
  /// ParentId and Parent are fields rather than properties. A null ParentId marks a location with
  /// no parent.
  /// </summary>
  public Guid? ParentId;
  public WarehouseInventoryLocation? Parent;

  public string Code { get; set; } //row, aisle, bin
  public string Name { get; set; } //row, aisle, bin
  /// <summary>
  /// ChildCount is stored, not counted from child rows, so it changes only when assigned.
  /// </summary>
  public int ChildCount { get; set; }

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
