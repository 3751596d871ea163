/*
 * Entity for an inventory asset, holding descriptive, purchase, hardware and network fields
 * together with many optional foreign keys, each paired with a navigation, to people,
 * organizations, locations, warehouses, licenses and other records. It implements IAttributeHolder
 * with itself as the type argument, so custom attribute values are stored as
 * AttributeValueEF<AssetEF> rows. Relations between assets go through AssetRelationEF, which
 * references assets twice, so its two collections are mapped with InverseProperty. Creation,
 * update and removal are recorded both as name strings and as user ids with navigations.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Conventions;
using Pelbefen.DataAccess.Entities.ModelPartials;
using System;
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.Models.Licenses;
using Pelbefen.DataAccess.Entities.Models.PhysicalInventory;

namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class AssetEF : HorizonEntityBase, IAttributeHolder<AssetEF>, IModificationInformation
    {
        public string Name { get; set; }

        public string DNSName { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// The only non-nullable foreign key declared in this class, so every asset must have a
        /// type; it pairs with the AssetType navigation below.
        /// </summary>
        public Guid AssetTypeId { get; set; }

        public Guid? DomainControllerId { get; set; }

        public Guid? AssetStateId { get; set; }

        public string InventoryNo { get; set; }

        public string FinancialInventoryNo { get; set; }

        public string Vendor { get; set; }

        public string Distributor { get; set; }

        public string SerialNo { get; set; }

        public string PartNo { get; set; }

        public string PurchaseInvoiceNo { get; set; }

        public DateTime? PurchaseDate { get; set; }

        /// <summary>
        /// Purchase amounts are optional single-precision floats; nothing here enforces any
        /// relation between net, VAT and gross.
        /// </summary>
        public float? PurchaseNetValue { get; set; }

        public float? PurchaseVAT { get; set; }

        public float? PurchaseGrossValue { get; set; }

        public string IMEINo { get; set; }

        public string IMSINo { get; set; }

        public string IPv4Address { get; set; }

        public string MacAddress { get; set; }

        public string Model { get; set; }

        public DateTime? ManufactureDate { get; set; }

        public DateTime? WarrantyExpired { get; set; }

        public DateTime? ExpiryDate { get; set; }

        public DateTime? SupportDate { get; set; }

        public string OperatingSystem { get; set; }

        public string OperatingSystemVersion { get; set; }

        public string CpuModel { get; set; }

        /// <summary>
        /// UsedById and OldUsedById are two separate optional links to people, and
        /// UsedByAssignmentDate is stored on its own with nothing here tying it to either id.
        /// </summary>
        public Guid? UsedById { get; set; }

        public DateTime? UsedByAssignmentDate { get; set; }

        public Guid? OldUsedById { get; set; }

        public Guid? ManagedById { get; set; }

        public string DirectoryServiceObjectId { get; set; }

        public Guid? LocationStructureId { get; set; }

        public Guid? AgentId { get; set; }

        public Guid? DirectoryServiceWorkstationId { get; set; }

        public Guid? NetworkHostId { get; set; }

        public string TeamViewerId { get; set; }

        public string ExternalKey { get; set; }

        public string ProgetDeviceId { get; set; }

        public DateTime? LastReviewDate { get; set; }

        public DateTime? NextReviewDate { get; set; }

        public DateTime? LastSeenDate { get; set; }

        public DateTime? UpdateDate { get; set; }

        public Guid? OrganizationId { get; set; }

        public Guid? OrganizationalStructureId { get; set; }

        /// <summary>
        /// Navigations for the foreign key ids above; EF Core pairs each with its id through the
        /// navigation name plus Id naming convention.
        /// </summary>
        public virtual ICollection<ConfigurationItemEF> ConfigurationItems { get; set; }
        public AssetCITypeEF AssetType { get; set; }
        public AssetStateEF AssetState { get; set; }
        public DomainControllerEF DomainController { get; set; }
        public PersonEF ManagedBy { get; set; }
        public OrganizationEF Organization { get; set; }
        public OrganizationalStructureEF OrganizationalStructure { get; set; }
        public PersonEF UsedBy { get; set; }
        public PersonEF OldUsedBy { get; set; }
        public LocationStructureEF LocationStructure { get; set; }
        /// <summary>
        /// Written with its full namespace because the AgentsInventory namespace is not imported in
        /// this file.
        /// </summary>
        public Pelbefen.DataAccess.Entities.Models.AgentsInventory.AgentEF Agent { get; set; }
        public DirectoryServiceWorkstationEF DirectoryServiceWorkstation { get; set; }
        public NetworkHostEF NetworkHost { get; set; }
        /// <summary>
        /// The distributor exists both as the free-text Distributor string and as this optional
        /// link to an organization.
        /// </summary>
        public Guid? DistributorOrganizationId { get; set; }
        public OrganizationEF DistributorOrganization { get; set; }
        public string Department { get; set; }
        public string Location { get; set; }
        public string CostCenter { get; set; }
        public string PhoneNumber { get; set; }
        /// <summary>
        /// Archiving, liquidation, receipt confirmation and return confirmation each record an
        /// optional date, person id and person navigation, set independently of one another.
        /// </summary>
        public DateTime? ArchivingDate { get; set; }
        public Guid? ArchivingById { get; set; }
        public PersonEF ArchivingBy { get; set; }
        public DateTime? LiquidatedDate { get; set; }
        public Guid? LiquidatedById { get; set; }
        public PersonEF LiquidatedBy { get; set; }
        public DateTime? ReceiptConfirmationDate { get; set; }
        public Guid? ReceiptConfirmationById { get; set; }
        public PersonEF ReceiptConfirmationBy { get; set; }
        public DateTime? ReturnConfirmationDate { get; set; }
        public Guid? ReturnConfirmationById { get; set; }
        public PersonEF ReturnConfirmationBy { get; set; }
        public string Color { get; set; }
        /// <summary>
        /// Non-nullable, so a new instance holds 0 until it is set.
        /// </summary>
        public int AutoNumber { get; set; }
        public Guid? ProductId { get; set; }
        public ProductEF Product { get; set; }

        public Guid? WarehouseId { get; set; }
        public WarehouseEF Warehouse { get; set; }

        public Guid? WarehouseInventoryLocationId { get; set; }
        public WarehouseInventoryLocationEF WarehouseInventoryLocation { get; set; }

        public Guid? LastPhysicalInventoryId { get; set; }
        public PhysicalInventoryEF LastPhysicalInventory { get; set; }

        /// <summary>
        /// License and license inventory are separate optional keys; nothing here requires both or
        /// either.
        /// </summary>
        public Guid? LicenseId { get; set; }
        public Guid? LicenseInventoryId { get; set; }
        public LicenseEF License { get; set; }
        public LicenseInventoryEF LicenseInventory { get; set; }

        public Guid? ImageFileResourceId { get; set; }
        public FileResourceEF ImageFileResource { get; set; }
        public ICollection<AttributeValueEF<AssetEF>> AttributeValues { get; set; }

        public ICollection<IssueRelationEF> IssueRelation { get; set; }
        /// <summary>
        /// AssetRelationEF has two asset navigations, Asset and ParentAsset, and without
        /// InverseProperty EF Core could not tell which one this collection belongs to; this one
        /// holds relations whose Asset is this asset.
        /// </summary>
        [InverseProperty(nameof(AssetRelationEF.Asset))]
        public ICollection<AssetRelationEF> AssetRelation { get; set; }

        /// <summary>
        /// Holds relations in which this asset is the ParentAsset.
        /// </summary>
        [InverseProperty(nameof(AssetRelationEF.ParentAsset))]
        public ICollection<AssetRelationEF> AssetRelationParent { get; set; }

        /// <summary>
        /// A stored flag independent of UsedById; nothing in this class keeps the two in step.
        /// </summary>
        public bool Assigned { get; set; }
        public string DisplayValue { get; set; }
        public string CreatedBy { get; set; }

        public Guid? CreatedByUserId { get; set; }

        /// <summary>
        /// Created and updated dates are non-nullable and hold DateTime.MinValue until set, while
        /// RemovedDate stays null until set.
        /// </summary>
        public DateTime CreatedDate { get; set; }

        public string UpdatedBy { get; set; }

        public Guid? UpdatedByUserId { get; set; }

        public DateTime UpdatedDate { get; set; }

        public string RemovedBy { get; set; }

        public Guid? RemovedByUserId { get; set; }

        public UserIdentityEF CreatedByUser { get; set; }
        public UserIdentityEF RemovedByUser { get; set; }
        public UserIdentityEF UpdatedByUser { get; set; }
        public DateTime? RemovedDate { get; set; }

        public DateTime? LoanEndDate { get; set; }
    }
}
