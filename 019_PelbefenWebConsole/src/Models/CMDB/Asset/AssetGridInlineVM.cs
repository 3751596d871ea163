/*
 * Holds one asset row for a grid. The DTO constructor copies the transfer object's fields one by
 * one and turns the confirmation, last-seen, assignment and creation times to local time. It also
 * wraps the person and agent fields in their own inline view models. The parameterless constructor
 * creates empty person and agent objects, so after either constructor those five properties are
 * non-null and views can read their members without checks. Translate runs afterwards and rewrites
 * the custom Values dictionary in place through the translation service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Pelbefen.Shared;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.Asset;

namespace Pelbefen.Web.Console.Models.CMDB.Asset;

public class AssetGridInlineVM : IStyled, IIdentifiable<Guid>, ITranslatable
{
	/// <summary>
	/// Tuple deconstruction assigns the five nested models in one statement. Every other property
	/// keeps its default: Id is Guid.Empty and Values is null, so Translate does nothing for such
	/// an instance.
	/// </summary>
	public AssetGridInlineVM() =>
		(UsedBy, ManagedBy, ReceiptConfirmationBy, ReturnConfirmationBy, Agent) =
			(new PersonInlineGridVM(), new PersonInlineGridVM(),
				new PersonInlineGridVM(),  new PersonInlineGridVM(),
				new AgentGridInlineVM());

	/// <summary>
	/// Expects a non-null dto, which is dereferenced on the first line. Properties are mapped field
	/// for field, with no validation or trimming.
	/// </summary>
	public AssetGridInlineVM(AssetGridInlineDto dto)
	{
		Id = dto.Id;
		AssetTypeId = dto.AssetTypeName;
		AssetTypeFullName = dto.AssetTypeFullName;
		AssetTypeIconFileResourceId = dto.AssetTypeIconFileResourceId;
		AssetTypeIcon = dto.AssetTypeIcon;
		Name = dto.Name;
		DNSName = dto.DNSName;
		Description = dto.Description;
		InventoryNo = dto.InventoryNo;
		FinancialInventoryNo = dto.FinancialInventoryNo;
		Vendor = dto.Vendor;
		Distributor = dto.Distributor;
		DistributorOrganization = dto.DistributorOrganization;
		SerialNo = dto.SerialNo;
		PartNo = dto.PartNo;
		PurchaseInvoiceNo = dto.PurchaseInvoiceNo;
		PurchaseDate = dto.PurchaseDate;
		ExpiryDate = dto.ExpiryDate;
		SupportDate = dto.SupportDate;
		// ToLocalTime treats a value of Unspecified kind as UTC, so these dates are read as UTC.
		// The null-conditional keeps a missing date null instead of throwing. Dates such as
		// PurchaseDate, ExpiryDate and SupportDate above are copied without any conversion.
		ReceiptConfirmationDate = dto.ReceiptConfirmationDate?.ToLocalTime();
		ReturnConfirmationDate = dto.ReturnConfirmationDate?.ToLocalTime();
		PurchaseNetValue = dto.PurchaseNetValue;
		PurchaseGrossValue = dto.PurchaseGrossValue;
		PurchaseVAT = dto.PurchaseVAT;
		IMEINo = dto.IMEINo;
		IMSINo = dto.IMSINo;
		IPv4Address = dto.IPv4Address;
		MacAddress = dto.MacAddress;
		Model = dto.Model;
		PhoneNumber = dto.PhoneNumber;
		ManufactureDate = dto.ManufactureDate;
		WarrantyExpired = dto.WarrantyExpired;
		OperatingSystem = dto.OperatingSystem;
		OperatingSystemVersion = dto.OperatingSystemVersion;
		CpuModel = dto.CpuModel;
		TeamViewerId = dto.TeamViewerId;
		LastReviewDate = dto.LastReviewDate;
		NextReviewDate = dto.NextReviewDate;
		// Same local-time conversion as the confirmation dates; a null LastSeenDate stays null.
		LastSeenDate = dto.LastSeenDate?.ToLocalTime();
		OrganizationName = dto.OrganizationName;
		OrganizationCode = dto.OrganizationCode;
		OrganizationalStructuresFormatted = dto.OrganizationalStructuresFormatted;
		OrganizationalStructureFullName = dto.OrganizationalStructureFullName;
		LocationStructureName = dto.LocationStructureName;
		LocationStructureFullName = dto.LocationStructureFullName;
		LocationStructureTerritorialCode = dto.LocationStructureTerritorialCode;
		LocationStructureId = dto.LocationStructureName;
		Department = dto.Department;
		Location = dto.Location;
		CostCenter = dto.CostCenter;
		// A null UsedById yields an empty person rather than null, so a cell for an unassigned
		// asset renders blank. Only this person carries CostCenter.
		UsedBy = !dto.UsedById.HasValue
			? new PersonInlineGridVM()
			: new PersonInlineGridVM
			{
				Id = dto.UsedById,
				FullName = dto.UsedByFullName,
				PhotoId = dto.UsedByPhotoId,
				Logins = dto.UsedByLogins,
				CostCenter = dto.UsedByCostCenter
			};
		OldUsedById = dto.OldUsedById;
		UsedByAssignmentDate = dto.UsedByAssignmentDate?.ToLocalTime();
		// ManagedBy gets no Logins or CostCenter, so those members stay at their defaults even
		// when a manager is set.
		ManagedBy = !dto.ManagedById.HasValue
			? new PersonInlineGridVM()
			: new PersonInlineGridVM
			{
				Id = dto.ManagedById,
				FullName = dto.ManagedByFullName,
				PhotoId = dto.ManagedByPhotoId
			};
		ReceiptConfirmationBy = !dto.ReceiptConfirmationById.HasValue
			? new PersonInlineGridVM()
			: new PersonInlineGridVM
			{
				Id = dto.ReceiptConfirmationById,
				FullName = dto.ReceiptConfirmationByFullName,
				PhotoId = dto.ReceiptConfirmationByPhotoId,
				Logins = dto.ReceiptConfirmationByLogins
			};
		ReturnConfirmationBy = !dto.ReturnConfirmationById.HasValue
			? new PersonInlineGridVM()
			: new PersonInlineGridVM
			{
				Id = dto.ReturnConfirmationById,
				FullName = dto.ReturnConfirmationByFullName,
				PhotoId = dto.ReturnConfirmationByPhotoId,
				Logins = dto.ReturnConfirmationByLogins
			};
		AssetStateId = dto.AssetStateName;
		AssetStateColor = dto.AssetStateColor;
		AssetStateSystemCode = dto.AssetStateSystemCode;
		// The dictionary reference is shared with the dto, so Translate later changes the dto's
		// values as well.
		Values = dto.Values;
		CreatedBy = dto.CreatedBy;
		// CreatedDate is non-nullable and converted directly. UpdatedDate on the next line is
		// stored with whatever kind it arrived with.
		CreatedDate = dto.CreatedDate.ToLocalTime();
		UpdatedBy = dto.UpdatedBy;
		UpdatedDate = dto.UpdatedDate;
		Color = dto.Color;
		AutoNumber = dto.AutoNumber;
		ProductName = dto.ProductName;
		LicenseName = dto.LicenseName;
		SoftwareProductName = dto.SoftwareProductName;
		WarehouseName = dto.WarehouseName;
		RelatedAssetsFormatted = dto.RelatedAssetsFormatted;
		RelatedAssetsFormattedIds = dto.RelatedAssetsFormattedIds;
		RelationsFormatted = dto.RelationsFormatted;
		InventoriedDate = dto.InventoriedDate;
		ITMAgentId = dto.ITMAgentId;
		Relations = dto.Relations;
		AllUserAccounts = dto.AllUserAccounts;
		AllowedUserAccounts = dto.AllowedUserAccounts;
		DisAllowedUserAccounts = dto.DisAllowedUserAccounts;
		LoanEndDate = dto.LoanEndDate;
		LiquidatedDate = dto.LiquidatedDate;
		LiquidatedByFullName = dto.LiquidatedByFullName;
		Guarantors = dto.Guarantors;
		DirectoryServiceWorkstationIsActive = dto.DirectoryServiceWorkstationIsActive;
		DirectoryServiceWorkstationName = dto.DirectoryServiceWorkstationName;
		// A missing agent yields an empty AgentGridInlineVM, matching what the parameterless
		// constructor produces.
		Agent = dto.Agent != null ? new AgentGridInlineVM(dto.Agent) : new AgentGridInlineVM();
	}

	public Guid Id { get; set; }

	[Display(Name = "Asset type")] public string AssetTypeId { get; set; }

	[Display(Name = "Asset type - full path")]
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
	public string DistributorOrganization { get; set; }
	public string SerialNo { get; set; }
	public string PartNo { get; set; }
	public string PurchaseInvoiceNo { get; set; }
	public DateTime? PurchaseDate { get; set; }
	public DateTime? ExpiryDate { get; set; }
	public DateTime? SupportDate { get; set; }
	public DateTime? ReceiptConfirmationDate { get; set; }
	public DateTime? ReturnConfirmationDate { get; set; }
	/// <summary>
	/// Money amounts are nullable single-precision floats copied as given; no rounding or
	/// recomputation between net, VAT and gross happens here.
	/// </summary>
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
	public string LocationStructureId { get; set; }
	public string Department { get; set; }
	public string Location { get; set; }
	public string CostCenter { get; set; }

	public string Color { get; set; }

	[Display(Name = "Auto number")] public int AutoNumber { get; set; }

	public string AssetStateId { get; set; }
	public string AssetStateSystemCode { get; set; }

	public string AssetStateColor { get; set; }
	public PersonInlineGridVM UsedBy { get; set; }
	public Guid? OldUsedById { get; set; }
	public DateTime? UsedByAssignmentDate { get; set; }
	public PersonInlineGridVM ReceiptConfirmationBy { get; set; }
	public PersonInlineGridVM ReturnConfirmationBy { get; set; }
	public PersonInlineGridVM ManagedBy { get; set; }
	public string OrganizationName { get; set; }
	public string OrganizationCode { get; set; }
	public string OrganizationalStructuresFormatted { get; set; }

	[Display(Name = "Organizational structure - full path")]
	public string OrganizationalStructureFullName { get; set; }

	public string LocationStructureName { get; set; }

	[Display(Name = "Location structure path - full path")]
	public string LocationStructureFullName { get; set; }

	[Display(Name = "Location structure territorial code")]
	public string LocationStructureTerritorialCode { get; set; }


	/// <summary>
	/// Custom values keyed by string. Translate replaces each value but leaves the keys untouched.
	/// </summary>
	public Dictionary<string, string> Values { get; set; }

	[Display(Name = "Product")] public string ProductName { get; set; }

	[Display(Name = "License")] public string LicenseName { get; set; }

	[Display(Name = "License - software product name")]
	public string SoftwareProductName { get; set; }

	[Display(Name = "Warehouse")] public string WarehouseName { get; set; }

	[Display(Name = "Created by")] public string CreatedBy { get; set; }

	[Display(Name = "Created date")] public DateTime CreatedDate { get; set; }

	[Display(Name = "Updated by")] public string UpdatedBy { get; set; }

	[Display(Name = "Updated date")] public DateTime UpdatedDate { get; set; }

	[Display(Name = "Related assets")] public string RelatedAssetsFormatted { get; set; }
	public string RelatedAssetsFormattedIds { get; set; }


	[Display(Name = "Relations")] public string RelationsFormatted { get; set; }

	[Display(Name = "Inventoried date")] public DateTime? InventoriedDate { get; set; }

	[Display(Name = "All user accounts")] public string AllUserAccounts { get; set; }

	[Display(Name = "Allowed user accounts")]
	public string AllowedUserAccounts { get; set; }

	[Display(Name = "Disallowed user accounts")]
	public string DisAllowedUserAccounts { get; set; }

	public DateTime? LoanEndDate { get; set; }

	[Display(Name = "Liquidated date")] public DateTime? LiquidatedDate { get; set; }

	[Display(Name = "Liquidated by")] public string LiquidatedByFullName { get; set; }

	[Display(Name = "Guarantor")] public string Guarantors { get; set; }

	[Display(Name = "Directory service workstation - name")]
	public string DirectoryServiceWorkstationName { get; set; }

	[Display(Name = "Directory service workstation - is active")]
	public bool? DirectoryServiceWorkstationIsActive { get; set; }

	// AGENT
	public AgentGridInlineVM Agent { get; set; }
	/// <summary>
	/// Copied from the dto separately from the Agent object above; the two are not compared.
	/// </summary>
	public int? ITMAgentId { get; set; }

	public Dictionary<string, string> Relations { get; set; }

	/// <summary>
	/// Neither constructor sets Styles, so it stays null until a caller fills it.
	/// </summary>
	public List<string> Styles { get; set; }

	/// <summary>
	/// This is the only step that changes Values after construction, so it must be awaited before
	/// the values are shown.
	/// </summary>
	public async Task Translate(TranslationService translationService)
	{
		// Null Values means there is nothing to translate; an empty dictionary also finishes at
		// once, since the loop has no keys.
		if (Values == null) return;
		foreach (var key in Values.Keys)
		{
			// Each value is awaited in turn, so the service calls run one after another and not in
			// parallel. With three keys, for example, the service is called three times in
			// sequence and each result overwrites the value under its key.
			Values[key] = await translationService.Translate(Values[key]);
		}
	}
}
