/*
 * Copies every row of a configured Oracle view into memory, then writes it into the local store in
 * this order: subgroup dictionary values, then location structures, then assets with their
 * attribute values. Before any read, the view name is checked, the system person and all fifteen
 * attribute definitions must exist, and the Oracle connection details come from a stored
 * connection record. Instance state ties the passes together. attributeDefinitions is filled once
 * and consulted for every attribute write, and three counters collect the totals logged at the
 * end. Each pass logs its own failure and throws ALNEBEXException, which DoActionWithResultAsync
 * maps to a status string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Oracle.ManagedDataAccess.Client;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.Shared;
using Pelbefen.BusinessLogic.Tools.DatabaseConnectionTools;

namespace Pelbefen.BusinessLogic.Services.AssetManagement.RuleActions
{
	/// <summary>
	/// Rule action that mirrors fixed-asset rows from an Oracle view into assets. Dictionary values
	/// and location structures are created first, then assets are matched by ExternalKey and either
	/// added or updated. Any failure ends as a ALNEBEXException, which DoActionWithResultAsync
	/// turns into "NOT SUCCEED".
	/// </summary>
	public class ALNEBEXOracleAssetDataSynchronizationAction : BaseAssetAction, IRuleAction<string>
	{
		/// <summary>
		/// Set once by the constructor and read for the view name, the connection id and the asset
		/// type id.
		/// </summary>
		private ALNEBEXOracleAssetDataSynchronizationActionParams _params;

		public bool IsQueuable { get; set; } = true;

		//Attributes mapping
		string NUMER_SERYJNY_CZESCI = "AssetNumerSeryjnyCzesci";
		/// <summary>
		/// Each attribute name here, and on the line above, must match an attribute definition by
		/// name. GetAttributeDefinitions loads all fifteen at the start of a run and stops the run
		/// if any is missing. The same string then keys the lookup in attributeDefinitions and
		/// picks the branch in UpdateAttributeValue.
		/// </summary>
		string STARY_NUMER_INWENTARZOWY_ATTRIBUTE_NAME = "AssetStaryNumerInwentarzowy";
		string NAZWA_SKLADNIKA_MT_ATTRIBUTE_NAME = "AssetNazwaSkladnikaMT";
		string NAZWA_CZESCI_ATTRIBUTE_NAME = "AssetNazwaCzesci";
		/// <summary>
		/// PODGRUPA_RODZAJOWA is the one name that UpdateAttributeValue stores as a dictionary
		/// reference instead of a plain value.
		/// </summary>
		string PODGRUPA_RODZAJOWA_ATTRIBUTE_NAME = "AssetPodgrupaRodzajowa";
		string CHARAKTERYSTYKA_ATTRIBUTE_NAME = "AssetCharakterystyka";
		string CHARAKTERYSTYKA_ST_ATTRIBUTE_NAME = "AssetCharakterystykaST";
		string DATA_PRZYJĘCIA_ATTRIBUTE_NAME = "AssetDataPrzyjecia";
		string NR_PROOKOLU_ODBIORU_ATTRIBUTE_NAME = "AssetNrProtokoluOdbioru";
		string DOKUMENT_ZAKUPU_ATTRIBUTE_NAME = "AssetDokumentZakupu";
		string DATA_ODBIORU_ATTRIBUTE_NAME = "AssetDataOdbioru";
		string DATA_DOSTAWY_ATTRIBUTE_NAME = "AssetDataDostawy";
		string ILOSC_ATTRIBUTE_NAME = "AssetQuantity";
		string CENA_JEDNOSTKOWA_ATTRIBUTE_NAME = "AssetUnitPrice";
		string WARTOSC_POCZATKOWA_ATTRIBUTE_NAME = "AssetInitialValue";

		//Core data
		Guid SystemPersonId = new Guid("6A999676-B2EB-416C-8BE4-64B3B9EB8F33");
		/// <summary>
		/// Running totals raised by AddAsset, UpdateAsset and AddLocationStructure and logged after
		/// the sync. Nothing in this class resets them, so they start from zero only on a fresh
		/// instance.
		/// </summary>
		int updatedAssetsCount;
		int addedAssetsCount;
		int addedLocationStructuresCount;
		/// <summary>
		/// Filled by GetAttributeDefinitions, which throws on any missing name. So once it returns,
		/// the name lookups in AddOrUpdateAttributeValue and AddAttributeValue find a definition
		/// for each of the fifteen names above.
		/// </summary>
		List<AttributeDefinition> attributeDefinitions = new List<AttributeDefinition>();

		/// <summary>
		/// Only stores the parameters; context and logger are not declared in this class and come
		/// from BaseAssetAction.
		/// </summary>
		public ALNEBEXOracleAssetDataSynchronizationAction(ALNEBEXOracleAssetDataSynchronizationActionParams _params, DAOContext context, IServiceProvider serviceProvider, Guid ruleActionId, Guid? ruleId) : base(context, serviceProvider, ruleActionId, ruleId)
		{
			this._params = _params;
		}

		public async Task AddToQueueAsync()
		{
			// Queues a later run by handing the base class this action's parameters serialized as
			// a JSON string.
			await base.AddToQueueAsync(JsonConvert.SerializeObject(_params), true);
		}

		//IRuleAction DoActionWithResult interface implementation
		public async Task<string> DoActionWithResultAsync()
		{
			// The outcome is reported as a string. ALNEBEXException is not logged again because
			// it is logged where it is thrown.
			try
			{
				await DoActionAsync();
			}
			catch (ALNEBEXException)
			{
				return "NOT SUCCEED";
			}
			catch (Exception ex)
			{
				// Anything not already turned into ALNEBEXException is logged once here, such as
				// an exception from the connection record lookup or from the commits in
				// SynchronizeAssetData.
				logger.LogError(ex, "[ALNEBEXOracleAssetDataSynchronizationAction] synchronization error!");
				return "NOT SUCCEED";
			}
			return "SUCCEED";
		}

		//IRuleAction DoAction interface implementation
		public async Task DoActionAsync()
		{
			logger.LogDebug("[ALNEBEXOracleAssetDataSynchronizationAction] synchronization started!");

			//Security check view name
			if (!ConnectionToDatabaseHelper.IsValidNameofView(_params.NameofView))
			{
				logger.LogDebug($"[ALNEBEXOracleAssetDataSynchronizationAction] Wrong View name '{_params.NameofView}'!");
				// The view name is later pasted directly into the SELECT text, so it is checked
				// before any connection is made.
				throw new ALNEBEXException();
			}

			//Check if exists system person
			bool systemPersonExists = await CheckSystemPersonExists();
			// UpdateAssetAttributes sets LiquidatedById to SystemPersonId for every liquidated
			// asset, so that person must exist before any asset is written.
			if (!systemPersonExists)
			{
				logger.LogDebug($"[ALNEBEXOracleAssetDataSynchronizationAction] Not exists person System with ID '{SystemPersonId}'!");
				throw new ALNEBEXException();
			}

			//Get database connection
			var databaseConnection = (await context.DatabaseConnectionRepository.GetAsync(_params.DatabaseConnectionId.GetValueOrDefault()))?.Data.FirstOrDefault();
			string host = databaseConnection.Server;
			string serviceName = databaseConnection.ServiceName;
			string sid = databaseConnection.SID;
			string userName = databaseConnection.UserName;
			string password = databaseConnection.DecryptedPassword;

			//Get attribute definitons
			await GetAttributeDefinitions();

			//Read data from oracle
			ConnectionToOracleDatabase oracleConnection = new();
			// Holds the whole view in memory. Nothing is written locally until every row has been
			// read, so a read error leaves the local data untouched.
			List<OracleAsset> oracleWorkStations = new();

			// A non-null SID takes precedence and uses the SID connection path with a fixed port
			// argument; only when SID is null is the service-name path awaited.
			using (OracleConnection conn = sid != null
				? oracleConnection.ConnectionToOracleBySIDDb(host, sid, userName, password, "1521")
				: await oracleConnection.ConnectionToOracleDb(host, serviceName!, userName, password))
			{

				try
				{
					// Opening inside the try means a failed login or an unreachable host is also
					// logged here and turned into ALNEBEXException.
					conn.Open();

					//Query the data
					string query = $"SELECT * FROM {_params.NameofView}";
					using OracleCommand command = new OracleCommand(query, conn);
					using OracleDataReader reader = command.ExecuteReader();

					// Every column below is looked up by name, so the view must expose all of
					// them; a missing column makes GetOrdinal throw and fails the whole read.
					// NR_SERYJNY_CZESCI is read without a null check, so a NULL serial number in
					// any row also ends the read. The other columns map DBNull to null.
					while (reader.Read())
					{
						// MIEJSCE_UZYTKOWANIA and NAZWA_MIEJSCA are trimmed on read; all other
						// strings are kept exactly as returned.
						OracleAsset oracleAsset = new OracleAsset()
						{
							FK_NR_SERYJNY_CZESCI = reader.GetString(reader.GetOrdinal("NR_SERYJNY_CZESCI")),
							MIEJSCE_UZYTKOWANIA = reader.IsDBNull(reader.GetOrdinal("MIEJSCE_UZYTKOWANIA")) ? (string?)null : reader.GetString(reader.GetOrdinal("MIEJSCE_UZYTKOWANIA")).Trim(),
							NAZWA_MIEJSCA = reader.IsDBNull(reader.GetOrdinal("NAZWA_MIEJSCA")) ? (string?)null : reader.GetString(reader.GetOrdinal("NAZWA_MIEJSCA")).Trim(),

							PODGRUPA_RODZ = reader.IsDBNull(reader.GetOrdinal("PODGRUPA_RODZ")) ? (string?)null : reader.GetString(reader.GetOrdinal("PODGRUPA_RODZ")),
							NAZWA_PODGRUPY = reader.IsDBNull(reader.GetOrdinal("NAZWA_PODGRUPY")) ? (string?)null : reader.GetString(reader.GetOrdinal("NAZWA_PODGRUPY")),
							NR_INWENTARZOWY = reader.IsDBNull(reader.GetOrdinal("NR_INWENTARZOWY")) ? (string?)null : reader.GetString(reader.GetOrdinal("NR_INWENTARZOWY")),
							STARY_NR_INWENTARZOWY = reader.IsDBNull(reader.GetOrdinal("STARY_NR_INWENTARZOWY")) ? (string?)null : reader.GetString(reader.GetOrdinal("STARY_NR_INWENTARZOWY")),
							NAZWA_SKLADNIKA_MT = reader.IsDBNull(reader.GetOrdinal("NAZWA_SKLADNIKA_MT")) ? (string?)null : reader.GetString(reader.GetOrdinal("NAZWA_SKLADNIKA_MT")),
							NAZWA_CZESCI = reader.IsDBNull(reader.GetOrdinal("NAZWA_CZESCI")) ? (string?)null : reader.GetString(reader.GetOrdinal("NAZWA_CZESCI")),
							DATA_ZAKUPU = reader.IsDBNull(reader.GetOrdinal("DATA_ZAKUPU")) ? (DateTime?)null : reader.GetDateTime(reader.GetOrdinal("DATA_ZAKUPU")),
							DOKUMENT_ZAKUPU = reader.IsDBNull(reader.GetOrdinal("DOKUMENT_ZAKUPU")) ? (string?)null : reader.GetString(reader.GetOrdinal("DOKUMENT_ZAKUPU")),
							DATA_PRZYJECIA = reader.IsDBNull(reader.GetOrdinal("DATA_PRZYJECIA")) ? (DateTime?)null : reader.GetDateTime(reader.GetOrdinal("DATA_PRZYJECIA")),
							CHARAKTERYSTYKA_ST = reader.IsDBNull(reader.GetOrdinal("CHARAKTERYSTYKA_ST")) ? (string?)null : reader.GetString(reader.GetOrdinal("CHARAKTERYSTYKA_ST")),
							CHARAKTERYSTYKA = reader.IsDBNull(reader.GetOrdinal("CHARAKTERYSTYKA")) ? (string?)null : reader.GetString(reader.GetOrdinal("CHARAKTERYSTYKA")),
							ZLIKWIDOWANA = reader.IsDBNull(reader.GetOrdinal("ZLIKWIDOWANA")) ? (string?)null : reader.GetString(reader.GetOrdinal("ZLIKWIDOWANA")),
							DATA_LIKWIDACJI = reader.IsDBNull(reader.GetOrdinal("DATA_LIKWIDACJI")) ? (DateTime?)null : reader.GetDateTime(reader.GetOrdinal("DATA_LIKWIDACJI")),
							NR_PROT_ODBIORU = reader.IsDBNull(reader.GetOrdinal("NR_PROT_ODBIORU")) ? (string?)null : reader.GetString(reader.GetOrdinal("NR_PROT_ODBIORU")),
							DATA_ODBIORU = reader.IsDBNull(reader.GetOrdinal("DATA_ODBIORU")) ? (DateTime?)null : reader.GetDateTime(reader.GetOrdinal("DATA_ODBIORU")),
							NR_DOW_DOST = reader.IsDBNull(reader.GetOrdinal("NR_DOW_DOST")) ? (string?)null : reader.GetString(reader.GetOrdinal("NR_DOW_DOST")),
							DATA_DOSTAWY = reader.IsDBNull(reader.GetOrdinal("DATA_DOSTAWY")) ? (DateTime?)null : reader.GetDateTime(reader.GetOrdinal("DATA_DOSTAWY")),
							ILOSC = reader.IsDBNull(reader.GetOrdinal("ILOSC")) ? (int?)null : reader.GetInt32(reader.GetOrdinal("ILOSC")),
							CENA_JEDNOSTKOWA = reader.IsDBNull(reader.GetOrdinal("CENA_JEDNOSTKOWA")) ? (double?)null : reader.GetDouble(reader.GetOrdinal("CENA_JEDNOSTKOWA")),
							WARTOSC_POCZATKOWA = reader.IsDBNull(reader.GetOrdinal("WARTOSC_POCZATKOWA")) ? (double?)null : reader.GetDouble(reader.GetOrdinal("WARTOSC_POCZATKOWA")),
						};
						oracleWorkStations.Add(oracleAsset);

					}

					logger.LogDebug("[ALNEBEXOracleAssetDataSynchronizationAction] Oracle TETA asstes count:" + oracleWorkStations.Count());
				}
				catch (Exception ex)
				{
					logger.LogError(ex, "[ALNEBEXOracleAssetDataSynchronizationAction] Getting data from Oracle exception!");
					// Read errors are logged here and rethrown as ALNEBEXException, so the outer
					// handler does not log them a second time.
					throw new ALNEBEXException();
				}

				//Sync data
				await SynchronizeAssetData(oracleWorkStations);

				// These totals are logged only when SynchronizeAssetData returns normally, and it
				// runs while the Oracle connection from the using block is still open.
				logger.LogDebug($"[ALNEBEXOracleAssetDataSynchronizationAction] Added asset count - {addedAssetsCount}");
				logger.LogDebug($"[ALNEBEXOracleAssetDataSynchronizationAction] Updated asset count - {updatedAssetsCount}");
				logger.LogDebug($"[ALNEBEXOracleAssetDataSynchronizationAction] Added location structures count - {addedLocationStructuresCount}");

				logger.LogDebug("[ALNEBEXOracleAssetDataSynchronizationAction] synchronization completed!");
			}
		}

		/// <summary>
		/// Looks the definitions up one by one. The first missing name throws from
		/// GetAttributeDefinition, so the run stops before the Oracle read and before any local
		/// write.
		/// </summary>
		private async Task GetAttributeDefinitions()
		{
			//Get attribute definitions
			attributeDefinitions.Add(await GetAttributeDefinition(NUMER_SERYJNY_CZESCI));
			attributeDefinitions.Add(await GetAttributeDefinition(STARY_NUMER_INWENTARZOWY_ATTRIBUTE_NAME));
			attributeDefinitions.Add(await GetAttributeDefinition(NAZWA_SKLADNIKA_MT_ATTRIBUTE_NAME));
			attributeDefinitions.Add(await GetAttributeDefinition(NAZWA_CZESCI_ATTRIBUTE_NAME));
			attributeDefinitions.Add(await GetAttributeDefinition(PODGRUPA_RODZAJOWA_ATTRIBUTE_NAME));
			attributeDefinitions.Add(await GetAttributeDefinition(CHARAKTERYSTYKA_ATTRIBUTE_NAME));
			attributeDefinitions.Add(await GetAttributeDefinition(CHARAKTERYSTYKA_ST_ATTRIBUTE_NAME));
			attributeDefinitions.Add(await GetAttributeDefinition(DATA_PRZYJĘCIA_ATTRIBUTE_NAME));
			attributeDefinitions.Add(await GetAttributeDefinition(NR_PROOKOLU_ODBIORU_ATTRIBUTE_NAME));
			attributeDefinitions.Add(await GetAttributeDefinition(DOKUMENT_ZAKUPU_ATTRIBUTE_NAME));
			attributeDefinitions.Add(await GetAttributeDefinition(DATA_ODBIORU_ATTRIBUTE_NAME));
			attributeDefinitions.Add(await GetAttributeDefinition(DATA_DOSTAWY_ATTRIBUTE_NAME));
			attributeDefinitions.Add(await GetAttributeDefinition(ILOSC_ATTRIBUTE_NAME));
			attributeDefinitions.Add(await GetAttributeDefinition(CENA_JEDNOSTKOWA_ATTRIBUTE_NAME));
			attributeDefinitions.Add(await GetAttributeDefinition(WARTOSC_POCZATKOWA_ATTRIBUTE_NAME));
		}

		//Core methods
		private async Task<bool> CheckSystemPersonExists()
		{
			bool exists = await context.PersonDAORepository.Exists(SystemPersonId);
			return exists;
		}

		/// <summary>
		/// Returns the definition with this exact name, or logs the name and throws
		/// ALNEBEXException when the repository returns null.
		/// </summary>
		private async Task<AttributeDefinition> GetAttributeDefinition(string attributeName)
		{
			var assetAttributeDefinition = await context.AttributeDefinitionDAORepository.GetByName(attributeName);
			if (assetAttributeDefinition == null)
			{
				logger.LogDebug($"[ALNEBEXOracleAssetDataSynchronizationAction] Not found Asset attribute with name '{attributeName}'!");
				throw new ALNEBEXException();
			}
			return assetAttributeDefinition;
		}

		/// <summary>
		/// Runs its passes in a fixed order. Dictionary values and location structures are created
		/// or updated and committed first, so assets written afterwards can reference their ids.
		/// The two returned lists stay in memory and are passed to every ProcessAsset call, so they
		/// are not queried again for each asset.
		/// </summary>
		private async Task SynchronizeAssetData(List<OracleAsset> oracleAssets)
		{
			//Synchronize dictionary
			List<DictionaryValue> dictionaryValues = await UpdateDictionary(oracleAssets);

			//Synchronize location structures
			List<LocationStructure> locationStructures = await UpdateLocationStructure(oracleAssets);

			// Persists the new dictionary values and location structures before the asset loop
			// starts and before the first ClearChangeTracker.
			await context.CommitAsync();

			//Synchronize assets
			int count = 0;
			foreach (OracleAsset oracleAsset in oracleAssets)
			{
				await ProcessAsset(oracleAsset, dictionaryValues, locationStructures);

				count++;
				// Every 5000 assets the pending changes are saved and the change tracker is
				// emptied, which keeps the number of tracked entities bounded. With 12000 rows,
				// commits happen after assets 5000 and 10000, and the final commit below saves the
				// last 2000.
				if (count % 5000 == 0)
				{
					logger.LogDebug("[ALNEBEXOracleAssetDataSynchronizationAction] Commit start!");
					await context.CommitAsync();
					// After clearing, the entities in dictionaryValues and locationStructures are
					// no longer tracked. Only their Id values are read later, so the lists stay
					// usable.
					context.ClearChangeTracker();
					logger.LogDebug($"[ALNEBEXOracleAssetDataSynchronizationAction] Commit end! Processed asset '{count}/{oracleAssets.Count}'!");
				}
			}

			//Final commit 
			await context.CommitAsync();
			logger.LogDebug($"[ALNEBEXOracleAssetDataSynchronizationAction] Processed asset '{count}/{oracleAssets.Count}'!");
		}

		/// <summary>
		/// Matches the Oracle row to the local asset whose ExternalKey equals NR_SERYJNY_CZESCI.
		/// The configured asset type is applied only when a new asset is created, so existing
		/// assets keep their type.
		/// </summary>
		private async Task ProcessAsset(OracleAsset oracleAsset, List<DictionaryValue> dictinaryValues, List<LocationStructure> locationStructures)
		{
			//Get params
			Guid assetTypeId = _params.AssetTypeId.GetValueOrDefault();

			//Get asset with attribute values and if not found add otherwise update
			var workStation = await context.AssetRepository.GetAssetWithAttributesByExternalKey(oracleAsset.FK_NR_SERYJNY_CZESCI);
			if (workStation == null)
			{
				await AddAsset(oracleAsset, assetTypeId, dictinaryValues, locationStructures);
			}
			else
			{
				await UpdateAsset(workStation, oracleAsset, dictinaryValues, locationStructures);
			}
		}

		/// <summary>
		/// Builds a fresh asset keyed by the serial number, with an empty attribute list, so every
		/// attribute in UpdateAssetAttributes takes the add branch of AddOrUpdateAttributeValue.
		/// </summary>
		private async Task AddAsset(OracleAsset oracleAsset, Guid assetTypeId, List<DictionaryValue> dictinaryValues, List<LocationStructure> locationStructures)
		{
			//Create new asset
			Asset workStation = new Asset()
			{
				Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				AssetTypeId = assetTypeId,
				ExternalKey = oracleAsset.FK_NR_SERYJNY_CZESCI,
				AttributeValues = new List<AssetAttributeValue>()
			};

			UpdateAssetLocationStructure(workStation, oracleAsset, locationStructures);
			UpdateAssetAttributes(workStation, oracleAsset, dictinaryValues);

			// Handed to the repository here but saved only by the next batch commit or the final
			// commit in SynchronizeAssetData.
			await context.AssetRepository.AddAsync(workStation);
			addedAssetsCount++;
		}

		/// <summary>
		/// The asset arrives with its attribute values loaded. AddOrUpdateAttributeValue needs them
		/// to find existing values and rewrite them.
		/// </summary>
		private async Task UpdateAsset(Asset asset, OracleAsset oracleAsset, List<DictionaryValue> dictinaryValues, List<LocationStructure> locationStructures)
		{
			UpdateAssetLocationStructure(asset, oracleAsset, locationStructures);
			UpdateAssetAttributes(asset, oracleAsset, dictinaryValues);

			await context.AssetRepository.EditAsync(asset);
			updatedAssetsCount++;
		}

		/// <summary>
		/// Core columns are copied directly onto the asset, so a NULL there clears the stored
		/// value. The fifteen attributes go through AddOrUpdateAttributeValue, where a null source
		/// value keeps the old content.
		/// </summary>
		private void UpdateAssetAttributes(Asset asset, OracleAsset oracleAsset, List<DictionaryValue> dictinaryValues)
		{
			asset.InventoryNo = oracleAsset.NR_INWENTARZOWY;
			asset.PurchaseDate = oracleAsset.DATA_ZAKUPU;

			// With NR_INWENTARZOWY '1234' the display value is '(1234)'; with NULL it becomes
			// '()'.
			asset.DisplayValue = "(" + oracleAsset.NR_INWENTARZOWY + ")";
			asset.PurchaseInvoiceNo = oracleAsset.NR_DOW_DOST;
			asset.LiquidatedDate = oracleAsset.DATA_LIKWIDACJI;
			// The liquidation person follows the date: a liquidation date sets SystemPersonId, and
			// no date clears both fields.
			asset.LiquidatedById = oracleAsset.DATA_LIKWIDACJI == null ? (Guid?)null : SystemPersonId;

			// The serial number is kept twice: as ExternalKey, set when the asset is created, and
			// here as an attribute value.
			AddOrUpdateAttributeValue(asset, oracleAsset.FK_NR_SERYJNY_CZESCI, NUMER_SERYJNY_CZESCI, dictinaryValues);
			// PODGRUPA_RODZ is passed as the raw code; UpdateAttributeValue turns it into the id
			// of the matching dictionary value.
			AddOrUpdateAttributeValue(asset, oracleAsset.PODGRUPA_RODZ, PODGRUPA_RODZAJOWA_ATTRIBUTE_NAME, dictinaryValues);
			AddOrUpdateAttributeValue(asset, oracleAsset.STARY_NR_INWENTARZOWY, STARY_NUMER_INWENTARZOWY_ATTRIBUTE_NAME, dictinaryValues);

			AddOrUpdateAttributeValue(asset, oracleAsset.NAZWA_SKLADNIKA_MT, NAZWA_SKLADNIKA_MT_ATTRIBUTE_NAME, dictinaryValues);
			AddOrUpdateAttributeValue(asset, oracleAsset.NAZWA_CZESCI, NAZWA_CZESCI_ATTRIBUTE_NAME, dictinaryValues);
			AddOrUpdateAttributeValue(asset, oracleAsset.CHARAKTERYSTYKA, CHARAKTERYSTYKA_ATTRIBUTE_NAME, dictinaryValues);
			AddOrUpdateAttributeValue(asset, oracleAsset.CHARAKTERYSTYKA_ST, CHARAKTERYSTYKA_ST_ATTRIBUTE_NAME, dictinaryValues);
			// The runtime type of each value picks the field. DateTime columns fill DateTimeValue,
			// ILOSC fills NumericValue, and the two price columns fill DecimalValue.
			AddOrUpdateAttributeValue(asset, oracleAsset.DATA_PRZYJECIA, DATA_PRZYJĘCIA_ATTRIBUTE_NAME, dictinaryValues);
			AddOrUpdateAttributeValue(asset, oracleAsset.DOKUMENT_ZAKUPU, DOKUMENT_ZAKUPU_ATTRIBUTE_NAME, dictinaryValues);
			AddOrUpdateAttributeValue(asset, oracleAsset.DATA_DOSTAWY, DATA_DOSTAWY_ATTRIBUTE_NAME, dictinaryValues);
			AddOrUpdateAttributeValue(asset, oracleAsset.NR_PROT_ODBIORU, NR_PROOKOLU_ODBIORU_ATTRIBUTE_NAME, dictinaryValues);
			AddOrUpdateAttributeValue(asset, oracleAsset.DATA_ODBIORU, DATA_ODBIORU_ATTRIBUTE_NAME, dictinaryValues);
			AddOrUpdateAttributeValue(asset, oracleAsset.ILOSC, ILOSC_ATTRIBUTE_NAME, dictinaryValues);
			AddOrUpdateAttributeValue(asset, oracleAsset.CENA_JEDNOSTKOWA, CENA_JEDNOSTKOWA_ATTRIBUTE_NAME, dictinaryValues);
			AddOrUpdateAttributeValue(asset, oracleAsset.WARTOSC_POCZATKOWA, WARTOSC_POCZATKOWA_ATTRIBUTE_NAME, dictinaryValues);
		}

		/// <summary>
		/// Finds the asset's value for this attribute by the definition's id, then either creates a
		/// new value or rewrites the one found. Any exception inside, including a failed conversion
		/// in UpdateAttributeValue, is logged with the asset id and attribute name. It is then
		/// rethrown as ALNEBEXException, which ends the whole run.
		/// </summary>
		private void AddOrUpdateAttributeValue(Asset asset, object? value, string attributeName, List<DictionaryValue> dictinaryValues)
		{
			try
			{
				// Only the first value carrying the attribute id is found and updated.
				var attValue = asset.AttributeValues.Where(x => x.AttributeId == attributeDefinitions.FirstOrDefault(a => a.Name == attributeName).Id).FirstOrDefault();
				if (attValue == null)
				{
					var newAttValue = AddAttributeValue(value, attributeName, dictinaryValues);
					asset.AttributeValues.Add(newAttValue);
				}
				else
				{
					UpdateAttributeValue(attValue, value, attributeName, dictinaryValues);
				}
			}
			catch (Exception ex)
			{
				logger.LogError(ex, $"[ALNEBEXOracleAssetDataSynchronizationAction] AddOrUpdateAttributeValue {asset.Id} - {attributeName} exception!");
				throw new ALNEBEXException();
			}
		}

		/// <summary>
		/// The new value takes its attribute id and data type from the definition and gets its
		/// content through UpdateAttributeValue. A null source value therefore still yields an
		/// attribute value, just with no content set.
		/// </summary>
		private AssetAttributeValue AddAttributeValue(object? value, string attributeName, List<DictionaryValue> dictinaryValues)
		{
			var attd = attributeDefinitions.FirstOrDefault(x => x.Name == attributeName);
			var attValue = new AssetAttributeValue();
			attValue.Id = Guid.NewGuid();
			attValue.DralaDexId = context.DralaDexId;
			attValue.AttributeId = attd.Id;
			attValue.DataType = attd.DataType;
			UpdateAttributeValue(attValue, value, attributeName, dictinaryValues);
			return attValue;
		}

		/// <summary>
		/// Picks the target field first by attribute name and then by the runtime type of the
		/// value; the definition's DataType is not consulted. A null value returns at once and
		/// leaves any existing content unchanged.
		/// </summary>
		private void UpdateAttributeValue(AssetAttributeValue attValue, object? value, string attributeName, List<DictionaryValue> dictinaryValues)
		{
			if (value == null)
			{
				return;
			}

			if (attributeName == PODGRUPA_RODZAJOWA_ATTRIBUTE_NAME)
			{
				// By the time this runs, UpdateDictionary has added a value for every distinct
				// non-empty PODGRUPA_RODZ. It matched on ExternalKey with the same exact,
				// case-sensitive comparison.
				attValue.DictionaryValueId = dictinaryValues.FirstOrDefault(x => x.ExternalKey == (string)value).Id;
				return;
			}

			if (value is string)
			{
				string stringValue = (string)value;
				// An empty string is stored as null, so an empty text column empties the
				// attribute, whereas a NULL column leaves it as it was.
				attValue.StringValue = !String.IsNullOrEmpty(stringValue) ? stringValue : null;
				return;
			}

			if (value is DateTime)
			{
				DateTime dateTimeValue = (DateTime)value;
				attValue.DateTimeValue = dateTimeValue;
				return;
			}

			if (value is int)
			{
				int intValue = (int)value;
				attValue.NumericValue = intValue;
				return;
			}

			if (value is double)
			{
				double doubleValue = (double)value;
				// Converting a double outside the decimal range, or NaN, throws OverflowException,
				// which AddOrUpdateAttributeValue turns into ALNEBEXException.
				attValue.DecimalValue = (decimal)doubleValue;
				return;
			}
		}

		private void UpdateAssetLocationStructure(Asset asset, OracleAsset oracleAsset, List<LocationStructure> locationStructures)
		{
			// The location is matched on NAZWA_MIEJSCA, or MIEJSCE_UZYTKOWANIA when the name is empty,
			// ignoring case and surrounding spaces. When no name matches, the asset's location is set to null.
			string? locationName = String.IsNullOrEmpty(oracleAsset.NAZWA_MIEJSCA) ? oracleAsset.MIEJSCE_UZYTKOWANIA : oracleAsset.NAZWA_MIEJSCA;
			// Searches the list returned by UpdateLocationStructure, which already holds the
			// structures created in this run.
			asset.LocationStructureId = locationStructures.FirstOrDefault(x => x.Name?.ToUpper().Trim() == locationName?.ToUpper().Trim())?.Id;
		}

		/// <summary>
		/// Works only on the location structures of the first organization of type OurOrganization.
		/// When there is none, the run stops before any location structure is added.
		/// </summary>
		private async Task<List<LocationStructure>> UpdateLocationStructure(List<OracleAsset> workStations)
		{
			try
			{
				var organizations = await context.OrganizationsRepository.GetAllWithSystemCode(OrganizationTypeCode.OurOrganization, null, null, new DataQuery());
				Guid? ourOgranizationId = organizations.Data.FirstOrDefault()?.Id;
				if (ourOgranizationId == null)
				{
					logger.LogDebug("[ALNEBEXOracleAssetDataSynchronizationAction] No organization with type OurOrganization!");
					throw new ALNEBEXException();
				}


				//Get all organization location structures and get distict MIEJSCE_UZYTKOWANIA
				var locationStructures = (await context.LocationStructureRepository.GetAllForOrganizationAsync((Guid)ourOgranizationId, new DataQuery()))!.Data;
				// Builds distinct pairs of code and display name, with the code standing in for a
				// missing name; Distinct on anonymous types compares field values. Rows
				// ('A01','Hall'), ('A01','Hall') and ('A02', NULL) give ('A01','Hall') and
				// ('A02','A02'). Rows with an empty MIEJSCE_UZYTKOWANIA create no structure here.
				// Their NAZWA_MIEJSCA can still match an existing one in
				// UpdateAssetLocationStructure.
				var workStaionWhereagroup = workStations
					.Where(x => !String.IsNullOrEmpty(x.MIEJSCE_UZYTKOWANIA))
					.Select(x => new { MIEJSCE_UZYTKOWANIA = x.MIEJSCE_UZYTKOWANIA, NAZWA_MIEJSCA = String.IsNullOrEmpty(x.NAZWA_MIEJSCA) ? x.MIEJSCE_UZYTKOWANIA : x.NAZWA_MIEJSCA })
					.Distinct();
				var workStaionWhereagroupcol = workStaionWhereagroup.ToList();

				//Add new location structure if not exists 
				foreach (var ls in workStaionWhereagroupcol)
				{
					// Names are compared ignoring case and outer spaces, the same rule
					// UpdateAssetLocationStructure applies later. So an asset with a non-empty
					// code finds a structure with the name matched or created here.
					var locationStructure = locationStructures?.FirstOrDefault(x => x.Name?.ToUpper().Trim() == ls.NAZWA_MIEJSCA?.ToUpper().Trim());

					//If location structure not exists then add
					if (locationStructure == null)
					{
						var addedLocationStructrue = await AddLocationStructure((Guid)ourOgranizationId, ls.MIEJSCE_UZYTKOWANIA, ls.NAZWA_MIEJSCA);
						// Adding to the working list lets a later pair with the same name find
						// this structure instead of creating a second one.
						locationStructures.Add(addedLocationStructrue);
					}
					//If location structure exists then update territorialCode
					else
					{
						// An existing structure keeps its name and only takes the code from the
						// view. When several pairs share a name, the last one processed sets the
						// code.
						await UpdateLocationStructure(locationStructure, ls.MIEJSCE_UZYTKOWANIA);
					}
				}

				return locationStructures;
			}
			catch (Exception ex)
			{
				logger.LogError(ex, "[ALNEBEXOracleAssetDataSynchronizationAction] UpdateLocationStructure exception!");
				throw new ALNEBEXException();
			}
		}

		/// <summary>
		/// The view's code becomes TerritorialCode and also appears in brackets in the description:
		/// code 'A01' with name 'Hall' gives '[A01]Hall'. Name and FullPathName both hold the plain
		/// name.
		/// </summary>
		private async Task<LocationStructure> AddLocationStructure(Guid organizationId, string? id, string? name)
		{
			var locatinStructure = new LocationStructure()
			{
				Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				OrganizationId = (Guid)organizationId,
				Name = name,
				Description = $"[{id}]{name}",
				FullPathName = name,
				TerritorialCode = id,
			};

			//Add
			await context.LocationStructureRepository.AddAsync(locatinStructure);
			addedLocationStructuresCount++;
			logger.LogDebug($"[ALNEBEXOracleAssetDataSynchronizationAction] Added location structure - {locatinStructure.Id} '{locatinStructure.Name}' '{locatinStructure.Description}' '{locatinStructure.TerritorialCode}'");
			return locatinStructure;
		}

		private async Task UpdateLocationStructure(LocationStructure locatinStructure, string? code)
		{
			//Update location structure code
			locatinStructure.TerritorialCode = code;
			await context.LocationStructureRepository.EditAsync(locatinStructure);
		}

		/// <summary>
		/// Makes sure the 'Podgrupa rodzajowa' dictionary holds a value for every distinct
		/// non-empty PODGRUPA_RODZ. It returns all of that dictionary's values, old and new, for
		/// UpdateAttributeValue to look up by ExternalKey. Existing values are never renamed, even
		/// when NAZWA_PODGRUPY differs.
		/// </summary>
		private async Task<List<DictionaryValue>> UpdateDictionary(List<OracleAsset> workStations)
		{
			try
			{
				Guid? dictionaryDefinitionId = await context.DictionaryDefinitionRepository.GetDictionaryIdByName("Podgrupa rodzajowa");
				if (dictionaryDefinitionId == null)
				{
					logger.LogDebug("[ALNEBEXOracleAssetDataSynchronizationAction] No dictionry definiion with name 'Podgrupa rodzajowa'!");
					throw new ALNEBEXException();
				}

				// Loaded once; the loop below only appends to it, so it ends up holding every
				// value the asset pass can reference.
				List<DictionaryValue> dictionaryValues = await context.DictionaryValueRepository.GetByDictionaryDefinitionId((Guid)dictionaryDefinitionId);
				// Pairs are distinct on both code and name, so a code seen with two names yields
				// two pairs. The first pair adds the value and the second finds it by ExternalKey,
				// so the first name is kept.
				var workStaionWhereagroup = workStations
					.Where(x => !String.IsNullOrEmpty(x.PODGRUPA_RODZ))
					.Select(x => new { PODGRUPA_RODZ = x.PODGRUPA_RODZ, NAZWA_PODGRUPY = x.NAZWA_PODGRUPY })
					.Distinct();

				foreach (var value in workStaionWhereagroup.ToList())
				{
					if (!dictionaryValues.Any(x => x.ExternalKey == value.PODGRUPA_RODZ.ToString()))
					{
						var addedDictionaryValue = await AddDictionaryValue((Guid)dictionaryDefinitionId, value.PODGRUPA_RODZ.ToString(), value.NAZWA_PODGRUPY);
						dictionaryValues.Add(addedDictionaryValue);
					}
				}

				return dictionaryValues;
			}
			catch (Exception ex)
			{
				logger.LogError(ex, "[ALNEBEXOracleAssetDataSynchronizationAction] UpdateDictionary exception!");
				throw new ALNEBEXException();
			}
		}

		/// <summary>
		/// The subgroup name fills Value, FullPathValue and ExternalName, and the code goes to
		/// ExternalKey. Every added value gets OrderIndex 0 and HiddenForSelection false.
		/// </summary>
		private async Task<DictionaryValue> AddDictionaryValue(Guid dictionaryDefinitionId, string id, string value)
		{
			var dictionarValue = new DictionaryValue()
			{
				Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				DictionaryDefinitionId = dictionaryDefinitionId,
				Value = value,
				FullPathValue = value,
				OrderIndex = 0,
				HiddenForSelection = false,
				ExternalKey = id,
				ExternalName = value
			};

			// Saved by the commit that SynchronizeAssetData makes before it processes any asset.
			await context.DictionaryValueRepository.AddAsync(dictionarValue);
			return dictionarValue;
		}
	}
}
