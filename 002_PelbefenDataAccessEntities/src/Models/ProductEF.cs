/*
 * Describes a product: a required product type, an identifier, a translated name and description,
 * status, image, prices, VAT rate, vendor, model, unit and an optional task template. It keeps
 * creator, updater and remover triplets (name, user key, user navigation) and links to issues.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.DataAccess.Entities.ModelPartials;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class ProductEF : HorizonEntityBase, IModificationInformation
    {
        public Guid ProductTypeId { get; set; }
        public ProductTypeEF ProductType { get; set; }

        public string Identifier { get; set; }
        /// <summary>
        /// A new instance defaults to the ProductCollectionType member with underlying value 3, and
        /// VATRate defaults to the member with value 23.
        /// </summary>
        public ProductCollectionType CollectionType { get; set; } = (ProductCollectionType)3;
        public virtual Translations.TranslationEF? Name { get; set; }
        public Guid? NameId { get; set; }
        public virtual Translations.TranslationEF? Description { get; set; }
        public Guid? DescriptionId { get; set; }
        public ProductStatus Status {  get; set; }
        public Guid? ImageFileResourceId { get; set; }
        public FileResourceEF ImageFileResource { get; set; }

        /// <summary>
        /// Net and gross prices are stored independently. Nothing here derives one from the other
        /// using VATRate, so writers must keep them consistent.
        /// </summary>
        public decimal NetPrice { get; set; }
        public decimal GrossPrice { get; set; }
        public VATRate VATRate { get; set; } = (VATRate)23;
        public string Vendor { get; set; }
        public string Model { get; set; }
        public WarehouseProductUnit Unit { get; set; }
		public Guid? TaskTemplateDefinitionId { get; set; }
		public TaskTemplateDefinitionEF TaskTemplateDefinition { get; set; }

		public string? CreatedBy { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public UserIdentityEF CreatedByUser { get; set; }
        /// <summary>
        /// CreatedDate and UpdatedDate are non-nullable, so an unset value stays DateTime.MinValue;
        /// only RemovedDate can be null.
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

        public ICollection<IssueRelationEF> IssueRelation { get; set; }
    }
}
