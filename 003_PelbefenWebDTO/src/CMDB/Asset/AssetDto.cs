/*
 * Carries the full asset record: descriptive text fields, nullable dates and amounts, audit
 * fields, and lists of attachments, guarantors and attribute values. Most related entities appear
 * twice, as a nullable Guid and as the matching DTO, and the two can be set separately. It derives
 * from BaseDto and redeclares CreatedBy and UpdatedBy with new. Non-nullable members such as Id,
 * AssetTypeId, AutoNumber and the audit dates fall back to their type defaults when not set.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Core.LocationStructure;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.DomainController;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.CMDB.AssetState;
using System.Dynamic;

using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Product;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Organization;

namespace Pelbefen.Web.DTO.CMDB.Asset
{
	public class AssetDto : BaseDto
	{
		public Guid Id { get; set; }
		/// <summary>
		/// AssetTypeId is not nullable, so an asset with no type set carries Guid.Empty, while the
		/// AssetType object beside it stays null until assigned.
		/// </summary>
		public Guid AssetTypeId { get; set; }
		public AssetCITypeDto AssetType { get; set; }
		public string Name { get; set; }
		public string DNSName { get; set; }
		public string Description { get; set; }
		public string InventoryNo { get; set; }
		public string FinancialInventoryNo { get; set; }
		public string Vendor { get; set; }
		public string Distributor { get; set; }
		public string SerialNo { get; set; }
		public string PartNo { get; set; }
		public string PurchaseInvoiceNo { get; set; }
		public DateTime? PurchaseDate { get; set; }
		/// <summary>
		/// Net, VAT and gross amounts are three independent nullable floats; nothing in this class
		/// derives one from the others, so they can disagree.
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

		public string DirectoryServiceObjectId { get; set; }

		public string TeamViewerId { get; set; }

		public DateTime? LastReviewDate { get; set; }
		public DateTime? NextReviewDate { get; set; }
		public DateTime? LastSeenDate { get; set; }

		public string Color { get; set; }
		/// <summary>
		/// AutoNumber is a plain int and reads 0 until a value is assigned; DisplayValue is a
		/// separate string and is not built from it here.
		/// </summary>
		public int AutoNumber { get; set; }
		public string DisplayValue { get; set; }

		/// <summary>
		/// In each Id and object pair, either side may be null on its own, so callers should not
		/// assume that a set Id comes with a loaded DTO.
		/// </summary>
		public Guid? ProductId { get; set; }
		public ProductDto Product { get; set; }

		public Guid? LocationStructureId { get; set; }
		public LocationStructureDto LocationStructure { get; set; }

		public Guid? DomainControllerId { get; set; }
		public DomainControllerDto DomainController { get; set; }

		public Guid? AssetStateId { get; set; }
		public AssetStateDto AssetState { get; set; }

		public Guid? UsedById { get; set; }
		public PersonDto UsedBy { get; set; }

		/// <summary>
		/// OldUsedById has no PersonDto beside it, so only the Guid of the earlier user travels
		/// with the asset.
		/// </summary>
		public Guid? OldUsedById { get; set; }

		public Guid? ManagedById { get; set; }
		public PersonDto ManagedBy { get; set; }

		public Guid? AgentId { get; set; }
		public AgentDto Agent { get; set; } // for context ITManager for remote connections

		public Guid? ConfigurationItemId { get; set; }
		public string Department { get; set; }
		public string Location { get; set; }
		public string CostCenter { get; set; }
		public string PhoneNumber { get; set; }

		public Guid? DistributorOrganizationId { get; set; }
		public OrganizationDto DistributorOrganization { get; set; }

		public Guid? OrganizationId { get; set; }
		public OrganizationDto Organization { get; set; }

		public Guid? OrganizationalStructureId { get; set; }
		public OrganizationalStructureDto OrganizationalStructure { get; set; }

		public Guid? LicenseId { get; set; }

		public Guid? LicenseInventoryId { get; set; }


		public Guid? ImageFileResourceId { get; set; }

		/// <summary>
		/// Return and receipt confirmations are each a nullable date plus the Guid of the
		/// confirming person, and both parts can be null independently.
		/// </summary>
		public DateTime? ReturnConfirmationDate { get; set; }
		public Guid? ReturnConfirmationById { get; set; }
		public DateTime? ReceiptConfirmationDate { get; set; }
		public Guid? ReceiptConfirmationById { get; set; }

		/// <summary>
		/// The new modifier hides BaseDto's CreatedBy, so code that holds this object as BaseDto
		/// works with the inherited member and not with this one; the same applies to UpdatedBy.
		/// </summary>
		public new string CreatedBy { get; set; }
		/// <summary>
		/// CreatedDate and UpdatedDate are non-nullable and read DateTime.MinValue when they are
		/// never set.
		/// </summary>
		public DateTime CreatedDate { get; set; }
		public new string UpdatedBy { get; set; }
		public DateTime UpdatedDate { get; set; }

		public DateTime? LiquidatedDate { get; set; }

		public DateTime? ArchivingDate { get; set; }

		public List<FileResourceDto> FileAttachments { get; set; }
		public List<OrganizationDto> Guarantors { get; set; } // it helps to produce (for the protocol) this possible list (outer referencing)

		/// <summary>
		/// AttributeValues has no initializer and stays null until a list is assigned.
		/// </summary>
		public List<AttributeValueDto> AttributeValues { get; set; }
		public DateTime? LoanEndDate { get; set; }


		public string ProgetDeviceId { get; set; }

	}
}
