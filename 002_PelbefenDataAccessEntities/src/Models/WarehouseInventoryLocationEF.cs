/*
 * Entity Framework entity for a storage location inside one required warehouse, with an optional
 * code and name. Locations nest into a tree through a nullable parent key, and a stored child
 * count sits beside it. Document items and stock relation rows point at locations to show where a
 * product is kept.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    /// <summary>
    /// Represents a tree-like location structure within the warehouse.
    /// </summary>
    public class WarehouseInventoryLocationEF : HorizonEntityBase, IModificationInformation
    {
        [ForeignKey(nameof(Warehouse))]
        public Guid WarehouseId { get; set; }
        public WarehouseEF Warehouse { get; set; }

        /// <summary>
        /// Optionally short symbol that can be displayed et.c.
        /// </summary>
        public string? Code { get; set; }

        /// <summary>
        /// Optionally a name not necesarrily to be translated
        /// </summary>
        public string? Name { get; set; }

        #region tree

        /// <summary>
        /// A null parent makes this location a root of the tree.
        /// </summary>
        [ForeignKey(nameof(Parent))]
        public Guid? ParentId { get; set; }
        public WarehouseInventoryLocationEF? Parent { get; set; }

        /// <summary>
        /// ChildCount is a plain stored number, not computed from the children. Code that adds or
        /// removes a child location must update the parent's count itself; for example, adding a
        /// second child moves the count from 1 to 2.
        /// </summary>
        public int ChildCount { get; set; }

        #endregion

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
        /// <summary>
        /// As on the other warehouse entities, the remover is kept both as free text and as an
        /// optional user identity reference.
        /// </summary>
        public UserIdentityEF? RemovedByUser { get; set; }
        public DateTime? RemovedDate { get; set; }
        #endregion

    }
}
