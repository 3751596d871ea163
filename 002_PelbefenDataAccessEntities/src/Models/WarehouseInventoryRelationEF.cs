/*
 * Entity Framework entity that places part of a stock item at one location. It points to a
 * required inventory item and an optional location, and holds its own quantities, prices, values,
 * VAT rate, unit and serial numbers for that share. Several rows for one item split its stock
 * across locations, so the figures for each location live here while the item keeps its own
 * totals.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations.Schema;


namespace Pelbefen.DataAccess.Entities.Models
{
    /// <summary>
    /// This represents the real stock item location relation with inventory item (and consecutively the product).
    /// </summary>
    public class WarehouseInventoryRelationEF : HorizonEntityBase, IModificationInformation
    {
        [ForeignKey(nameof(WarehouseInventory))]
        public Guid WarehouseInventoryId { get; set; }
        public WarehouseInventoryEF WarehouseInventory { get; set; }

        /// <summary>
        /// Nullable, so a share of stock can be recorded without a location assigned.
        /// </summary>
        [ForeignKey(nameof(WarehouseInventoryLocation))]
        public Guid? WarehouseInventoryLocationId { get; set; }
        public WarehouseInventoryLocationEF? WarehouseInventoryLocation { get; set; }


        /// <summary>
        /// These quantities cover only this location's share. For example, an item with 10 on hand
        /// split across two locations has two rows, showing 6 and 4. Keeping the shares in line
        /// with the item's own figures is up to the code that writes them.
        /// </summary>
        public decimal QuantityOnHand { get; set; }

        public decimal QuantityReserved { get; set; }

        public decimal QuantityAvailable { get; set; }

        public VATRate VATRate { get; set; } = VATRate.Rate23;
        public WarehouseProductUnit Unit { get; set; }

        /// <summary>
        /// Prices and values are repeated per row instead of read from the inventory item, so each
        /// location's share carries its own copy.
        /// </summary>
        public decimal NetPrice { get; set; }
        public decimal GrossPrice { get; set; }

        public decimal NetValue { get; set; }
        public decimal GrossValue { get; set; }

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

        public string? RemovedBy { get; set; }

        [ForeignKey(nameof(RemovedByUser))]
        public Guid? RemovedByUserId { get; set; }
        public UserIdentityEF? RemovedByUser { get; set; }
        public DateTime? RemovedDate { get; set; }
        #endregion

    }
}
