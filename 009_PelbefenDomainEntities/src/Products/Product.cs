/*
 * Defines the product catalog entities. A Product carries its type, identifier, translated name
 * and description, status, image and net and gross prices. It also holds a VAT rate, vendor, model
 * and unit, an integer and a Guid link to a task template, and create, update and remove audit
 * fields. Through IAttributeModel, UpdateAttributeValue writes one generic attribute value onto
 * the matching typed property, chosen by the system attribute code of the attribute's definition.
 * ProductType groups products, holding translated texts, an optional asset type and whether a
 * serial number is required.
 */
using Pelbefen.Domain.Entities.Automation;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.Products
{
    public class Product : BaseModel, IAttributeModel
    {
        public new ProductCollectionType CollectionType { get; set; } = ProductCollectionType.EitherOr;
        public ProductType ProductType { get; set; }
        public Guid ProductTypeId { get; set; }

        public string Identifier { get; set; }
        public Translation Name { get; set; }
        public Guid? NameId { get; set; }
        public Translation Description { get; set; }
        public Guid? DescriptionId { get; set; }
        public ProductStatus Status { get; set; }

        public Guid? ImageFileResourceId { get; set; }
        public FileResource ImageFileResource { get; set; }

        public decimal NetPrice { get; set; }
        public decimal GrossPrice { get; set; }
        /// <summary>
        /// A new Product starts at VAT23 until the VAT rate attribute is applied.
        /// </summary>
        public VATRate VATRate { get; set; } = VATRate.VAT23;

        public string Vendor { get; set; }
        public string Model { get; set; }

        public WarehouseProductUnit Unit { get; set; }

        /// <summary>
        /// Set from the task template attribute as an int. The Guid TaskTemplateDefinitionId below
        /// is a separate field that UpdateAttributeValue never touches.
        /// </summary>
        public int? TaskTemplateDefinitionITMId { get; set; }
        public TaskTemplateDefinitionDO TaskTemplateDefinition { get; set; }
        public Guid? TaskTemplateDefinitionId { get; set; }

        public string CreatedBy { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public DateTime CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Guid? UpdatedByUserId { get; set; }
        public DateTime UpdatedDate { get; set; }
        public string RemovedBy { get; set; }
        public Guid? RemovedByUserId { get; set; }
        public DateTime? RemovedDate { get; set; }

        /// <summary>
        /// Uses the definition's SystemAttributeCode, or Guid.Empty when it has none, and compares
        /// it with each product code in turn. Only the first matching branch writes, and a code
        /// that matches none leaves the Product unchanged. Name, Description and the audit fields
        /// are never set here.
        /// </summary>
        public void UpdateAttributeValue(AttributeDefinition attributeDefeinition, AttributeValueForManipulationDto a)
        {
            Guid code = attributeDefeinition.SystemAttributeCode.GetValueOrDefault();
            // A missing IdValue sets ProductTypeId to Guid.Empty, but a missing image IdValue
            // clears ImageFileResourceId to null. Status, VAT rate and unit read
            // NumericValue.Value and throw InvalidOperationException when it is null. They then
            // cast to int, truncating any fraction toward zero (2.9 becomes 2), and then to the
            // enum, which C# does not range-check. Both prices fall back to 0 when DecimalValue is
            // null, and a null NumericValue leaves the task template id null.
            if (code == SystemAttributeCode.ProductType)
                ProductTypeId = a.IdValue ?? Guid.Empty;
            else if (code == SystemAttributeCode.ProductIdentifier)
                Identifier = a.StringValue;
            else if (code == SystemAttributeCode.ProductStatus)
                Status = (ProductStatus)(int)a.NumericValue.Value;
            else if (code == SystemAttributeCode.ProductNetPrice)
                NetPrice = a.DecimalValue.GetValueOrDefault();
            else if (code == SystemAttributeCode.ProductGrossPrice)
                GrossPrice = a.DecimalValue.GetValueOrDefault();
            else if (code == SystemAttributeCode.ProductVATRate)
                VATRate = (VATRate)(int)a.NumericValue.Value;
            else if (code == SystemAttributeCode.ProductVendor)
                Vendor = a.StringValue;
            else if (code == SystemAttributeCode.ProductModel)
                Model = a.StringValue;
            else if (code == SystemAttributeCode.ProductUnit)
                Unit = (WarehouseProductUnit)(int)a.NumericValue.Value;
            else if (code == SystemAttributeCode.ProductTaskTemplate)
                TaskTemplateDefinitionITMId = (int?)a.NumericValue;
            else if (code == SystemAttributeCode.ProductImage)
                ImageFileResourceId = a.IdValue;
        }
    }

    public class ProductType : BaseModel
    {
        public Translation Name { get; set; }
        public Guid? NameId { get; set; }
        public Translation Description { get; set; }
        public Guid? DescriptionId { get; set; }
        public Guid? AssetTypeId { get; set; }
        public AssetManagement.AssetCITypes.AssetCIType AssetType { get; set; }
        public bool RequireSerialNo { get; set; }

        public string CreatedBy { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public DateTime CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Guid? UpdatedByUserId { get; set; }
        public DateTime UpdatedDate { get; set; }
        public string RemovedBy { get; set; }
        public Guid? RemovedByUserId { get; set; }
        public DateTime? RemovedDate { get; set; }
    }
}
