/*
 * Applies approved warehouse documents to asset records, one serial number at a time. HandleAsync
 * loads the asset attribute definitions and the auto-number counters once. It then splits each
 * item's newline-separated serial list and dispatches on document type: In creates assets, Out
 * issues them to the recipient, InReturn brings them back, and Move relocates them. Edits to
 * existing assets are followed by history records built from the asset's tracked changes. The
 * counters are kept in fields and advanced in memory for each created asset, so they are only
 * valid after HandleAsync has loaded them.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Services.Warehouse;

public class WarehouseSerialNumberHandler
{
	private readonly DAOContext context;
	private readonly ICallingUserService callingUserService;
	/// <summary>
	/// Read from configuration at the start of HandleAsync, defaulting to -1, and incremented once
	/// for each asset created in this run.
	/// </summary>
	private int globalAssetLastAutoNumber { get; set; }
	/// <summary>
	/// Last auto-number for each asset type, loaded in HandleAsync; types absent from the
	/// dictionary get 0 as their type number.
	/// </summary>
	private Dictionary<Guid, int> assetTypeLastAutoNumbers { get; set; }

	public WarehouseSerialNumberHandler(
		DAOContext context,
		ICallingUserService callingUserService)
	{
		this.context = context;
		this.callingUserService = callingUserService;
	}

	public async Task HandleAsync(WarehouseDocument document, List<WarehouseDocumentItem> documentItems)
	{
		// Unsaved documents (empty Id) and documents not yet Approved leave assets untouched.
		if (document.Id == Guid.Empty || document.Status != WarehouseDocumentStatus.Approved)
			return;

		// Loaded once per call and passed to every history build, rather than queried for each
		// serial number.
		var attributes = (await context.AttributeDefinitionDAORepository.GetAllAsync((int)MHModule.CMDB, (int)BusinessObjectType.Asset, new DataQuery())).Data;

		this.globalAssetLastAutoNumber = await context.Configuration.GetIntValue(ConfigurationKey.LastAssetAutoNumber, -1);
		assetTypeLastAutoNumbers = await context.AssetCITypesRepository.GetAssetCITypeIdLastAutoNumberDictionary();

		foreach (var documentItem in documentItems)
		{
			// The null-conditional comparison is false for null, so items with null or empty
			// serial text are skipped.
			if (documentItem.SerialNumbers?.Length > 0)
			{
				var serialNumbers = WarehouseSerialNumberHelper.Split(documentItem.SerialNumbers);
				foreach (var serialNumber in serialNumbers)
				{
					// Entries equal to "0" neither create nor change any asset.
					if (serialNumber == "0")
						continue;

					if (document.Type == WarehouseDocumentType.In)
					{
						// check if it is an asset
						var assetTypeId = await context.ProductRepository.GetProductAssetTypeId(documentItem.ProductId);
						// Products without an asset type produce no asset on In documents.
						if (assetTypeId != null)
						{
							await AddAsset(serialNumber, document, documentItem, assetTypeId.Value);
						}
					}
					else if (document.Type == WarehouseDocumentType.Out)
					{
						// Issue asset to person
						await IssueAssetFromWarehouse(serialNumber, document, attributes);
					}
					else if (document.Type == WarehouseDocumentType.InReturn)
					{
						// Return asset from person
						await ReturnAssetToWarehouse(serialNumber, document, documentItem, attributes);
					}
					else if (document.Type == WarehouseDocumentType.Move)
					{
						await MoveAsset(serialNumber, document, documentItem, attributes);
					}
				}
			}
		}
	}

	private async Task AddAsset(string serialNumber, WarehouseDocument document, WarehouseDocumentItem documentItem, Guid assetTypeId)
	{
		// If the repository reports the serial number as already present, no asset is created, so
		// receiving the same serial number again does nothing.
		var serialNoExists = await context.AssetRepository.ExistsAssetSerialNo(Guid.Empty, serialNumber);
		if (serialNoExists)
			return;

		var asset = await new AssetBuilder(context)
			.AddAssetType(assetTypeId)
			.BuildAsync();

		asset.SerialNo = serialNumber;
		asset.PurchaseDate = document.InvoiceDate;
		asset.PurchaseInvoiceNo = document.InvoiceNo;
		asset.PurchaseNetValue = (float)documentItem.NetPrice;
		// The (int) cast drops any fraction before the division, so a rate of 23 is stored as
		// 0.23f.
		asset.PurchaseVAT = (int)documentItem.VATRate / 100.0f;
		asset.PurchaseGrossValue = (float)documentItem.GrossPrice;
		asset.ProductId = documentItem.ProductId;
		asset.WarehouseId = document.WarehouseId;
		asset.WarehouseInventoryLocationId = documentItem.WarehouseInventoryLocationId;

		if (documentItem.Product is not null)
		{
			asset.Name = documentItem.Product.Name?.GetText(context.UserLanguage);
		}
		// Falls back to the item's ProductName when there is no product or its name has no text
		// for the user's language.
		if(asset.Name == null || asset.Name.Length == 0)
			asset.Name = documentItem.ProductName;
		asset.Model = await context.ProductRepository.GetProductModel(documentItem.ProductId);
		asset.Vendor = await context.ProductRepository.GetProductVendor(documentItem.ProductId);
		asset.Description = document.Description;
		asset.DistributorOrganizationId = document.SupplierId;
		asset.AssetStateId = await context.AssetStateRepository.GetAssetStateIdByCode(SystemAssetStateCode.InWarehouse);

		// Numbering runs before AddAsync so the saved asset already carries its inventory number.
		await GenerateAutoInventoryNo(asset);
		await new AssetRepositoryService(context, asset).AddAsync();
	}

	private async Task IssueAssetFromWarehouse(string serialNumber, WarehouseDocument document, List<AttributeDefinition> attributes)
	{
		var asset = await context.AssetRepository.GetAssetBySerialNo(serialNumber);
		if (asset == null)
			return;

		// Issuing removes the warehouse placement and assigns the recipient. The inheritance
		// lookups below read document.RecipientId.Value, so any enabled inheritance flag requires
		// a recipient.
		asset.WarehouseId = null;
		asset.WarehouseInventoryLocationId = null;
		asset.UsedById = document.RecipientId;

		if (await context.Configuration.GetBoolValue(ConfigurationKey.InheritingPersonOrgStructureWhenAssigningAssetEnabled))
			asset.OrganizationalStructureId = await this.context.PersonDAORepository.GetFirstOrganizationalStructureId(document.RecipientId.Value);

		if (await context.Configuration.GetBoolValue(ConfigurationKey.InheritingPersonLocStructureWhenAssigningAssetEnabled))
			asset.LocationStructureId = await this.context.PersonDAORepository.GetFirstLocationStructureId(document.RecipientId.Value);

		if (await context.Configuration.GetBoolValue(ConfigurationKey.InheritingPersonLocationWhenAssigningAssetEnabled))
			asset.Location = await this.context.PersonDAORepository.GetFirstPersonLocation(document.RecipientId.Value);

		if (await context.Configuration.GetBoolValue(ConfigurationKey.InheritingPersonCostCenterWhenAssigningAssetEnabled))
			asset.CostCenter = await this.context.PersonDAORepository.GetFirstPersonCostCenter(document.RecipientId.Value);

		asset.AssetStateId = await context.AssetStateRepository.GetAssetStateIdByCode(SystemAssetStateCode.InUse);

		await context.AssetRepository.EditAsync(asset);

		await AddHistory(asset, attributes);
	}

	private async Task ReturnAssetToWarehouse(string serialNumber, WarehouseDocument document, WarehouseDocumentItem documentItem, List<AttributeDefinition> attributes)
	{
		var asset = await context.AssetRepository.GetAssetBySerialNo(serialNumber);
		if (asset == null)
			return;

		asset.WarehouseId = document.WarehouseId;
		asset.WarehouseInventoryLocationId = documentItem.WarehouseInventoryLocationId;
		asset.UsedById = null;

		// Organizational and location structures are cleared on return only when inheritance is on
		// and the matching return-to flag is off. Location and cost center are cleared whenever
		// their inheritance is on.
		if (await context.Configuration.GetBoolValue(ConfigurationKey.InheritingPersonOrgStructureWhenAssigningAssetEnabled)
			&& !await context.Configuration.GetBoolValue(ConfigurationKey.AssetsReturnToOrgStructureEnabled))
			asset.OrganizationalStructureId = null;

		if (await context.Configuration.GetBoolValue(ConfigurationKey.InheritingPersonLocStructureWhenAssigningAssetEnabled)
			&& !await context.Configuration.GetBoolValue(ConfigurationKey.AssetsReturnToLocStructureEnabled))
			asset.LocationStructureId = null;

		if (await context.Configuration.GetBoolValue(ConfigurationKey.InheritingPersonLocationWhenAssigningAssetEnabled))
			asset.Location = null;

		if (await context.Configuration.GetBoolValue(ConfigurationKey.InheritingPersonCostCenterWhenAssigningAssetEnabled))
			asset.CostCenter = null;

		asset.AssetStateId = await context.AssetStateRepository.GetAssetStateIdByCode(SystemAssetStateCode.InWarehouse);

		await context.AssetRepository.EditAsync(asset);

		await AddHistory(asset, attributes);
	}

	private async Task MoveAsset(string serialNumber, WarehouseDocument document, WarehouseDocumentItem documentItem, List<AttributeDefinition> attributes)
	{
		var asset = await context.AssetRepository.GetAssetBySerialNo(serialNumber);
		if (asset == null)
			return;

		// The target warehouse must be set on Move documents, because reading Value on a null
		// TargetWarehouseId throws. The asset state is left as it was.
		asset.WarehouseId = document.TargetWarehouseId!.Value;
		asset.WarehouseInventoryLocationId = documentItem.TargetWarehouseInventoryLocationId;

		await context.AssetRepository.EditAsync(asset);
		await AddHistory(asset, attributes);
	}

	private async Task AddHistory(Asset asset, List<AttributeDefinition> attributes)
	{
		// History is derived from the asset's recorded changes and the attribute definitions, and
		// each resulting record is added separately.
		var changes = asset.Changes;

		var historyData = await new AssetHistoryService(
			context,
			callingUserService,
			new ConfigurationItemAttributeValueMapper(context)).GetAssetHistory(asset, changes, attributes);

		if (historyData.Any())
		{
			foreach (var history in historyData)
			{
				await context.AssetHistoryRepository.AddAsync(history);
			}
		}
	}

	private async Task GenerateAutoInventoryNo(Asset asset)
	{
		int lastMyAssetTypeAutoNumber = 0;

		// Example: with a stored type counter of 41, the dictionary entry becomes 42 and this
		// asset gets 42. The next asset of the same type in this run then gets 43.
		if (assetTypeLastAutoNumbers.ContainsKey(asset.AssetTypeId))
		{
			var ct = assetTypeLastAutoNumbers[asset.AssetTypeId] += 1;
			lastMyAssetTypeAutoNumber = ct;
		}

		// Starting from the -1 default, the first asset created gets global number 0.
		this.globalAssetLastAutoNumber += 1;
		var lastMyAssetAutoNumber = globalAssetLastAutoNumber;

		await new AssetBuilder(context).GenerateAssetAutoNumber(asset, lastMyAssetTypeAutoNumber, lastMyAssetAutoNumber);
	}
}

/// <summary>
/// Works on serial-number lists stored as one string joined with Environment.NewLine.
/// </summary>
public class WarehouseSerialNumberHelper
{
	public static string[] Split(string serialNumbers)
	{
		if (serialNumbers == null)
			return Array.Empty<string>();

		// Splits on each character of NewLine and drops empty pieces, so "\r\n" and "\n"
		// separators both work and blank lines vanish. Entries are not trimmed.
		return serialNumbers.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
	}

	/// <summary>
	/// Appends only those incoming serial numbers not found in the current list, and keeps the
	/// current entries first in their order. The presence test is a substring match: "123" counts
	/// as present when an entry "A1234" exists. Duplicates within the incoming list are all
	/// appended.
	/// </summary>
	public static string Add(string currentSerialNumbers, string serialNumbers)
	{
		var _currentSerialNumbers = Split(currentSerialNumbers).ToList();
		var _serialNumbers = Split(serialNumbers).ToList();

		var addSerialNumbers = new List<string>();
		foreach (var _serialNumber in _serialNumbers)
		{
			bool exists = false;
			foreach (var current in _currentSerialNumbers)
			{
				if (current.Contains(_serialNumber))
				{
					exists = true;
				}
			}

			if (!exists)
				addSerialNumbers.Add(_serialNumber);
		}

		_currentSerialNumbers.AddRange(addSerialNumbers);
		return string.Join(Environment.NewLine, _currentSerialNumbers.ToArray());
	}

	/// <summary>
	/// Keeps each current entry that is not contained in any entry to remove. Because this is a
	/// substring test, removing "A123" also drops a current entry "12". Null input on either side
	/// is treated as an empty list.
	/// </summary>
	public static string Remove(string currentSerialNumbers, string serialNumbers)
	{
		var _currentSerialNumbers = Split(currentSerialNumbers).ToList();
		var _serialNumbers = Split(serialNumbers).ToList();

		var newSerialNumbers = new List<string>();
		foreach (var current in _currentSerialNumbers)
		{
			bool exists = false;
			foreach (var _serialNumber in _serialNumbers)
			{
				if (_serialNumber.Contains(current))
				{
					exists = true;
				}
			}

			if (!exists)
				newSerialNumbers.Add(current);
		}

		return string.Join(Environment.NewLine, newSerialNumbers.ToArray());
	}
}
