using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Products;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.Domain.Entities.AssetManagement.Assets
{
	public class Asset: BaseModel, IAttributeModel
	{
		public Guid? AgentId { get; set; }
		public Agent Agent { get; set; }
		public Guid? DirectoryServiceWorkstationId { get; set; }
		public Guid? NetworkHostId { get; set; }
		public Guid? ConfigurationItemId { get; set; }

		/// <summary>
		/// Not tracked in Changes, like the other auto-properties of this class.
		/// </summary>
		public int AutoNumber { get; set; }

		/// <summary>
		/// Optional business/external identifier.
		/// </summary>
		public string ExternalKey { get; set; } = null; // e.g. "Q-1001"
		/// <summary>
		/// Plain auto-property: assignments here are not recorded in Changes.
		/// </summary>
		public string ProgetDeviceId { get; set; }
		public bool Assigned { get; set; }
		public string DisplayValue { get; set; }
		public DateTime? LastSeenDate { get; set; }

		public List<Guid> ServiceCompanies { get; set; } = new List<Guid>();

		/// <summary>
		/// Only ChangeAttribute appends to this list, and nothing in this class clears it. Entries
		/// pile up for the life of the instance.
		/// </summary>
		private List<AttributeChange> changes = new ();
		/// <summary>
		/// Constructor of Asset
		/// </summary>
		public Asset()
		{
			// The id is generated on every construction, so code that materializes an existing row
			// must assign Id afterwards.
			Id = Guid.NewGuid();
			AttributeValues = new List<AssetAttributeValue>();
			ServiceCompanies = new List<Guid>();

		}

		/// <summary>
		/// Changes
		/// </summary>
		public List<AttributeChange> Changes { get { return changes; } }

		/// <summary>
		/// AssetTypeId
		/// </summary>
		public Guid AssetTypeId { get; set; }
		/// <summary>
		/// AssetType
		/// </summary>
		public AssetCITypes.AssetCIType AssetType { get; set; }
		/// <summary>
		/// Name
		/// </summary>
		private string name;
		public string Name
		{
			get { return name; }
			set
			{
				UpdateAttribute(ref name, value, SystemAttributeCode.AssetName);
			}
		}

		/// <summary>
		/// DNSName
		/// </summary>
		private string dnsName;
		public string DNSName
		{
			get { return dnsName; }
			set
			{
				UpdateAttribute(ref dnsName, value, SystemAttributeCode.AssetDNSName);
			}
		}

		/// <summary>
		/// Description
		/// </summary>
		private string description;
		public string Description
		{
			get { return description; }
			set
			{
				UpdateAttribute(ref description, value, SystemAttributeCode.AssetDescription);
			}
		}


		/// <summary>
		/// InventoryNo
		/// </summary>
		private string inventoryNo;
		public string InventoryNo
		{
			get { return inventoryNo; }
			set
			{
				UpdateAttribute(ref inventoryNo, value, SystemAttributeCode.AssetInventoryNo);
			}
		}

		/// <summary>
		/// FiancialInventoryNo
		/// </summary>
		private string financialInventoryNo;
		public string FinancialInventoryNo
		{
			get { return financialInventoryNo; }
			set
			{
				UpdateAttribute(ref financialInventoryNo, value, SystemAttributeCode.AssetFinancialInventoryNo);
			}
		}

		/// <summary>
		/// Vendor
		/// </summary>
		private string vendor;
		public string Vendor
		{
			get { return vendor; }
			set
			{
				UpdateAttribute(ref vendor, value, SystemAttributeCode.AssetVendor);
			}
		}

		/// <summary>
		/// Distributor
		/// </summary>
		private string distributor;
		public string Distributor
		{
			get { return distributor; }
			set
			{
				UpdateAttribute(ref distributor, value, SystemAttributeCode.AssetDistributor);
			}
		}

		/// <summary>
		/// SerialNo
		/// </summary>
		private string serialNo;
		public string SerialNo
		{
			get { return serialNo; }
			set
			{
				UpdateAttribute(ref serialNo, value, SystemAttributeCode.AssetSerialNo);
			}
		}

		/// <summary>
		/// PartNo
		/// </summary>
		private string partNo;
		public string PartNo
		{
			get { return partNo; }
			set
			{
				UpdateAttribute(ref partNo, value, SystemAttributeCode.AssetPartNo);
			}
		}

		/// <summary>
		/// PurchaseInvoiceNo
		/// </summary>
		private string purchaseInvoiceNo;
		public string PurchaseInvoiceNo
		{
			get { return purchaseInvoiceNo; }
			set
			{
				UpdateAttribute(ref purchaseInvoiceNo, value, SystemAttributeCode.AssetPurchaseInvoiceNo);
			}
		}

		/// <summary>
		/// PurchaseDate
		/// </summary>
		private DateTime? purchaseDate;
		public DateTime? PurchaseDate
		{
			get { return purchaseDate; }
			set
			{
				UpdateAttribute(ref purchaseDate, value, SystemAttributeCode.AssetPurchaseDate);
			}
		}

		/// <summary>
		/// PurchaseNetValue
		/// </summary>
		private float? purchaseNetValue;
		public float? PurchaseNetValue
		{
			get { return purchaseNetValue; }
			set
			{
				UpdateAttribute(ref purchaseNetValue, value, SystemAttributeCode.AssetPurchaseNetValue);
			}
		}

		/// <summary>
		/// PurchaseVAT
		/// </summary>
		private float? purchaseVAT;
		public float? PurchaseVAT
		{
			get { return purchaseVAT; }
			set
			{
				UpdateAttribute(ref purchaseVAT, value, SystemAttributeCode.AssetPurchaseVAT);
			}
		}

		/// <summary>
		/// PurchaseGrossValue
		/// </summary>
		private float? purchaseGrossValue;
		public float? PurchaseGrossValue
		{
			get { return purchaseGrossValue; }
			set
			{
				UpdateAttribute(ref purchaseGrossValue, value, SystemAttributeCode.AssetPurchaseGrossValue);
			}
		}

		/// <summary>
		/// IMEINo
		/// </summary>
		private string iMEINo;
		public string IMEINo
		{
			get { return iMEINo; }
			set
			{
				UpdateAttribute(ref iMEINo, value, SystemAttributeCode.AssetIMEINo);
			}
		}

		/// <summary>
		/// IMSINo
		/// </summary>
		private string iMSINo;
		public string IMSINo
		{
			get { return iMSINo; }
			set
			{
				UpdateAttribute(ref iMSINo, value, SystemAttributeCode.AssetIMSINo);
			}
		}

		/// <summary>
		/// IPv4Address
		/// </summary>
		private string iPv4Address;
		public string IPv4Address
		{
			get { return iPv4Address; }
			set
			{
				UpdateAttribute(ref iPv4Address, value, SystemAttributeCode.AssetIPv4Address);
			}
		}

		/// <summary>
		/// MacAddress
		/// </summary>
		private string macAddress;
		public string MacAddress
		{
			get { return macAddress; }
			set
			{
				UpdateAttribute(ref macAddress, value, SystemAttributeCode.AssetMacAddress);
			}
		}

		/// <summary>
		/// Model
		/// </summary>
		private string model;
		public string Model
		{
			get { return model; }
			set
			{
				UpdateAttribute(ref model, value, SystemAttributeCode.AssetModel);
			}
		}

		/// <summary>
		/// ManufactureDate
		/// </summary>
		private DateTime? manufactureDate;
		public DateTime? ManufactureDate
		{
			get { return manufactureDate; }
			set
			{
				UpdateAttribute(ref manufactureDate, value, SystemAttributeCode.AssetManufactureDate);
			}
		}

		/// <summary>
		/// WarrantyExpired
		/// </summary>
		private DateTime? warrantyExpired;
		public DateTime? WarrantyExpired
		{
			get { return warrantyExpired; }
			set
			{
				UpdateAttribute(ref warrantyExpired, value, SystemAttributeCode.AssetWarrantyExpired);
			}
		}

		/// <summary>
		/// ExpiryDate
		/// </summary>
		private DateTime? expiryDate;
		public DateTime? ExpiryDate
		{
			get { return expiryDate; }
			set
			{
				UpdateAttribute(ref expiryDate, value, SystemAttributeCode.AssetExpiryDate);
			}
		}

		/// <summary>
		/// SupportDate
		/// </summary>
		private DateTime? supportDate;
		public DateTime? SupportDate
		{
			get { return supportDate; }
			set
			{
				UpdateAttribute(ref supportDate, value, SystemAttributeCode.AssetSupportDate);
			}
		}

		/// <summary>
		/// LastReviewDate
		/// </summary>
		private DateTime? lastReviewDate;
		public DateTime? LastReviewDate
		{
			get { return lastReviewDate; }
			set
			{
				UpdateAttribute(ref lastReviewDate, value, SystemAttributeCode.AssetLastReviewDate);
			}
		}

		/// <summary>
		/// NextReviewDate
		/// </summary>
		private DateTime? nextReviewDate;
		public DateTime? NextReviewDate
		{
			get { return nextReviewDate; }
			set
			{
				UpdateAttribute(ref nextReviewDate, value, SystemAttributeCode.AssetNextReviewDate);
			}
		}

		/// <summary>
		/// OperatingSystem
		/// </summary>
		private string operatingSystem;
		public string OperatingSystem
		{
			get { return operatingSystem; }
			set
			{
				UpdateAttribute(ref operatingSystem, value, SystemAttributeCode.AssetOperatingSystem);
			}
		}

		/// <summary>
		/// OperatingSystemVersion
		/// </summary>
		private string operatingSystemVersion;
		public string OperatingSystemVersion
		{
			get { return operatingSystemVersion; }
			set
			{
				UpdateAttribute(ref operatingSystemVersion, value, SystemAttributeCode.AssetOperatingSystemVersion);
			}
		}

		/// <summary>
		/// CpuModel
		/// </summary>
		private string cpuModel;
		public string CpuModel
		{
			get { return cpuModel; }
			set
			{
				UpdateAttribute(ref cpuModel, value, SystemAttributeCode.AssetCpuModel);
			}
		}

		/// <summary>
		/// DrectoryServiceObjectId
		/// </summary>
		public string DirectoryServiceObjectId { get; set; }  // (ObjectGUID)

		/// <summary>
		/// TeamViewerId
		/// </summary>
		private string teamViewerId;
		public string TeamViewerId
		{
			get { return teamViewerId; }
			set
			{
				UpdateAttribute(ref teamViewerId, value, SystemAttributeCode.AssetTeamViewerId);
			}
		}

		/// <summary>
		/// LocationStructureId
		/// </summary>
		private Guid? locationStructureId;
		public Guid? LocationStructureId
		{
			get { return locationStructureId; }
			set
			{
				UpdateAttribute(ref locationStructureId, value, SystemAttributeCode.AssetLocationStructure);
			}
		}

		/// <summary>
		/// LocationStructure
		/// </summary>
		private LocationStructure locationStructure;
		/// <summary>
		/// Navigation properties are assigned directly and are not tracked. Only the id field of
		/// each pair records changes.
		/// </summary>
		public LocationStructure LocationStructure
		{
			get { return locationStructure; }
			set
			{
				locationStructure = value;
			}
		}

		/// <summary>
		/// OrganizationId
		/// </summary>
		private Guid? organizationId;
		public Guid? OrganizationId
		{
			get { return organizationId; }
			set
			{
				UpdateAttribute(ref organizationId, value, SystemAttributeCode.AssetOrganization);
			}
		}

		/// <summary>
		/// Organization
		/// </summary>
		private Organization organization;
		public Organization Organization
		{
			get { return organization; }
			set
			{
				organization = value;
			}
		}


		/// <summary>
		/// OrganizationalStructureId
		/// </summary>
		private Guid? organizationalStructureId;
		public Guid? OrganizationalStructureId
		{
			get { return organizationalStructureId; }
			set
			{
				UpdateAttribute(ref organizationalStructureId, value, SystemAttributeCode.AssetOrganizationalStructure);
			}
		}

		/// <summary>
		/// OrganizationalStructure
		/// </summary>
		private OrganizationalStructure organizationalStructure;
		public OrganizationalStructure OrganizationalStructure
		{
			get { return organizationalStructure; }
			set
			{
				organizationalStructure = value;
			}
		}


		/// <summary>
		/// Gets or sets the unique identifier of the domain controller associated with this asset.
		/// </summary>
		public Guid? DomainControllerId { get; set; }
		/// <summary>
		/// Gets or sets the domain controller associated with this asset.
		/// </summary>
		public DomainController DomainController { get; set; }


		/// <summary>
		/// AssetStateId
		/// </summary>
		private Guid? assetStateId;
		public Guid? AssetStateId
		{
			get { return assetStateId; }
			set
			{
				UpdateAttribute(ref assetStateId, value, SystemAttributeCode.AssetState);
			}
		}

		/// <summary>
		/// AssetState
		/// </summary>
		private CMDB.AssetState.AssetState assetState;
		public CMDB.AssetState.AssetState AssetState
		{
			get { return assetState; }
			set
			{
				assetState = value;
			}
		}

		/// <summary>
		/// UsedById
		/// </summary>
		private Guid? usedById;
		public Guid? UsedById
		{
			get { return usedById; }
			set
			{
				UpdateAttribute(ref usedById, value, SystemAttributeCode.AssetUsedBy);
			}
		}

		/// <summary>
		/// OldUsedById
		/// </summary>
		public Guid? OldUsedById { get; set; }

		/// <summary>
		/// UsedByAssignmentDate
		/// </summary>
		public DateTime? UsedByAssignmentDate { get; set; }

		/// <summary>
		/// UsedBy
		/// </summary>
		private Person usedBy;
		public Person UsedBy
		{
			get { return usedBy; }
			set
			{
				usedBy = value;
			}
		}

		/// <summary>
		/// LiquidatedById
		/// </summary>
		private Guid? liquidatedById;
		public Guid? LiquidatedById
		{
			get { return liquidatedById; }
			set
			{
				UpdateAttribute(ref liquidatedById, value, SystemAttributeCode.AssetLiquidatedBy);
			}
		}

		/// <summary>
		/// LiquidatedBy
		/// </summary>
		private Person liquidatedBy;
		public Person LiquidatedBy	
		{
			get { return liquidatedBy; }
			set
			{
				liquidatedBy = value;
			}
		}


		/// <summary>
		/// ReceiptConfirmationById
		/// </summary>
		private Guid? receiptConfirmationById;
		public Guid? ReceiptConfirmationById
		{
			get { return receiptConfirmationById; }
			set
			{
				this.UpdateAttribute(ref receiptConfirmationById, value, SystemAttributeCode.AssetReceiptConfirmationBy);
			}
		}

		/// <summary>
		/// ReceiptConfirmationBy
		/// </summary>
		private Person receiptConfirmationBy;
		public Person ReceiptConfirmationBy
		{
			get { return receiptConfirmationBy; }
			set
			{
				receiptConfirmationBy = value;
			}
		}


		/// <summary>
		/// ReturnConfirmationById
		/// </summary>
		private Guid? returnConfirmationById;
		public Guid? ReturnConfirmationById
		{
			get { return returnConfirmationById; }
			set
			{
				UpdateAttribute(ref returnConfirmationById, value, SystemAttributeCode.AssetReturnConfirmationBy);
			}
		}

		/// <summary>
		/// ReturnConfirmationBy
		/// </summary>
		private Person returnConfirmationBy;
		public Person ReturnConfirmationBy
		{
			get { return returnConfirmationBy; }
			set
			{
				returnConfirmationBy = value;
			}
		}


		/// <summary>
		/// ArchivingById
		/// </summary>
		private Guid? archivingById;
		public Guid? ArchivingById
		{
			get { return archivingById; }
			set
			{
				UpdateAttribute(ref archivingById, value, SystemAttributeCode.AssetArchivingBy);
			}
		}

		/// <summary>
		/// ArchivingBy
		/// </summary>
		private Person archivingBy;
		public Person ArchivingBy
		{
			get { return archivingBy; }
			set
			{
				archivingBy = value;
			}
		}

		/// <summary>
		/// ManagedById
		/// </summary>
		private Guid? managedById;
		public Guid? ManagedById
		{
			get { return managedById; }
			set
			{
				UpdateAttribute(ref managedById, value, SystemAttributeCode.AssetManagedBy);
			}
		}

		/// <summary>
		/// ManagedBy
		/// </summary>
		private Person managedBy;
		public Person ManagedBy
		{
			get { return managedBy; }
			set
			{
				managedBy = value;
			}
		}	
		

		/// <summary>
		/// Gets or sets the primary color associated with the attribute value.
		/// </summary>
		private string color;
		public string Color
		{
			get { return color; }
			set { UpdateAttribute(ref color, value, SystemAttributeCode.AssetColor); }
		}

		/// <summary>
		/// Gets or sets the department associated with the asset.
		/// </summary>
		private string department;
		public string Department
		{
			get { return department; }
			set { UpdateAttribute(ref department, value, SystemAttributeCode.AssetDepartment); }
		}

		/// <summary>
		/// Gets or sets the location associated with the attribute value.
		/// </summary>
		private string location;
		public string Location
		{
			get { return location; }
			set { UpdateAttribute(ref location, value, SystemAttributeCode.AssetLocation); }
		}

		/// <summary>
		/// Gets or sets the cost center associated with this asset.
		/// </summary>
		private string costCenter;
		public string CostCenter
		{
			get { return costCenter; }
			set { UpdateAttribute(ref costCenter, value, SystemAttributeCode.AssetCostCenter); }
		}

		/// <summary>
		/// Gets or sets the phone number associated with the attribute instance.
		/// </summary>
		private string phoneNumber;
		public string PhoneNumber
		{
			get { return phoneNumber; }
			set { UpdateAttribute(ref phoneNumber, value, SystemAttributeCode.AssetPhoneNumber); }
		}

		/// <summary>
		/// Gets or sets the unique identifier for the distributor organization associated with the attribute value.
		/// </summary>
		private Guid? distributorOrganizationId;
		public Guid? DistributorOrganizationId
		{
			get { return distributorOrganizationId; }
			set { UpdateAttribute(ref distributorOrganizationId, value, SystemAttributeCode.AssetDistributorOrganization); }
		}

		/// <summary>
		/// Gets or sets the unique identifier of the associated image file resource.
		/// </summary>
		private Guid? imageFileResourceId;
		public Guid? ImageFileResourceId
		{
			get { return imageFileResourceId; }
			set { UpdateAttribute(ref imageFileResourceId, value, SystemAttributeCode.AssetImage); }
		}


		/// <summary>
		/// ProductId
		/// </summary>
		private Guid? productId;
		public Guid? ProductId
		{
			get { return productId; }
			set
			{
				UpdateAttribute(ref productId, value, SystemAttributeCode.AssetProduct);
			}
		}

		/// <summary>
		/// Product
		/// </summary>
		private Product product;
		public Product Product
		{
			get { return product; }
			set
			{
				product = value;
			}
		}


		/// <summary>
		/// LicenseId
		/// </summary>
		private Guid? licenseId;
		public Guid? LicenseId
		{
			get { return licenseId; }
			set
			{
				UpdateAttribute(ref licenseId, value, SystemAttributeCode.AssetLicense);
			}
		}

		/// <summary>
		/// License
		/// </summary>
		private License license;
		public License License
		{
			get { return license; }
			set
			{
				license = value;
			}
		}


		/// <summary>
		/// WarehouseId
		/// </summary>
		public Guid? WarehouseId { get; set; }

		/// <summary>
		/// WarehouseInventoryLocationId
		/// </summary>
		public Guid? WarehouseInventoryLocationId { get; set; }

		/// <summary>
		/// LastPhysicalInventoryId
		/// </summary>
		public Guid? LastPhysicalInventoryId { get; set; }

		/// <summary>
		/// LicenseInventoryId
		/// </summary>
		public Guid? LicenseInventoryId { get; set; }

		/// <summary>
		/// ArchivingDate
		/// </summary>
		public DateTime? ArchivingDate { get; set; }

		/// <summary>
		/// LiquidatedDate
		/// </summary>
		public DateTime? LiquidatedDate { get; set; }

		/// <summary>
		/// ReceiptConfirmationDate
		/// </summary>
		public DateTime? ReceiptConfirmationDate { get; set; }

		/// <summary>
		/// ReturnConfirmationDate
		/// </summary>
		public DateTime? ReturnConfirmationDate { get; set; }


		/// <summary>
		/// LoanEndDate
		/// </summary>
		private DateTime? loanEndDate;
		public DateTime? LoanEndDate
		{
			get { return loanEndDate; }
			set { UpdateAttribute(ref loanEndDate, value, SystemAttributeCode.AssetLoanEndDate); }
		}






		/// <summary>
		/// Gets or sets the collection of attribute values associated with this asset.
		/// </summary>
		public List<AssetAttributeValue> AttributeValues { get; set; }

		/// <summary>
		/// ConfigurationItemRelationChildConfigurationItem
		/// </summary>
		public List<CIRelation> ConfigurationItemRelationChildConfigurationItem { get; set; }

		/// <summary>
		/// ConfigurationItemRelationParentConfigurationItem
		/// </summary>
		public List<CIRelation> ConfigurationItemRelationParentConfigurationItem { get; set; }

		/// <summary>
		/// IssueRelation
		/// </summary>
		public List<IssueRelation> IssueRelation { get; set; }

		/// <summary>
		/// FileAttachments
		/// </summary>
		public List<FileResource> FileAttachments { get; set; }

		/// <summary>
		/// Gets or sets the collection of organizations that act as guarantors.
		/// </summary>
		public List<Organization> Guarantors { get; set; }

		/// <summary>
		/// CreatedBy
		/// </summary>
		public string CreatedBy { get; set; }

		/// <summary>
		/// CreatedByUserId
		/// </summary>
		public Guid? CreatedByUserId { get; set; }

		/// <summary>
		/// CreatedByUser
		/// </summary>
		public UserIdentity CreatedByUser { get; set; }

		/// <summary>
		/// CreatedDate
		/// </summary>
		public DateTime CreatedDate { get; set; }

		/// <summary>
		/// UpdatedBy
		/// </summary>
		public string UpdatedBy { get; set; }

		/// <summary>
		/// UpdatedByUserId
		/// </summary>
		public Guid? UpdatedByUserId { get; set; }

		/// <summary>
		/// UpdatedByUser
		/// </summary>
		public UserIdentity UpdatedByUser { get; set; }

		/// <summary>
		/// UpdatedDate
		/// </summary>
		public DateTime UpdatedDate { get; set; }

		/// <summary>
		/// RemovedBy
		/// </summary>
		public string RemovedBy { get; set; }

		/// <summary>
		/// RemovedByUserId
		/// </summary>
		public Guid? RemovedByUserId { get; set; }

		/// <summary>
		/// RemovedByUser
		/// </summary>
		public UserIdentity RemovedByUser { get; set; }

		/// <summary>
		/// RemovedDate
		/// </summary>
		public DateTime? RemovedDate { get; set; }

		/// <summary>
		/// Updates the specified attribute value for this asset based on the provided attribute definition and DTO.
		/// </summary>
		/// <remarks>This method performs updates on system fields of an Asset, and it also handles updates to Attributes.
		/// Warning!!! <see cref="AssetAttributeValue.DralaDexId"/> must not be changed Ids can, but not the <see cref="AssetAttributeValue.DralaDexId"/></remarks>
		/// <param name="attributeDefinition">The attribute definition describing the type and metadata of the attribute to update. Cannot be null.</param>
		/// <param name="a">The data transfer object containing the new value and related information for the attribute to update. Cannot be
		/// null.</param>
		public void UpdateAttributeValue(AttributeDefinition attributeDefinition,
			AttributeValueForManipulationDto a)
		{
			// Dispatch is by system attribute code first. Only when no code matches does the
			// control type and data type of the definition decide how custom values are stored.
			var code = attributeDefinition.SystemAttributeCode;
			string? oldValue = null;

			if (code == SystemAttributeCode.AssetName)
			{
				Name = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetDescription)
			{
				Description = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetInventoryNo)
			{
				InventoryNo = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetFinancialInventoryNo)
			{
				FinancialInventoryNo = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetVendor)
			{
				Vendor = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetDistributor)
			{
				Distributor = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetSerialNo)
			{
				SerialNo = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetPartNo)
			{
				PartNo = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetPurchaseInvoiceNo)
			{
				PurchaseInvoiceNo = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetPurchaseDate)
			{
				PurchaseDate = a.DateTimeValue;
			}
			else if (code == SystemAttributeCode.AssetPurchaseNetValue)
			{
				// The numeric value is narrowed to float, so precision beyond about 7 significant
				// digits is lost before the comparison and the stored value.
				PurchaseNetValue = (float?)a.NumericValue;
			}
			else if (code == SystemAttributeCode.AssetPurchaseVAT)
			{
				PurchaseVAT = (float?)a.NumericValue;
			}
			else if (code == SystemAttributeCode.AssetPurchaseGrossValue)
			{
				PurchaseGrossValue = (float?)a.NumericValue;
			}
			else if (code == SystemAttributeCode.AssetIMEINo)
			{
				IMEINo = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetIMSINo)
			{
				IMSINo = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetIPv4Address)
			{
				IPv4Address = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetMacAddress)
			{
				MacAddress = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetColor)
			{
				Color = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetModel)
			{
				Model = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetManufactureDate)
			{
				ManufactureDate = a.DateTimeValue;
			}
			else if (code == SystemAttributeCode.AssetWarrantyExpired)
			{
				WarrantyExpired = a.DateTimeValue;
			}
			else if (code == SystemAttributeCode.AssetExpiryDate)
			{
				ExpiryDate = a.DateTimeValue;
			}
			else if (code == SystemAttributeCode.AssetSupportDate)
			{
				SupportDate = a.DateTimeValue;
			}
			else if (code == SystemAttributeCode.AssetLastReviewDate)
			{
				LastReviewDate = a.DateTimeValue;
			}
			else if (code == SystemAttributeCode.AssetNextReviewDate)
			{
				NextReviewDate = a.DateTimeValue;
			}
			else if (code == SystemAttributeCode.AssetUsedBy)
			{
				// The assignment date is stamped with the current UTC time only when a different
				// non-null user is given; the same user keeps the existing date. Clearing the user clears
				// the date. OldUsedById is not touched here.
				if (UsedById != a.IdValue)
					UsedByAssignmentDate = (DateTime?)(a.IdValue != null ? DateTime.UtcNow : null);
				UsedById = a.IdValue;
			}
			else if (code == SystemAttributeCode.AssetReceiptConfirmationBy)
			{
				ReceiptConfirmationById = a.IdValue;
			}
			else if (code == SystemAttributeCode.AssetReturnConfirmationBy)
			{
				ReturnConfirmationById = a.IdValue;
			}
			else if (code == SystemAttributeCode.AssetManagedBy)
			{
				ManagedById = a.IdValue;
			}
			else if (code == SystemAttributeCode.AssetState)
			{
				AssetStateId = a.IdValue;
			}
			else if (code == SystemAttributeCode.AssetDNSName)
			{
				DNSName = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetOrganization)
			{
				OrganizationId = a.IdValue;
			}
			else if (code == SystemAttributeCode.AssetOrganizationalStructure ||
			         code == SystemAttributeCode.CIOrganizationalStructure)
			{
				OrganizationalStructureId = a.IdValue;
			}
			else if (code == SystemAttributeCode.AssetLocationStructure ||
			         code == SystemAttributeCode.CILocationStructure)
			{
				LocationStructureId = a.IdValue;
			}
			else if (code == SystemAttributeCode.AssetTeamViewerId)
			{
				TeamViewerId = a.StringValue;
			}

			// User and Hardware properties
			else if (code == SystemAttributeCode.AssetDepartment)
			{
				Department = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetLocation)
			{
				Location = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetCostCenter)
			{
				CostCenter = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetPhoneNumber)
			{
				PhoneNumber = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetDistributorOrganization)
			{
				DistributorOrganizationId = a.IdValue;
			}
			else if (code == SystemAttributeCode.AssetImage)
			{
				ImageFileResourceId = a.IdValue;
			}
			else if (code == SystemAttributeCode.AssetProduct)
			{
				ProductId = a.IdValue;
			}
			else if (code == SystemAttributeCode.AssetLicense)
			{
				LicenseId = a.IdValue;
			}
			else if (code == SystemAttributeCode.AssetOperatingSystem)
			{
				OperatingSystem = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetOperatingSystemVersion)
			{
				OperatingSystemVersion = a.StringValue;
			}
			else if (code == SystemAttributeCode.AssetCpuModel)
			{
				CpuModel = a.StringValue;
			}

			// Attachments
			else if (code == SystemAttributeCode.AssetAttachments)
			{
				// Attachments and guarantors bypass the change history. Their sync methods do not
				// call ChangeAttribute.
				UpdateAttachments(a.IdValueList);
			}

			// Other
			else if (code == SystemAttributeCode.AssetLoanEndDate)
			{
				LoanEndDate = a.DateTimeValue;
			}

			// Guarantors
			else if (code == SystemAttributeCode.AssetGuarantors)
			{
				UpdateGuarantors(a.IdValueList);
			}

			// Custom Attribute values
			else if (attributeDefinition.ControlType != AttributeControlType.SingleSelect && // is not a form control
				attributeDefinition.ControlType != AttributeControlType.MultiSelect) // is not a collection
			{

				// A new value object is created here but is not yet in AttributeValues. The Exists
				// check below decides whether to add it and record an Add, or to record an Update
				// against the old text.
				var existing = AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId) ?? new AssetAttributeValue { Id = Guid.NewGuid(), DralaDexId = DralaDexId };
				// The old value is rendered with the same priority as the new one: bit, date,
				// dictionary id, numeric, decimal, then string. The first non-null field wins, so
				// both sides of the change entry compare like with like.
				oldValue = existing.BitValue != null ? existing.BitValue.ToString() :
					existing.DateTimeValue != null ?
					existing.DateTimeValue.ToString() :
					existing.DictionaryValueId != null ?
					existing.DictionaryValueId.ToString() :
					existing.NumericValue != null ?
					existing.NumericValue.ToString() :
					existing.DecimalValue != null ?
					existing.DecimalValue.ToString() :
					existing.StringValue != null ?
					existing.StringValue.ToString() : null;

				existing.BitValue = a.BitValue;
				existing.AttributeId = a.AttributeId;
				existing.DataType = (AttributeDataType)a.DataType;
				existing.DateTimeValue = a.DateTimeValue;
				existing.DictionaryValueId = a.DictionaryValueId;
				existing.NumericValue = a.NumericValue;
				existing.DecimalValue = a.DecimalValue;
				existing.StringValue = a.StringValue;
				var newValue = a.BitValue != null ? a.BitValue.ToString() :
					a.DateTimeValue != null ?
					a.DateTimeValue.ToString() :
					a.DictionaryValueId != null ?
					a.DictionaryValueId.ToString() :
					a.NumericValue != null ?
					a.NumericValue.ToString() :
					a.DecimalValue != null ?
					a.DecimalValue.ToString() :
					a.StringValue != null ?
					a.StringValue.ToString() : null;
				// StringValue is overwritten with the rendered text of whichever typed field was
				// set. For example, a NumericValue of 5 with a null BitValue and DateTimeValue
				// leaves StringValue as "5". The string column therefore always mirrors the
				// effective value.
				existing.StringValue = newValue;

				if (!AttributeValues.Exists(c => c.AttributeId == a.AttributeId))
				{
					AttributeValues.Add(existing);
					this.AddAttribute(newValue, attributeDefinitionId: attributeDefinition.Id);
				}
				else
				{
					// oldValue is a local copy, so the ref write-back only updates the local
					// variable. The stored value was already replaced by the assignments above.
					// This call is made only to append an Update entry when the rendered text
					// differs.
					this.UpdateAttribute(ref oldValue, newValue, attributeDefinitionId: attributeDefinition.Id);
				}
			}
			else if (attributeDefinition.DataType == AttributeDataType.DictionaryValue)
			{
				// The values to remove are captured before any are added. New entries added in the
				// loop below match the incoming list, so they can never appear in this removal
				// set.
				var currentValues = AttributeValues.Where(c => c.AttributeId == a.AttributeId &&
				                                               !(a.DictionaryValueIds ?? new List<Guid>()).Any(y =>
					                                               c.DictionaryValueId == y))
					.ToList();

				// A null DictionaryValueIds is treated as empty, which removes every existing
				// selection for this attribute. Duplicate ids in the input yield one entry,
				// because the second pass finds the first one already present.
				foreach (var id in (a.DictionaryValueIds ?? new List<Guid>()))
				{
					var existing = AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId && c.DictionaryValueId == id) ?? new AssetAttributeValue { Id = Guid.NewGuid(), DralaDexId = DralaDexId };
					existing.AttributeId = a.AttributeId;
					existing.DataType = (AttributeDataType)a.DataType;
					existing.DictionaryValueId = id;
					var addedValue = id.ToString();

					if (!AttributeValues.Any(c => c.AttributeId == a.AttributeId && c.DictionaryValueId == id))
					{
						AttributeValues.Add(existing);
						this.AddAttribute(addedValue, attributeDefinitionId: attributeDefinition.Id);
					}
				}


				foreach (var val in currentValues)
				{
					var removed = val.DictionaryValueId?.ToString();
					AttributeValues.Remove(val);
					this.RemoveAttribute(removed, attributeDefinitionId: attributeDefinition.Id);
				}
			}
			else if (attributeDefinition.DataType == AttributeDataType.String)
			{
				// The same add/remove diff as the dictionary branch, keyed by the string value
				// instead of the dictionary id. Comparison is ordinal and case-sensitive because
				// it uses ==.
				var currentValues = AttributeValues.Where(c => c.AttributeId == a.AttributeId &&
				                                               !(a.StringValueList ?? new List<string>()).Any(y =>
					                                               y == c.StringValue))
					.ToList();

				// A null StringValueList clears all strings for this attribute. A repeated string
				// is added only once.
				foreach (var val in (a.StringValueList ?? new List<string>()))
				{
					var existing = AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId && c.StringValue == val) ?? new AssetAttributeValue { Id = Guid.NewGuid(), DralaDexId = DralaDexId };
					existing.AttributeId = a.AttributeId;
					existing.DataType = (AttributeDataType)a.DataType;
					existing.StringValue = val;
					var addedValue = val;

					if (!AttributeValues.Any(c => c.AttributeId == a.AttributeId && c.StringValue == val))
					{
						AttributeValues.Add(existing);
						this.AddAttribute(addedValue, attributeDefinitionId: attributeDefinition.Id);
					}
				}


				foreach (var val in currentValues)
				{
					var removed = val.StringValue;
					AttributeValues.Remove(val);
					this.RemoveAttribute(removed, attributeDefinitionId: attributeDefinition.Id);
				}
			}
		}

		/// <summary>
		/// Updates the collection of file attachments to match the specified set of attachment identifiers.
		/// </summary>
		/// <remarks>FileResources are not being deleted anywhere within the program! The files will still
		/// exist in the repository afterwards.</remarks>
		/// <param name="attachmentIds">A collection of unique identifiers representing the file attachments to include. Any attachments not present in
		/// this collection will be removed; any new identifiers will be added.</param>
		public void UpdateAttachments(IEnumerable<Guid> attachmentIds)
		{
			if (FileAttachments is null) FileAttachments = new();
			// Both sets are computed before the list is changed, so removing items does not
			// disturb the enumeration. The input is enumerated several times, so a lazy sequence
			// is evaluated again on each pass. A null attachmentIds throws.
			var toAdd = attachmentIds.Where(i => !FileAttachments.Any(d => d.Id == i)).ToList();
			var toRemove = FileAttachments.Where(d => !attachmentIds.Any(i => d.Id == i)).ToList();

			foreach (var id in toAdd)
			{
				// Only an object carrying the id is added. Other fields of the file resource stay
				// unset on this instance.
				FileAttachments.Add(new FileResource(){ Id = id });
			}
			foreach (var att in toRemove)
			{
				FileAttachments.Remove(att);
			}
		}
		// AssetGuarantors
		/// <summary>
		/// Updates the list of guarantors to match the specified collection of organization IDs.
		/// </summary>
		/// <remarks>Organizations from assets are not being deleted anywhere within the program! The organization will still
		/// exist in the repository afterwards.</remarks>
		/// <param name="guarantorIds">A collection of organization IDs representing the guarantors to be added or removed. Any IDs not present in
		/// this collection will be removed from the guarantors list; any new IDs will be added.</param>
		public void UpdateGuarantors(IEnumerable<Guid> guarantorIds)
		{
			if (Guarantors is null) Guarantors = new();
			// Same diff as for attachments. New guarantors are organization objects holding only
			// an id, and a null guarantorIds throws.
			var toAdd = guarantorIds.Where(i => !Guarantors.Any(d => d.Id == i)).ToList();
			var toRemove = Guarantors.Where(d => !guarantorIds.Any(i => d.Id == i)).ToList();

			foreach (var id in toAdd)
			{
				Guarantors.Add(new Organization() { Id = id });
			}
			foreach (var org in toRemove)
			{
				Guarantors.Remove(org);
			}
		}

		/// <summary>
		/// Iterates all Attribute values. If any of those values are choice-based (As in Dictionary, Enum, Multi-Dictionary, Tags, Multi-Tags) it maps all ids to that Asset's AttributeValuesList
		/// </summary>
		public void MapDictionaryAttributes()
		{
			if (AttributeValues != null)
			{
				// Each entry must have Attribute loaded, or the ControlType access throws. Both
				// queries run before any item is added or removed, so the collapsed entries built
				// below are not picked up again.
				var multiDictionaryAttributes = AttributeValues.Where(x =>
						(x.Attribute.ControlType == AttributeControlType.SingleSelect ||
						 x.Attribute.ControlType == AttributeControlType.MultiSelect) &&
						x.DataType == AttributeDataType.DictionaryValue)
					.Select(x => x.AttributeId).Distinct().ToList();
				var currentDictionary = AttributeValues.Where(x =>
					(x.Attribute.ControlType == AttributeControlType.SingleSelect ||
					 x.Attribute.ControlType == AttributeControlType.MultiSelect) &&
					x.DataType == AttributeDataType.DictionaryValue).ToList();

				foreach (var attId in multiDictionaryAttributes)
				{
					// Collapses the one-row-per-selection entries into a single entry per
					// attribute, with all ids in DictionaryValueIds. The ids are read before the
					// original rows are removed. A row with a null DictionaryValueId throws on
					// .Value.
					AssetAttributeValue c = new AssetAttributeValue
					{
						Id = Guid.NewGuid(),
						DralaDexId = DralaDexId,
						AttributeId = attId,
						Attribute = AttributeValues.Where(x => x.AttributeId == attId).FirstOrDefault()?.Attribute,
						DictionaryValueIds = AttributeValues.Where(x => x.AttributeId == attId)
							.Select(x => x.DictionaryValueId.Value).ToList()
					};
					// Attribute comes from a row of the same attribute id, and the grouping above
					// guarantees such a row exists. This keeps the access from failing on null.
					c.DataType = c.Attribute.DataType;
					AttributeValues.Add(c);
				}

				foreach (var c in currentDictionary)
				{
					AttributeValues.Remove(c);
				}

				// This runs after the dictionary rows were replaced, and the new collapsed rows
				// have Dictionary type, so they do not match here.
				var multiStringArrayAttributes = AttributeValues.Where(x =>
						(x.Attribute.ControlType == AttributeControlType.SingleSelect ||
						 x.Attribute.ControlType == AttributeControlType.MultiSelect) &&
						x.DataType == AttributeDataType.String)
					.Select(x => x.AttributeId).Distinct().ToList();
				var currentStringArrayAttributes = AttributeValues.Where(x =>
						(x.Attribute.ControlType == AttributeControlType.SingleSelect ||
						 x.Attribute.ControlType == AttributeControlType.MultiSelect) &&
						x.DataType == AttributeDataType.String)
					.ToList();

				foreach (var attId in multiStringArrayAttributes)
				{
					// Gathers every string row for this attribute into StringValueList, in list
					// order, before those rows are removed below.
					AssetAttributeValue c = new AssetAttributeValue
					{
						Id = Guid.NewGuid(),
						DralaDexId = DralaDexId,
						AttributeId = attId,
						Attribute = AttributeValues.Where(x => x.AttributeId == attId).FirstOrDefault()?.Attribute,
						StringValueList = AttributeValues.Where(x => x.AttributeId == attId)
							.Select(x => x.StringValue).ToList()
					};
					c.DataType = c.Attribute.DataType;
					AttributeValues.Add(c);
				}
				foreach (var c in currentStringArrayAttributes)
				{
					AttributeValues.Remove(c);
				}
			}
		}

		/// <summary>
		/// Records the removal of a value.
		/// </summary>
		private bool RemoveAttribute<T>(T val, Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
		{
			// Removal is recorded as a change from default to the removed value. With reference
			// types default is null, so the null/non-null test above always sees a difference and
			// records the entry, unless the removed value is itself null.
			T previous = default;
			return ChangeAttribute(ref previous, val, AttributeChangeType.Delete, systemAttributeCode, attributeDefinitionId);
		}

		/// <summary>
		/// Records the addition of a value.
		/// </summary>
		private bool AddAttribute<T>(T val, Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
		{
			// Same pattern as removal: starting from default means any non-null added value is
			// recorded as a change of type Add.
			T previous = default;
			return ChangeAttribute(ref previous, val, AttributeChangeType.Create, systemAttributeCode, attributeDefinitionId);
		}

		/// <summary>
		/// Sets the value and records the change when it differs from the previous one.
		/// </summary>
		private bool UpdateAttribute<T>(ref T oldValue, T newValue, Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
		{
			// The ref parameter lets the property setters pass their backing field, so the
			// comparison and the assignment happen in one call. A setter that assigned the field
			// directly would skip the change history.
			return ChangeAttribute(ref oldValue, newValue, AttributeChangeType.Update, systemAttributeCode, attributeDefinitionId);
		}

		/// <summary>
		/// Adds an entry to <see cref="Changes"/> and assigns the new value if the values differ.
		/// </summary>
		private bool ChangeAttribute<T>(ref T oldValue, T newValue, AttributeChangeType changeType,
			Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
		{
			// A change counts only when exactly one side is null or the values differ by Equals.
			// Setting a field to the value it already holds adds nothing to Changes and returns
			// false. This is why repeated saves of an unchanged form leave the history empty.
			bool changed = (oldValue == null && newValue != null)
			               || (oldValue != null && newValue == null)
			               || (oldValue != null && !oldValue.Equals(newValue));
			if (!changed) return false;

			// Each entry carries either a system attribute code (system fields) or an attribute
			// definition id (custom attributes). The callers in this class never pass both.
			changes.Add(new AttributeChange
			{
				SystemAttributeCode = systemAttributeCode,
				AttributeDefinitionId = attributeDefinitionId,
				PreviousValueText = oldValue?.ToString(),
				ValueText = newValue?.ToString(),
				ChangeType = changeType
			});
			// The field is written only after the change entry is built, so PreviousValueText
			// still holds the old value. Moving this assignment above the Add would record the new
			// value as both previous and current.
			oldValue = newValue;
			return true;
		}
	}
}
