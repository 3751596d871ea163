using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    /// <summary>
    /// Represents a position on a warehouse document (single line of a document item list).
    /// </summary>
    public class WarehouseDocumentItemEF : HorizonEntityBase, IModificationInformation
    {
        /// <summary>
        /// Required link: the key is a non-nullable Guid, so EF Core treats the document as
        /// mandatory, and by default deleting the document cascades to its items.
        /// </summary>
        [ForeignKey(nameof(WarehouseDocument))]
        public Guid WarehouseDocumentId { get; set; }
        public WarehouseDocumentEF WarehouseDocument { get; set; }

        /// <summary>
        /// Stored as given; nothing in this class keeps position numbers unique or gapless within a
        /// document.
        /// </summary>
        public int DocumentPositionNumber { get; set; }

        [ForeignKey(nameof(Product))]
        public Guid ProductId { get; set; }
        public ProductEF Product { get; set; }

        public decimal Quantity { get; set; }

        /// <summary>
        /// New items start at Rate23; rows read from the database keep their stored rate.
        /// </summary>
        public VATRate VATRate { get; set; } = VATRate.Rate23;
        public WarehouseProductUnit Unit { get; set; }

        public decimal NetPrice { get; set; }
        public decimal GrossPrice { get; set; }

        public decimal NetValue { get; set; }
        public decimal GrossValue { get; set; }

        /// <summary>
        /// A serial number must not contain the pipe character, or it reads back as two entries.
        /// </summary>
        public string? SerialNumbers { get; set; } // pipe-sep.

        /// <summary>
        /// Concretizes which warehouse inventory item was consumed for this document item (for wz).
        /// </summary>
        [ForeignKey(nameof(WarehouseInventory))]
        public Guid? WarehouseInventoryId { get; set; }
        public WarehouseInventoryEF? WarehouseInventory { get; set; }

        /// <summary>
        /// Concretizes which location (within configured in/out stock locations) is this product currently stored for the warehouse document.
        /// </summary>
        [ForeignKey(nameof(WarehouseInventoryLocation))]
        public Guid? WarehouseInventoryLocationId { get; set; }
        public WarehouseInventoryLocationEF? WarehouseInventoryLocation { get; set; }

        /// <summary>
        /// Concretizes the target location (used in inter-warehouse movements).
        /// </summary>
        [ForeignKey(nameof(TargetWarehouseInventoryLocation))]
        public Guid? TargetWarehouseInventoryLocationId { get; set; }
        public WarehouseInventoryLocationEF? TargetWarehouseInventoryLocation { get; set; }


        #region metadata

        /// <summary>
        /// The name text and the user link are stored separately and are not kept in step here.
        /// </summary>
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
