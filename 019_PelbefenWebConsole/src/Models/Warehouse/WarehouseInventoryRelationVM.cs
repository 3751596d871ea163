/*
 * Defines the row model for the inventory relation grid, holding one product's location,
 * quantities, unit, prices, VAT rate, values and creation date, all copied from a
 * WarehouseInventoryRelationDto by the only constructor.
 */
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;
using widtoVM = Pelbefen.Web.DTO.Warehouse;

namespace Pelbefen.Web.Console.Models.Warehouse
{
    public class WarehouseInventoryRelationVM
    {
        public Guid Id { get; set; }

        public Guid WarehouseInventoryId { get; set; }

        /// <summary>
        /// The location id and name are nullable, so a row may have no location; the grid shows the
        /// name through a template.
        /// </summary>
        public Guid? WarehouseInventoryLocationId { get; set; }

        [Display(Name = "Location")]
        public string? WarehouseInventoryLocationName { get; set; }

        [Display(Name = "Product name")]
        public string ProductName { get; set; }

        /// <summary>
        /// QuantityOnHand, QuantityReserved and QuantityAvailable are separately copied fields, and
        /// available is not recomputed from the other two here.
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
        /// The constructor always overwrites this Rate_23 default with the DTO's VAT rate.
        /// </summary>
        [Display(Name = "VAT rate")]
        public VATRate VATRate { get; set; } = VATRate.Rate_23;

        /// <summary>
        /// Needs a non-null DTO, since there is no parameterless constructor. Nothing is
        /// calculated, so the value fields reflect whatever the DTO holds.
        /// </summary>
        public WarehouseInventoryRelationVM(widtoVM.WarehouseInventoryRelationDto dto)
        {
            Id= dto.Id;
            WarehouseInventoryId= dto.WarehouseInventoryId;
            WarehouseInventoryLocationId = dto.WarehouseInventoryLocationId;
            WarehouseInventoryLocationName = dto.WarehouseInventoryLocationName;
            ProductName = dto.ProductName;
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
