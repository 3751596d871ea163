/*
 * Defines the row model for the warehouse inventory grid, copying every field of a
 * WarehouseInventoryListDto: product and warehouse identity, quantities, unit, prices, VAT rate,
 * values and creation date. Nothing is computed here, so net, gross and value figures arrive
 * exactly as the DTO supplies them.
 */
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;
using widtoVM = Pelbefen.Web.DTO.Warehouse;

namespace Pelbefen.Web.Console.Models.Warehouse
{
    public class WarehouseInventoryListVM
    {
        public Guid Id { get; set; }

        public Guid WarehouseId { get; set; }

        [Display(Name = "Warehouse")]
        public string WarehouseName { get; set; }

        public Guid ProductId { get; set; }

        [Display(Name = "Product")]
        public string ProductName { get; set; }

        [Display(Name = "Identifier")]
        public string ProductIdentifier { get; set; }

        /// <summary>
        /// The product type and asset type ids are optional and stay null when the DTO has none.
        /// </summary>
        public Guid? ProductTypeId { get; set; }

        public Guid? AssetTypeId { get; set; }

        /// <summary>
        /// QuantityReserved and QuantityAvailable are copied as given and are not derived from
        /// QuantityOnHand here.
        /// </summary>
        [Display(Name = "Quantity")]
        public decimal QuantityOnHand { get; set; }

        [Display(Name = "Quantity reserved")]
        public decimal QuantityReserved { get; set; }

        [Display(Name = "Quantity available")]
        public decimal QuantityAvailable { get; set; }

        [Required]
        [Display(Name = "Unit")]
        public WarehouseProductUnit Unit { get; set; }

        [Display(Name = "Net price")]
        public decimal NetPrice { get; set; }

        [Display(Name = "Gross price")]
        public decimal GrossPrice { get; set; }

        [Display(Name = "Net value")]
        public decimal NetValue { get; set; }

        [Display(Name = "Net gross")]
        public decimal GrossValue { get; set; }

        [Display(Name = "Created date")]
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// The constructor, the only one, always overwrites this Rate_23 default with the DTO's
        /// rate.
        /// </summary>
        [Display(Name = "VAT rate")]
        public VATRate VATRate { get; set; } = VATRate.Rate_23;

        /// <summary>
        /// This is the only constructor, so each instance needs a WarehouseInventoryListDto, and a
        /// null dto throws on the first read.
        /// </summary>
        public WarehouseInventoryListVM(widtoVM.WarehouseInventoryListDto dto)
        {
            Id = dto.Id;
            WarehouseId = dto.WarehouseId;
            WarehouseName = dto.WarehouseName;
            ProductId= dto.ProductId;
            ProductName = dto.ProductName;
            ProductIdentifier = dto.ProductIdentifier;
            ProductTypeId = dto.ProductTypeId;
            AssetTypeId = dto.AssetTypeId;
            QuantityOnHand = dto.QuantityOnHand;
            QuantityReserved = dto.QuantityReserved;
            QuantityAvailable = dto.QuantityAvailable;
            Unit = dto.Unit;
            NetPrice = dto.NetPrice;
            GrossPrice = dto.GrossPrice;
            VATRate = dto.VATRate;
            NetValue = dto.NetValue;
            GrossValue = dto.GrossValue;
            CreatedDate = dto.CreatedDate;
		}
    }
}
