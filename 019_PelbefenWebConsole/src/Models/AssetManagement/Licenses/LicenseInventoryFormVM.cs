/*
 * Builds the view model for the license inventory modal form on top of ModalAttributeContentVM,
 * and every constructor passes the same view path. MapBaseData takes the id and the key list from
 * a LicenseInventoryDto. ToFormAttributeValue fills each form attribute's typed value slot from
 * the matching dto property, chosen by the attribute's system code. Both overrides cast the
 * incoming BaseDto to LicenseInventoryDto, so any other dto type throws InvalidCastException.
 * Quantity then reads the two quantity attributes back from the Attributes collection to give a
 * total licence count.
 */
using Newtonsoft.Json;
using AutoMapper;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AssetManagement.Licenses
{
    public class LicenseInventoryFormVM : ModalAttributeContentVM
    {
        public Guid? Id { get; set; }

        /// <summary>
        /// Because this is nullable, an unselected value stays null and fails the Required check; a
        /// plain Guid would hold Guid.Empty and pass it.
        /// </summary>
        [Display(Name = "Asset type")]
        [Required(ErrorMessage = "Asset type is required!")]
        public Guid? AssetCITypeId { get; set; }

        [Display(Name = nameof(PelbefenResources.Keys))]
        public List<LicenseInventoryKeyInLineGridVM> Keys { get; set; }
        public bool Readonly { get; set; }

        public Models.CMDB.CIRelation.CIRelationGridVM RelationsGrid { get; set; }

        /// <summary>
        /// Parameterless form, which only sets the view path.
        /// </summary>
        public LicenseInventoryFormVM()
            : base("LicenseInventories/LicenseInventoryFormView")
        { }

        /// <summary>
        /// Variant without a dto: the attribute list, dictionaries and mapper go to the base
        /// together with the same view path.
        /// </summary>
        public LicenseInventoryFormVM(
            List<FormAttributeDto> attributeList,
            List<DictionaryDefinitionVM> dictionaries,
            IMapper mapper) : base(attributeList, dictionaries, mapper, "LicenseInventories/LicenseInventoryFormView") { }

        /// <summary>
        /// Variant with a dto, which goes to the base with the other inputs; the overrides below
        /// expect it to be a LicenseInventoryDto.
        /// </summary>
        public LicenseInventoryFormVM(
            List<FormAttributeDto> attributeList,
            BaseDto dto,
            List<DictionaryDefinitionVM> dictionaries,
            IMapper mapper) : base(attributeList, dto, dictionaries, mapper, "LicenseInventories/LicenseInventoryFormView") { }

        /// <summary>
        /// Copies the id and rebuilds Keys as a fresh list, with one
        /// LicenseInventoryKeyInLineGridVM per key dto in source order, so any earlier Keys content
        /// is dropped. The dto's Keys must be non-null, because the foreach dereferences it.
        /// </summary>
        public override void MapBaseData(BaseDto dto)
        {
            var licenseInventoryDto = (LicenseInventoryDto)dto;
            Id = licenseInventoryDto.Id;

            Keys = [];
            foreach (var keyDto in licenseInventoryDto.Keys)
            {
                Keys.Add(new LicenseInventoryKeyInLineGridVM(keyDto));
            }
        }

        /// <summary>
        /// Starts from the base result and then overwrites at most one typed slot, picked by the
        /// attribute's system code. Names and free text go to StringValue, referenced records to
        /// IdValue, and dates to DateTimeValue; the kind, prices and quantities go to NumericValue.
        /// A code that matches no branch returns the base value unchanged, and because the chain is
        /// else-if, only the first matching branch applies.
        /// </summary>
        public override FormAttributeValueVM ToFormAttributeValue(FormAttributeDto a, BaseDto dto, IMapper mapper)
        {
            var licenseInventoryDto = (LicenseInventoryDto)dto;
            var attributeValueVM = base.ToFormAttributeValue(a, dto, mapper);

            if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryName)
            {
                attributeValueVM.StringValue = licenseInventoryDto.Name;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryLicenseType)
            {
                attributeValueVM.IdValue = licenseInventoryDto.LicenseTypeId;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryLicenseKind)
            {
                // The enum is cast to its integer value, so a kind whose underlying value is 2 is
                // stored as NumericValue 2.
                attributeValueVM.NumericValue = (int)licenseInventoryDto.LicenseKind;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventorySoftwareProduct)
            {
                attributeValueVM.IdValue = licenseInventoryDto.SoftwareProductId;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryOrganization)
            {
                attributeValueVM.IdValue = licenseInventoryDto.OrganizationId;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryOrganizationalStructure)
            {
                attributeValueVM.IdValue = licenseInventoryDto.OrganizationalStructureId;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryLocationStructure)
            {
                attributeValueVM.IdValue = licenseInventoryDto.LocationStructureId;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryLocation)
            {
                attributeValueVM.StringValue = licenseInventoryDto.Location;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventorySerialNo)
            {
                attributeValueVM.StringValue = licenseInventoryDto.SerialNo;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryInvoiceNo)
            {
                attributeValueVM.StringValue = licenseInventoryDto.InvoiceNo;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryInventoryNo)
            {
                attributeValueVM.StringValue = licenseInventoryDto.InventoryNo;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryVendor)
            {
                attributeValueVM.StringValue = licenseInventoryDto.Vendor;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryDistributorOrganization)
            {
                attributeValueVM.IdValue = licenseInventoryDto.DistributorOrganizationId;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryExpiryDate)
            {
                attributeValueVM.DateTimeValue = licenseInventoryDto.ExpiryDate;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventorySupportDate)
            {
                attributeValueVM.DateTimeValue = licenseInventoryDto.SupportDate;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryPurchaseDate)
            {
                attributeValueVM.DateTimeValue = licenseInventoryDto.PurchaseDate;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryNetUnitPrice)
            {
                // The cast to double? keeps a missing price as null instead of turning it into
                // zero.
                attributeValueVM.NumericValue = (double?)licenseInventoryDto.NetUnitPrice;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryPurchaseVAT)
            {
                attributeValueVM.NumericValue = (double?)licenseInventoryDto.PurchaseVAT;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryGrossUnitPrice)
            {
                attributeValueVM.NumericValue = (double?)licenseInventoryDto.GrossUnitPrice;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryQuantityPerUsers)
            {
                attributeValueVM.NumericValue = (double?)licenseInventoryDto.QuantityPerUsers;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryQuantityPerComputers)
            {
                attributeValueVM.NumericValue = (double?)licenseInventoryDto.QuantityPerComputers;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryDescription)
            {
                attributeValueVM.StringValue = licenseInventoryDto.Description;
            }

            return attributeValueVM;
        }

        /// <summary>
        /// Gives the total licence count from the form's attribute values, not from the dto. Each
        /// quantity attribute is found by its system code, and a missing attribute or a null value
        /// counts as 0. The int cast truncates fractions toward zero, so users 5.7 and computers 3
        /// give 5 + 3 = 8. Attributes must be non-null when the getter runs.
        /// </summary>
        public int Quantity
        {
            get
            {
                var quantityPerUsers = (int)(Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryQuantityPerUsers)?.NumericValue ?? 0);
                var quantityPerComputers = (int)(Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryQuantityPerComputers)?.NumericValue ?? 0);
                return quantityPerUsers + quantityPerComputers;
            }
        }
    }
}
