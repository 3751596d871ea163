/*
 * Defines a product type with a translated name and description, an optional asset type link and a
 * serial-number flag. It carries the same created, updated and removed audit columns as ProductEF.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.DataAccess.Entities.ModelPartials;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class ProductTypeEF : HorizonEntityBase, IModificationInformation
    {
        public virtual Translations.TranslationEF? Name { get; set; }
        public Guid? NameId { get; set; }
        public virtual Translations.TranslationEF? Description { get; set; }
        public Guid? DescriptionId { get; set; }
        public Guid? AssetTypeId { get; set; }
        public AssetCITypeEF AssetType { get; set; }
        /// <summary>
        /// Only a stored flag; enforcing serial numbers is left to the code that reads it.
        /// </summary>
        public bool RequireSerialNo { get; set; }

        public string? CreatedBy { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public UserIdentityEF CreatedByUser { get; set; }
        /// <summary>
        /// Non-nullable like UpdatedDate, so unset values read as DateTime.MinValue; RemovedDate
        /// alone is nullable.
        /// </summary>
        public DateTime CreatedDate { get; set; }

        public string? UpdatedBy { get; set; }
        public Guid? UpdatedByUserId { get; set; }
        public UserIdentityEF UpdatedByUser { get; set; }
        public DateTime UpdatedDate { get; set; }

        public string? RemovedBy { get; set; }
        public Guid? RemovedByUserId { get; set; }
        public UserIdentityEF RemovedByUser { get; set; }
        public DateTime? RemovedDate { get; set; }
    }
}
