/*
 * Holds a flattened asset row for grids. Where AssetDto nests related DTOs, this class carries
 * their display parts as plain strings, Ids, colors and photo Ids, plus preformatted text such as
 * related assets and organizational structures. Agent is the only nested object, and two
 * dictionaries hold per-key values. Values starts as an empty dictionary, so it can be read or
 * filled without a null check. Relations has no initializer and stays null until it is assigned.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.AgentsInventory;

namespace Pelbefen.Web.DTO.CMDB.Asset
{
	/// <summary>
	/// Light version of AssetDto for Grid (Inline) use
	/// </summary>
	public class AssetGridInlineDto : BaseDto
	{
		public Guid Id { get; set; }
		/// <summary>
		/// The asset type is given here as a name, a full name, an icon string and an icon file Id,
		/// not as a nested type DTO.
		/// </summary>
		public string AssetTypeName { get; set; }
		public string AssetTypeFullName { get; set; }
		public Guid? AssetTypeIconFileResourceId { get; set; }
		public string AssetTypeIcon { get; set; }
		public string Name { get; set; }
		public string DNSName { get; set; }
		public string Description { get; set; }
		public string InventoryNo { get; set; }
		public string FinancialInventoryNo { get; set; }
		public string Vendor { get; set; }
		public string Distributor { get; set; }
		/// <summary>
		/// DistributorOrganization is a string here, while AssetDto holds it as an OrganizationDto;
		/// the free-text Distributor is kept alongside it.
		/// </summary>
		public string DistributorOrganization { get; set; }
		public string SerialNo { get; set; }
		public string PartNo { get; set; }
		public string PurchaseInvoiceNo { get; set; }
		public DateTime? PurchaseDate { get; set; }
		public DateTime? ExpiryDate { get; set; }
		public DateTime? SupportDate { get; set; }

		public float? PurchaseNetValue { get; set; }
		public float? PurchaseVAT { get; set; }
		public float? PurchaseGrossValue { get; set; }
		public string IMEINo { get; set; }
		public string IMSINo { get; set; }

		public string IPv4Address { get; set; }
		public string MacAddress { get; set; }
		public string Model { get; set; }
		public string PhoneNumber { get; set; }



		public DateTime? ManufactureDate { get; set; }
		public DateTime? WarrantyExpired { get; set; }

		public string OperatingSystem { get; set; }
		public string OperatingSystemVersion { get; set; }
		public string CpuModel { get; set; }

		public string TeamViewerId { get; set; }

		public DateTime? LastReviewDate { get; set; }
		public DateTime? NextReviewDate { get; set; }
		public DateTime? LastSeenDate { get; set; }

		/// <summary>
		/// The location structure is flattened into a name, a full name and a territorial code,
		/// with no location structure Id in this class.
		/// </summary>
		public string LocationStructureName { get; set; }
		public string LocationStructureFullName { get; set; }
		public string LocationStructureTerritorialCode { get; set; }
		public string Department { get; set; }
		public string Location { get; set; }
		public string CostCenter { get; set; }

		/// <summary>
		/// The asset state is given as three strings (name, color and system code), so a row can be
		/// shown without loading the state itself.
		/// </summary>
		public string AssetStateName { get; set; }
		public string AssetStateColor { get; set; }
		public string AssetStateSystemCode { get; set; }

		public string Color { get; set; }
		public int AutoNumber { get; set; }

		public string DirectoryServiceWorkstationName { get; set; }

		public bool? DirectoryServiceWorkstationIsActive { get; set; }

		public string ProductName { get; set; }
		public string LicenseName { get; set; }

		public string SoftwareProductName { get; set; }

		public string WarehouseName { get; set; }


		/// <summary>
		/// The people on an asset (used by, managed by, receipt and return confirmation) are each
		/// flattened into an Id, a full name and a photo Id. Some of them also carry logins, and
		/// used by adds an assignment date and a cost center.
		/// </summary>
		public Guid? UsedById { get; set; }
		public Guid? OldUsedById { get; set; }
		public DateTime? UsedByAssignmentDate { get; set; }
		public string UsedByFullName { get; set; }
		public Guid? UsedByPhotoId { get; set; }
		public string UsedByLogins { get; set; }
		public string UsedByCostCenter { get; set; }


		public Guid? ManagedById { get; set; }
		public string ManagedByFullName { get; set; }
		public Guid? ManagedByPhotoId { get; set; }

		public DateTime? ReceiptConfirmationDate { get; set; }
		public Guid? ReceiptConfirmationById { get; set; }
		public string ReceiptConfirmationByFullName { get; set; }
		public Guid? ReceiptConfirmationByPhotoId { get; set; }
		public string ReceiptConfirmationByLogins { get; set; }

		public DateTime? ReturnConfirmationDate { get; set; }
		public Guid? ReturnConfirmationById { get; set; }
		public string ReturnConfirmationByFullName { get; set; }
		public Guid? ReturnConfirmationByPhotoId { get; set; }
		public string ReturnConfirmationByLogins { get; set; }

		public string OrganizationName { get; set; }
		public string OrganizationCode { get; set; }
		/// <summary>
		/// OrganizationalStructuresFormatted and OrganizationalStructureFullName are separate
		/// strings, and neither is derived from the other here.
		/// </summary>
		public string OrganizationalStructuresFormatted { get; set; }

		public string OrganizationalStructureFullName { get; set; }
		public string CreatedBy { get; set; }
		public DateTime CreatedDate { get; set; }
		public string UpdatedBy { get; set; }
		public DateTime UpdatedDate { get; set; }

		/// <summary>
		/// RelatedAssetsFormatted and RelatedAssetsFormattedIds are parallel strings; this class
		/// does not check that their entries line up.
		/// </summary>
		public string RelatedAssetsFormatted { get; set; }
		public string RelatedAssetsFormattedIds { get; set; }

		public DateTime? InventoriedDate { get; set; }
		/// <summary>
		/// ITMAgentId is an int?, while AgentId below is a Guid?, so the two are distinct values
		/// and cannot be swapped for each other.
		/// </summary>
		public int? ITMAgentId { get; set; }

		public string RelationsFormatted { get; set; }

		public Guid? AgentId { get; set; } // saved for quick access no need to refetch it
		public string AllUserAccounts { get; set; } // Concatenated correct string count for allowed and non-allowed each user

		public string AllowedUserAccounts { get; set; } // Concatenated correct string count for allowed users

		public string DisAllowedUserAccounts { get; set; } // Concatenated correct string count for non-allowed users

		public DateTime? LoanEndDate { get; set; }
		public DateTime? LiquidatedDate { get; set; }
		public string LiquidatedByFullName { get; set; }
		/// <summary>
		/// Guarantors is a single string here, whereas AssetDto carries it as a list of
		/// OrganizationDto.
		/// </summary>
		public string Guarantors { get; set; }
		/// <summary>
		/// Agent stays null unless it is set, unlike the Values dictionary that follows it.
		/// </summary>
		public AgentGridInlineDto Agent { get; set; }
		/// <summary>
		/// Values per attribute key
		/// </summary>
		public Dictionary<string, string> Values { get; set; } = new Dictionary<string, string>();
		/// <summary>
		/// Relations per RelationType key
		/// </summary>
		public Dictionary<string, string> Relations { get; set; }

	}
}
