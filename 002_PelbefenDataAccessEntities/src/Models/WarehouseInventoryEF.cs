/*
 * Entity Framework entity for a stock item, which is one product in one warehouse. It holds the
 * quantities on hand, reserved and available, net and gross prices and values, the VAT rate, the
 * unit, and serial numbers. Quantities at each location sit in separate relation rows that point
 * to this item, and history snapshots can also point to it. Creation, update and removal metadata
 * satisfy the modification information interface.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    /// <summary>
    /// Represents a stock item being the product in certain warehouse.
    /// It can be splitted (in the same warehouse) into different location quantities.
    /// </summary>
    public class WarehouseInventoryEF : HorizonEntityBase, IModificationInformation
    {
        [ForeignKey(nameof(Warehouse))]
        public Guid WarehouseId { get; set; }
        public WarehouseEF Warehouse { get; set; }

        [ForeignKey(nameof(Product))]
        public Guid ProductId { get; set; }
        public ProductEF Product { get; set; }

        public decimal QuantityOnHand { get; set; }

        public decimal QuantityReserved { get; set; }

        /// <summary>
        /// Available is stored as its own column rather than computed here, so keeping it
        /// consistent with on hand and reserved is up to the code that writes these values.
        /// </summary>
        public decimal QuantityAvailable { get; set; }

        /// <summary>
        /// Defaults to the Rate23 member when not set explicitly; the same default appears on
        /// relation rows.
        /// </summary>
        public VATRate VATRate { get; set; } = VATRate.Rate23;
        public WarehouseProductUnit Unit { get; set; }

        public decimal NetPrice { get; set; }
        public decimal GrossPrice { get; set; }

        public decimal NetValue { get; set; }
        public decimal GrossValue { get; set; }

        /// <summary>
        /// All serial numbers are joined into one string with the pipe character, so a single
        /// serial number cannot contain a pipe without breaking the split.
        /// </summary>
        public string? SerialNumbers { get; set; } // pipe-sep (when can be split, still in single location)

        #region metadata

        public string? CreatedBy { get; set; }

        [ForeignKey(nameof(CreatedByUser))]
        public Guid? CreatedByUserId { get; set; }
        public UserIdentityEF? CreatedByUser { get; set; }

        public DateTime CreatedDate { get; set; }

        public string? UpdatedBy { get; set; }

        [ForeignKey(nameof(UpdatedByUser))]
        public Guid? UpdatedByUserId { get; set; }
        public UserIdentityEF? UpdatedByUser { get; set; }
        public DateTime UpdatedDate { get; set; }

        public string? RemovedBy { get; set; }

        [ForeignKey(nameof(RemovedByUser))]
        public Guid? RemovedByUserId { get; set; }
        public UserIdentityEF? RemovedByUser { get; set; }
        public DateTime? RemovedDate { get; set; }
        #endregion

    }
}
