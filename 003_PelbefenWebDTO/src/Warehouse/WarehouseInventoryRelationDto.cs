/*
 * Row for one stock entry's share at a location, repeating quantities, prices and values at that
 * level, with optional serial numbers.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Warehouse;

/// <summary>
/// The part of a stock entry held at one location of the warehouse.
/// </summary>
public class WarehouseInventoryRelationDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid WarehouseInventoryId { get; set; }
    /// <summary>
    /// The location id is nullable, so a share can exist without a location assigned.
    /// </summary>
    public Guid? WarehouseInventoryLocationId { get; set; }
    public string WarehouseInventoryLocationName { get; set; }
    public string ProductName { get; set; }
    public decimal QuantityOnHand { get; set; }
    public decimal QuantityReserved { get; set; }
    public decimal QuantityAvailable { get; set; }
    public WarehouseProductUnit Unit { get; set; }
    public decimal NetPrice { get; set; }
    public decimal GrossPrice { get; set; }
    public VATRate VATRate { get; set; }
    public decimal NetValue { get; set; }
    public decimal GrossValue { get; set; }
    /// <summary>
    /// Serial numbers come as one nullable string, not as a list.
    /// </summary>
    public string? SerialNumbers { get; set; }
    public DateTime CreatedDate { get; set; }
    public DateTime UpdatedDate { get; set; }
    public DateTime? RemovedDate { get; set; }
}
