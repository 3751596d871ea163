using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    /// <summary>
    /// Represents a stock item snapshot in time by having each/any change ( of quantity and/or serial numbers) produce a new record.
    /// It will be used in real inventory quantity calculations, and quantity per issue calculations for instance when backdating billings.
    /// </summary>
    public class WarehouseInventoryHistoryEF : HorizonEntityBase
    {
        [ForeignKey(nameof(Warehouse))]
        public Guid WarehouseId { get; set; }
        public WarehouseEF Warehouse { get; set; }

        [ForeignKey(nameof(Product))]
        public Guid ProductId { get; set; }
        public ProductEF Product { get; set; }

        /// <summary>
        /// Nullable, unlike the warehouse and product keys, so a snapshot still names its warehouse
        /// and product when no inventory row is linked.
        /// </summary>
        [ForeignKey(nameof(WarehouseInventory))]
        public Guid? WarehouseInventoryId { get; set; }
        public WarehouseInventoryEF? WarehouseInventory { get; set; }


        public decimal QuantityOnHand { get; set; }

        public decimal QuantityReserved { get; set; }

        public decimal QuantityAvailable { get; set; }

        /// <summary>
        /// A new snapshot starts at Rate23 unless the rate is copied across, so set it explicitly
        /// when recording a change.
        /// </summary>
        public VATRate VATRate { get; set; } = VATRate.Rate23;
        public WarehouseProductUnit Unit { get; set; }

        public decimal NetPrice { get; set; }
        public decimal GrossPrice { get; set; }

        public decimal NetValue { get; set; }
        public decimal GrossValue { get; set; }

        /// <summary>
        /// Pipe-joined like the inventory's list; an entry containing a pipe would read back as two
        /// serial numbers.
        /// </summary>
        public string? SerialNumbers { get; set; } // pipe-sep.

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

        // (!!) not included removed fields, since this one cannot be removed by design, just history would be removed instead

        #endregion
    }
}
