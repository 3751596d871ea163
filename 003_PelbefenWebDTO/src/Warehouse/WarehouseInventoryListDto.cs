/*
 * List row for one product's stock in one warehouse, carrying flat warehouse and product names,
 * quantities, unit, prices, VAT rate and stock values as decimals.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Warehouse;

/// <summary>
/// Stock of one product in one warehouse.
/// </summary>
public class WarehouseInventoryListDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid WarehouseId { get; set; }
    public string WarehouseName { get; set; }
    public Guid ProductId { get; set; }
    public string ProductName { get; set; }
    public string ProductIdentifier { get; set; }
    public Guid? ProductTypeId { get; set; }
    public Guid? AssetTypeId { get; set; }
    /// <summary>
    /// The three quantities travel side by side; this type does not compute QuantityAvailable from
    /// the on-hand and reserved amounts and only carries the values it is given.
    /// </summary>
    public decimal QuantityOnHand { get; set; }
    public decimal QuantityReserved { get; set; }
    public decimal QuantityAvailable { get; set; }
    public WarehouseProductUnit Unit { get; set; }
    public decimal NetPrice { get; set; }
    public decimal GrossPrice { get; set; }
    public VATRate VATRate { get; set; }
    public decimal NetValue { get; set; }
    public decimal GrossValue { get; set; }
    public DateTime CreatedDate { get; set; }
    public DateTime UpdatedDate { get; set; }
    public DateTime? RemovedDate { get; set; }
}
