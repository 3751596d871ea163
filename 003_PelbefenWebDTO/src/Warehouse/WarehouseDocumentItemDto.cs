/*
 * One line of a warehouse document. It holds a position number, product ids and names, quantity
 * and unit, unit and line prices both net and gross, a VAT rate, the serial-number requirement and
 * values, source and target locations, and audit fields.
 */
using Pelbefen.Shared;
using System;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Warehouse
{
    public class WarehouseDocumentItemDto : BaseDto
    {

        public Guid Id { get; set; }
        public Guid WarehouseDocumentId { get; set; }
        public int DocumentPositionNumber { get; set; }
        public Guid ProductId { get; set; }
        public string ProductIdentifier { get; set; }
        public string ProductName { get; set; }
        public Guid ProductTypeId { get; set; }
        public Guid? AssetTypeId { get; set; }
        public decimal Quantity { get; set; }
        public WarehouseProductUnit Unit { get; set; }
        /// <summary>
        /// Prices are per unit and values are per line, as the protocol example shows: 3 × 6000.00
        /// = 18000.00. Nothing in this type recomputes one from the other.
        /// </summary>
        public decimal NetPrice { get; set; }
        public decimal GrossPrice { get; set; }
        public decimal NetValue { get; set; }
        public decimal GrossValue { get; set; }
        /// <summary>
        /// Defaults to VATPL23 when a payload leaves it out.
        /// </summary>
        public VATRate VATRate { get; set; } = VATRate.VATPL23;
        public bool RequireSerialNo { get; set; }
        /// <summary>
        /// This is a plain string, and the protocol example separates its serial numbers with
        /// semicolons.
        /// </summary>
        public string SerialNumbers { get; set; }
        public Guid? WarehouseInventoryLocationId { get; set; }
        public string WarehouseInventoryLocationName { get; set; }
        /// <summary>
        /// The target location is nullable and sits beside the source location, so a line can name
        /// both ends of a move.
        /// </summary>
        public Guid? TargetWarehouseInventoryLocationId { get; set; }
        public string TargetWarehouseInventoryLocationName { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedDate { get; set; }
        public string RemovedBy { get; set; }
        public DateTime? RemovedDate { get; set; }

    }
}
