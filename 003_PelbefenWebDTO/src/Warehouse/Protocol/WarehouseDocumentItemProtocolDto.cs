/*
 * One printable line of a warehouse document protocol. It holds the product, quantity, unit, unit
 * prices, line values and VAT rate, and derives a percent label and tax amounts by subtraction. It
 * also holds serial numbers and the source and target locations.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.Protocol;
using System;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Warehouse.Protocol
{
    public class WarehouseDocumentItemProtocolDto : BaseDto
    {

        public Guid Id { get; set; }
        public Guid WarehouseDocumentId { get; set; } 
        public ProductProtocolDto Product { get; set; }
        public decimal Quantity { get; set; }
        public WarehouseProductUnit Unit { get; set; }
        public decimal NetPrice { get; set; }
        public decimal GrossPrice { get; set; }
        public decimal NetValue { get; set; }
        public decimal GrossValue { get; set; }
        public VATRate VATRate { get; set; } = VATRate.VATPL23;
        /// <summary>
        /// Maps the three listed rates to percent text, and any other VATRate value gives an empty
        /// string. VATRate defaults to VATPL23, so a freshly built item shows 23%.
        /// </summary>
        public string VATRateDisplay {
            get
            {
                switch (VATRate)
                {
                    case VATRate.VATPL5:
                        return "5%";
                    case VATRate.VATPL8:
                        return "8%";
                    case VATRate.VATPL23:
                        return "23%";
                    default:
                        return "";
                }
            }
        }
        /// <summary>
        /// Tax per unit is gross price minus net price, for example 7380.00 − 6000.00 = 1380.00.
        /// </summary>
        public decimal VatPrice { get {
                return GrossPrice - NetPrice;
            } }
        /// <summary>
        /// Tax for the whole line comes from the stored line values, for example 22140.00 −
        /// 18000.00 = 4140.00. Quantity plays no part in it.
        /// </summary>
        public decimal VatValue { get {

                return GrossValue - NetValue;
            } }
        public string SerialNumbers { get; set; }
        public WarehouseInventoryLocationDto WarehouseInventoryLocation { get; set; }
        public WarehouseInventoryLocationDto TargetWarehouseInventoryLocation { get; set; }
    }
}
