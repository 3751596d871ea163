using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    /// <summary>
    /// Represents a movement-in/movement-out change on the inventory (per document position, since it should also be created/deleted by proper doc. creation/deletion client operations.
    /// Those movements are, for instance, used later in month closing processes or other type of stats.
    /// Negative incoming quntity implies positive outgoing one, and vice versa.
    /// Negative product value implies positive outgoing product value and vice versa.
    /// </summary>
    public class WarehouseInventoryMovementEF : HorizonEntityBase
    {
        [ForeignKey(nameof(Warehouse))]
        public Guid WarehouseId { get; set; }
        public WarehouseEF Warehouse { get; set; }

        [ForeignKey(nameof(Product))]
        public Guid ProductId { get; set; }
        public ProductEF Product { get; set; }

        /// <summary>
        /// Nullable, so a movement may exist without a document line behind it.
        /// </summary>
        [ForeignKey(nameof(WarehouseDocumentItem))]
        public Guid? WarehouseDocumentItemId { get; set; }
        public WarehouseDocumentItemEF? WarehouseDocumentItem { get; set; }


        /// <summary>
        /// Implies position number for quantity in positive direction (can be negative quantity in such case)
        /// </summary>
        public decimal QuantityIncoming { get; set; }

        /// <summary>
        /// Implies position number for quantity in negative direction (can be negative quantity in such case)
        /// </summary>
        public decimal QuantityOutgoing { get; set; }

        /// <summary>
        /// Stored alongside the incoming and outgoing quantities and not derived from them here.
        /// </summary>
        public decimal QuantityAvailable { get; set; }

        /// <summary>
        /// New movements default to PZ, so set Type explicitly for any other kind, or the row
        /// records PZ.
        /// </summary>
        public WarehouseInventoryMovementType Type { get; set; } = WarehouseInventoryMovementType.PZ;

        public VATRate VATRate { get; set; } = VATRate.Rate23;
        public WarehouseProductUnit Unit { get; set; }

        /// <summary>
        /// Prices and values follow the same sign rule as quantities. Example: a QuantityIncoming
        /// of -3 reads as 3 outgoing, and a NetValue of -150 on it as 150 going out.
        /// </summary>
        public decimal NetPrice { get; set; }
        public decimal GrossPrice { get; set; }

        public decimal NetValue { get; set; }
        public decimal GrossValue { get; set; }

        /// <summary>
        /// Both lists are pipe-joined; no entry may contain a pipe.
        /// </summary>
        public string? SerialNumbersIncoming { get; set; } // pipe-sep.
        public string? SerialNumbersOutgoing { get; set; } // pipe-sep.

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

        #endregion

    }
}
