/*
 * Carries one asset's full data for forms and detail views. Ids of related records sit beside
 * optional loaded view models for the same records. Purchase, hardware, review and lifecycle
 * fields are all nullable. Attribute values are keyed by string in Values. AssetTypeId is the only
 * property validated as required through data annotations. OrganizationalStructuresFormatted
 * derives a comma-joined list of structure names, and GetFileAttachmentTemplate builds the
 * attachment list settings for this asset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.CMDB.AssetCIType;
using Pelbefen.Web.Console.Models.CMDB.AssetState;
using Pelbefen.Web.Console.Models.Core.LocationStructure;
using Pelbefen.Web.Console.Models.Core.Organization;
using Pelbefen.Web.Console.Models.Core.OrganizationalStructure;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions;
using Pelbefen.Web.DTO.CMDB.Asset;

namespace Pelbefen.Web.Console.Models.CMDB.Asset
{
    public class AssetVM
    {
        /// <summary>
        /// Null for an asset that has not been saved; GetFileAttachmentTemplate then falls back to
        /// Guid.Empty.
        /// </summary>
        public Guid? Id { get; set; }

        /// <summary>
        /// The property is nullable so that Required catches a missing choice. A non-nullable Guid
        /// would bind to Guid.Empty and always pass Required.
        /// </summary>
        [Display(Name = "Asset type")]
        [Required(ErrorMessage = "Asset type is required.")]
        public Guid? AssetTypeId { get; set; }
        /// <summary>
        /// Holds the loaded type details under the same display name as AssetTypeId; it carries no
        /// validation.
        /// </summary>
        [Display(Name = "Asset type")]
        public AssetCITypeVM? AssetType { get; set; }

        public string? Name { get; set; }
        public string? DNSName { get; set; }
        public Guid? ImageFileResourceId { get; set; }
        public string? Description { get; set; }
        public string? InventoryNo { get; set; }
        public string? FinancialInventoryNo { get; set; }
        public string? Vendor { get; set; }
        public string? Distributor { get; set; }
        public string? SerialNo { get; set; }
        public string? PartNo { get; set; }
        public string? PurchaseInvoiceNo { get; set; }
        public DateTime? PurchaseDate { get; set; }
        /// <summary>
        /// Net, VAT and gross values are separate floats, and nothing in this class computes one
        /// from the others.
        /// </summary>
        public float? PurchaseNetValue { get; set; }
        public float? PurchaseVAT { get; set; }
        public float? PurchaseGrossValue { get; set; }
        public string? IMEINo { get; set; }
        public string? IPv4Address { get; set; }
        public string? MacAddress { get; set; }
        public string? Model { get; set; }
        public DateTime? ManufactureDate { get; set; }
        public DateTime? WarrantyExpired { get; set; }
        public string? DirectoryServiceObjectId { get; set; }
        public string? OperatingSystem { get; set; }
        public string? OperatingSystemVersion { get; set; }
        public string? TeamViewerId { get; set; }
        public DateTime? LastReviewDate { get; set; }
        public DateTime? NextReviewDate { get; set; }
        public string? DisplayValue { get; set; }
        public string? ProgetDeviceId { get; set; }

        public List<OrganizationalStructureVM>? OrganizationalStructures { get; set; }
        /// <summary>
        /// Example: structures named A and B give "A,B", with no space after the comma. A null list
        /// gives an empty string rather than null.
        /// </summary>
        public string OrganizationalStructuresFormatted => OrganizationalStructures == null ? "" : string.Join(",", OrganizationalStructures.Select(x => x.Name));
        public Guid? LocationStructureId { get; set; }
        public LocationStructureVM? LocationStructure { get; set; }
        public Guid? DomainControllerId { get; set; }
        public DomainControllerVM? DomainController { get; set; }
        public Guid? AssetStateId { get; set; }
        public AssetStateVM? AssetState { get; set; }
        public Guid? UsedById { get; set; }
        public PersonVM? UsedBy { get; set; }
        public Guid? OldUsedById { get; set; }
        public Guid? ManagedById { get; set; }
        public PersonVM? ManagedBy { get; set; }
        public Guid? AgentId { get; set; }
        public AgentVM? Agent { get; set; }
        public Guid? ConfigurationItemId { get; set; }
        public Guid? ConfigurationItemTypeId { get; set; }
        public string? Department { get; set; }
        public string? PhoneNumber { get; set; }
        public Guid? DistributorOrganizationId { get; set; }
        public OrganizationVM? DistributorOrganization { get; set; }
        public Guid? LicenseInventoryId { get; set; }
        public DateTime? ReturnConfirmationDate { get; set; }
        public Guid? ReturnConfirmationById { get; set; }
        public DateTime? ReceiptConfirmationDate { get; set; }
        public Guid? ReceiptConfirmationById { get; set; }
        public string? CreatedBy { get; set; }
        /// <summary>
        /// CreatedDate and UpdatedDate are non-nullable, so a value that was never set reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public string? UpdatedBy { get; set; }
        public DateTime UpdatedDate { get; set; }
        public DateTime? LiquidatedDate { get; set; }
        public DateTime? ArchivingDate { get; set; }
        /// <summary>
        /// Values has no initializer and stays null until it is assigned, so check it before
        /// indexing.
        /// </summary>
        public Dictionary<string, AssetAttributeValueVM> Values { get; set; }

        public FileAttachmentTemplateVM GetFileAttachmentTemplate()
        {
            // The first argument falls back to Guid.Empty, but the anonymous route object receives
            // the raw nullable Id. For an unsaved asset that gives Guid.Empty as the first
            // argument and null as the route value. The chained calls then set the name, the HTML
            // id and class, and the client template id.
            return FileAttachmentTemplateVM.Create(Id ?? Guid.Empty, "AllRelatedAttachments", "Assets", new { Id })
                .WithName("ListViewAttachments")
                .WithHtmlAttributes(new { id = "ListViewAttachments", @class = "attachments" })
                .WithClientTemplateId("attachmentMiniBlockTemplate");
        }
    }
}
