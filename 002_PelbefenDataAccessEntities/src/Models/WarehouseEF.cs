/*
 * Entity Framework entity for a warehouse. Its name and description are stored as references to
 * translation rows rather than as plain text, and it also has an optional code and a default flag.
 * It implements the modification information interface through creation, update and removal
 * metadata, each kept both as a free-text name and as an optional user reference.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.DataAccess.Entities.Models.Translations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    /// <summary>
    /// Represents a warehouse / storage unit.
    /// </summary>
    public class WarehouseEF : HorizonEntityBase, IModificationInformation
    {
        /// <summary>
        /// Here the ForeignKey attribute sits on the navigation and names the key property, the
        /// reverse of the placement used elsewhere. Both keys are nullable, so a warehouse can
        /// exist without translations.
        /// </summary>
        [ForeignKey(nameof(NameId))]
        public TranslationEF? Name { get; set; }
        public Guid? NameId { get; set; }

        [ForeignKey(nameof(DescriptionId))]
        public TranslationEF? Description { get; set; }
        public Guid? DescriptionId { get; set; }

        /// <summary>
        /// Code, often abbreviated in accounting as MAG (not mandatory)
        /// </summary>
        public string? Code { get; set; }

        public bool IsDefault { get; set; }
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
        /// <summary>
        /// The removal date is nullable, unlike the creation and update dates, so a row that was
        /// never removed can leave it empty.
        /// </summary>
        public DateTime? RemovedDate { get; set; }
        #endregion

    }
}
