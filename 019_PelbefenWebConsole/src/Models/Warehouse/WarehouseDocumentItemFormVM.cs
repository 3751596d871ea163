/*
 * Form model for one line of a warehouse document, bound from a posted form or copied from a
 * WarehouseDocumentItemDto. The DTO constructor also derives SerialNumberCount by counting the
 * non-empty lines of SerialNumbers. Validate uses that count, the quantity and MaxQuantity to
 * produce localized errors for a missing product, a non-positive or excessive quantity, and a
 * serial-number count that differs from the quantity. Placeholders in the localized messages are
 * filled with string Replace, not string.Format.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Product;
using Pelbefen.Web.DTO.Warehouse;

namespace Pelbefen.Web.Console.Models.Warehouse
{
    public class WarehouseDocumentItemFormVM : IValidatableObject
    {
        public Guid Id { get; set; }

        public Guid? WarehouseDocumentId { get; set; }

        public int DocumentPositionNumber { get; set; }

        [Required]
        [Display(Name = "Product")]
        public Guid? ProductId { get; set; }

        [Required]
        [Display(Name = "Product")]
        public string? ProductName { get; set; }

        [Display(Name = "Product identifier")]
        public string? ProductIdentifier { get; set; }

        public Guid ProductTypeId { get; set; }

        public Guid? AssetTypeId { get; set; }

        public bool RequireSerialNo{ get; set; }

        [Required]
        [Display(Name = "Quantity")]
        public decimal Quantity { get; set; }

        /// <summary>
        /// Zero means no upper limit in Validate; the DTO constructor never sets it, so a line
        /// built from a DTO has no maximum unless one is assigned afterwards.
        /// </summary>
        [Display(Name = "Max quantity")]
        public decimal MaxQuantity { get; set; }


        [Required]
        [Display(Name = "Unit")]
        public WarehouseProductUnit Unit { get; set; }


        [Required]
        [Display(Name = "Net price")]
        public decimal NetPrice { get; set; }

        [Required]
        [Display(Name = "VAT rate")]
        public VATRate VATRate { get; set; } = VATRate.rate_23;

        [Required]
        [Display(Name = "Gross price")]
        public decimal GrossPrice { get; set; }


        [Required]
        [Display(Name = "Net value")]
        public decimal NetValue { get; set; }

        [Required]
        [Display(Name = "Gross value")]
        public decimal GrossValue { get; set; }

        [Display(Name = "Serial numbers")]
        public string? SerialNumbers { get; set; }

        [Display(Name = "Serial numbers")]
        public int? SerialNumberCount { get; set; }

        [Display(Name = "Location")]
        public Guid? WarehouseInventoryLocationId { get; set; }
        [Display(Name = "Location")]
        public string? WarehouseInventoryLocationName { get; set; }

        [Display(Name = "Target location")]
        public Guid? TargetWarehouseInventoryLocationId { get; set; }
        [Display(Name = "Target location")]
        public string? TargetWarehouseInventoryLocationName { get; set; }
        public WarehouseDocumentItemFormVM()
        {
            //nothing to do here

        }

        public WarehouseDocumentItemFormVM(WarehouseDocumentItemDto dto)
        {
            Id = dto.Id;
            WarehouseDocumentId = dto.WarehouseDocumentId;
            DocumentPositionNumber = dto.DocumentPositionNumber;
            ProductId = dto.ProductId;                           
            ProductIdentifier = dto.ProductIdentifier;
            ProductName = dto.ProductName;
            ProductTypeId = dto.ProductTypeId;
            AssetTypeId= dto.AssetTypeId;
            Quantity = dto.Quantity;                             
            Unit = dto.Unit;
            NetPrice = dto.NetPrice;
            VATRate = dto.VATRate;
            GrossPrice = dto.GrossPrice;
            NetValue = dto.NetValue;
            GrossValue = dto.GrossValue;
            SerialNumbers = dto.SerialNumbers;
            // Splits on each character of Environment.NewLine and drops empty entries, so blank
            // lines are not counted: with "\r\n" as the newline, "A\r\nB\r\n\r\n" gives ["A", "B"]
            // and a count of 2; a null SerialNumbers gives a null count, and a line of only spaces
            // still counts.
            SerialNumberCount = dto.SerialNumbers?.Split(System.Environment.NewLine.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries).Length;
            RequireSerialNo = dto.RequireSerialNo;
            WarehouseInventoryLocationId = dto.WarehouseInventoryLocationId;
            WarehouseInventoryLocationName = dto.WarehouseInventoryLocationName;
            TargetWarehouseInventoryLocationId = dto.TargetWarehouseInventoryLocationId;
            TargetWarehouseInventoryLocationName = dto.TargetWarehouseInventoryLocationName;
        }

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {

            IStringLocalizer<WarehouseDocumentItemFormVM> localizationService = (IStringLocalizer<WarehouseDocumentItemFormVM>) validationContext.GetService(typeof(IStringLocalizer<WarehouseDocumentItemFormVM>));

            // A null ProductId compares unequal to Guid.Empty, so this catches only an empty id or
            // a missing name; a null id is left to the Required attribute.
            if (ProductName == null || ProductId == Guid.Empty) yield return new ValidationResult(localizationService["Product is required."].Value);

            // Quantity 0 for a product named Cable yields, without a translation, "Failed to set
            // quantity:  0 (Cable)." because the key text itself is returned.
            if (Quantity <= 0) yield return new ValidationResult(localizationService["Failed to set quantity:  {0} ({1})."].Value.Replace("{0}", Quantity.ToString()).Replace("{1}", ProductName));
            // Applies only when MaxQuantity is positive: MaxQuantity 5 and Quantity 7 give an
            // error naming 7 and 5; it can never fire together with the non-positive check.
            if (MaxQuantity > 0 && Quantity > MaxQuantity) yield return new ValidationResult(localizationService["Failed to set quantity:  {0} ({1}). Maximum quantity in the warehouse: {2}."].Value.Replace("{0}", Quantity.ToString()).Replace("{1}", ProductName).Replace("{2}", MaxQuantity.ToString()));

            // The int? count is compared with the decimal Quantity, so Quantity 3 with two serial
            // lines fails and a fractional quantity such as 2.5 can never match; a null count is
            // shown as 0.
            if (RequireSerialNo && (SerialNumberCount == null || SerialNumberCount != Quantity)) yield return new ValidationResult(localizationService["Serial numbers are required for this product (serial numbers: {0}, quantity: {1})."].Value.Replace("{0}", SerialNumberCount.GetValueOrDefault().ToString()).Replace("{1}", Quantity.ToString()));


        }
    }
}
