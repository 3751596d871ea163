/*
 * Imports rows from an uploaded CSV or Excel file into domain records, either creating a new
 * record or updating one existing match. TryImport wraps Import, which loads and parses the file
 * in InitImport and then sends each non-empty data row through ProcessObject; derived classes
 * supply the record-specific steps through the abstract members. A row is matched by comparing its
 * identification column values with a dotted property path on each loaded candidate, and its
 * values are applied by MapFields. Work is committed every 100 rows, and each row's outcome colour
 * is written into a stored .xlsx copy of the file. At the end, vendor/model pairs and queued
 * workstation actions are saved and the import record is closed with its counts.
 */
using AutoMapper;
using ClosedXML.Excel;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.Common;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.DataFileImport;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using System.Data;
using System.Reflection;
using System.Text;
using ExcelDataReader;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared.DataImport;

namespace Pelbefen.BusinessLogic.CMDB.Services
{
using Asset = Pelbefen.Domain.Entities.AssetManagement.Assets.Asset;


	public abstract class DataFileImportService
	{
		/// <summary>
		/// Shared unit of work: all repositories and commits in this class go through it, except
		/// the error path in FinishImport, which opens its own scope.
		/// </summary>
		protected readonly DAOContext context;

		/// <summary>
		/// Set by TryImport before anything else runs; every later lookup of the import record uses
		/// it.
		/// </summary>
		private Guid importId;

		protected DataFileImport import;

		protected List<AttributeDefinition> sourceAttributes { get; set; }

		protected List<AttributeDefinition> destinationAttributes { get; set; }

		protected List<AttributeDefinition> sourceIdentificationAttributes { get; set; }

		protected List<AttributeDefinition> destinationIdentificationAttributes { get; set; }

		protected List<DictionaryDefinition> dictionaries { get; set; }

		protected string[][] importFileContent { get; set; }

		private DataFileImportResult importResult;

		protected ILogger<DataFileImportService> logger { get; set; }

		protected IServiceScopeFactory scopeFactory { get; set; }

		/// <summary>
		/// Candidate existing records that ProcessObject searches for matches; this class only
		/// reads the list, so whatever fills it lies outside the methods here.
		/// </summary>
		protected List<BaseModel> models = new List<BaseModel>();

		/// <summary>
		/// Creations since the last successful commit; TryCommitAsync adds it to importResult and
		/// resets it to zero.
		/// </summary>
		protected int numberOfImported;

		protected int numberOfUpdated;

		/// <summary>
		/// Failures since the last commit, counted when a save or update returns false rather than
		/// throwing.
		/// </summary>
		protected int numberOfFailed;
		/// <summary>
		/// Keys are vendor names in the first spelling seen; the lookups in
		/// AddToVendorModelsToAddOrUpdateDictionary treat keys and models case-insensitively.
		/// </summary>
		protected Dictionary<string, List<string>> vendorModelsToAddOrUpdate { get; set; } = new Dictionary<string, List<string>>();
		/// <summary>
		/// Chooses which person field drives workstation relations: 1 compares UsedById and 0
		/// compares ManagedById; InitImport falls back to 1 when no value is configured.
		/// </summary>
		private int? contextOfAssignmentPersonToAsset;


		public DataFileImportService(DAOContext context, ILogger<DataFileImportService> logger, IServiceScopeFactory scopeFactory)
		{
			this.context = context;
			this.logger = logger;
			this.scopeFactory = scopeFactory;
		}

		public async Task<bool> TryImport(Guid importId)
		{
			// Stored first because Import, FinishImport and the per-row error handler all reload
			// the import record by this id.
			this.importId = importId;
			try
			{
				return await Import();
			}
			catch (Exception ex)
			{
				logger.LogError("DataFileImportService 75 " + ex.ToString(), ex);
				// The status update is attempted separately, so an error while marking the import
				// failed is only logged and TryImport still returns false.
				try
				{
					await FinishImport(importId, DataFileImportStatus.Error);
				}
				catch (Exception ex2)
				{
					logger.LogError("DataFileImportService 82 " + ex2.ToString(), ex2);
				}
				return false;
			}
		}

		private async Task<bool> Import()
		{
			// A false result here means the import was not in the New state or InitImport stopped
			// early; nothing is processed or marked.
			if (!await InitImport()) return false;
			// The first parsed row is the header and becomes the source attribute list, so only
			// the remaining rows are data.
			var content = importFileContent.Skip(1).ToList();
			int totalRecors = content.Count;
			int processedRecords = 0;
			double progress = 0;
			numberOfImported = 0;
			numberOfUpdated = 0;
			numberOfFailed = 0;
			importResult.TotalRecords = totalRecors;
			var workstationResources = new List<ITMBaseAction.ResourceAddOrUpdateParams>();
			var workstationRelations = new List<ITMBaseAction.ResourceRelationAddOrUpdateParams>();
			// Data starts on spreadsheet row 2 because the header occupies row 1; SetRowColor uses
			// this 1-based index directly.
			var rowIndex = 2;
			foreach (var c in content)
			{
				// Empty rows are skipped, but rowIndex still advances so colours stay on the
				// matching row.
				if (RowIsEmpty(c)) { rowIndex++; continue; }
				processedRecords++;
				// TryProcessObject returns false only when ProcessObject throws; rows that are
				// counted as failed without an exception still return true.
				var importTuple = await TryProcessObject(c, rowIndex);
				if (!importTuple.result) importResult.NumberOfRecordsFailed++;
				if (importTuple.resourceToAddOrUpdate != null) workstationResources.Add(importTuple.resourceToAddOrUpdate);
				if (importTuple.resourceRelationToAddOrUpdate != null) workstationRelations.Add(importTuple.resourceRelationToAddOrUpdate);
				// Example: with 250 data rows the progress after 100 rows is 40 and after 200 rows
				// is 80; blank rows are excluded from processedRecords but not from the total.
				progress = ((double)processedRecords / totalRecors) * 100;
				rowIndex++;
				// Every 100 processed rows the progress is saved and the pending changes are
				// committed, so a later failure leaves earlier batches stored.
				if(processedRecords % 100 == 0)
				{
					await UpdateImportProgress((int)progress);
					await TryCommitAsync();
				}
			}
			// Commits the final partial batch so its counters reach importResult before
			// FinishImport stores them.
			await TryCommitAsync();
			await AddOrUpdateVendorModels();
			// Workstation actions are queued only when the import options allow it and at least
			// one updated asset produced parameters.
			if (import.ImportOptions.ITMAutomaticCreationOrUpdatingWorkstations && workstationResources.Count > 0) await AddToQueue(RuleActionTypeEnum.ITMAddOrUpdateWorkstation, MHModule.CMDB, workstationResources);
			if (import.ImportOptions.ITMAutomaticCreationOrUpdatingWorkstations && workstationRelations.Count > 0) await AddToQueue(RuleActionTypeEnum.ITMUpdatePersonToWorkstationAssignment, MHModule.CMDB, workstationRelations);
			// Reached only when every commit succeeded; any exception above goes to TryImport,
			// which marks the import as Error instead.
			await FinishImport(importId, DataFileImportStatus.Completed);

			return true;
		}

		/// <summary>
		/// Counters are moved into importResult only after a successful commit. On a failed commit
		/// the exception is logged and rethrown, so the import ends with an error.
		/// </summary>
		private async Task TryCommitAsync()
		{
			try
			{
				await context.CommitAsync();
				importResult.NumberOfRecordsCreated += numberOfImported;
				importResult.NumberOfRecordsUpdated += numberOfUpdated;
				importResult.NumberOfRecordsFailed += numberOfFailed;
				numberOfImported = 0;
				numberOfUpdated = 0;
				numberOfFailed = 0;
			}
			catch (Exception ex)
			{
				logger.LogError("DataFileImportService 140 " + ex.ToString(), ex);
				throw;
			}
		}


		/// <summary>
		/// Prepares all state that row processing reads: the import record, the parsed file, the
		/// source and destination attribute lists, the dictionaries and the person-assignment
		/// context.
		/// </summary>
		private async Task<bool> InitImport()
		{
			// A fresh result object is used for each run, so counts never carry over from an
			// earlier call.
			importResult = new DataFileImportResult();
			var includes = new DataQuery();
			includes = includes.AddWith("ImportFile.FileRepository");
			var importDefinition = await context.DataFileImportRepository.GetAsync(importId, includes);

			import = importDefinition.Data.FirstOrDefault();
			// Only imports still in the New state are started, so calling TryImport again on the
			// same id does nothing.
			if (import.Status != (int)DataFileImportStatus.New) return false;

			// When the file lives in a file repository, its record is replaced by the resolved
			// resource before the name and content are read.
			if (import.ImportFile.FileRepositoryId != null)
				import.ImportFile = await new FileResourceService(context).GetFileResource(import.ImportFile);


			import.Status = (int)DataFileImportStatus.InProgress;
			import.StartDate = DateTime.Now;
			import.ImportResult = new DataFileImportResult();
			// The InProgress status is committed before parsing, so it is stored even when parsing
			// or loading fails later.
			await context.DataFileImportRepository.EditAsync(import);
			await context.CommitAsync();


			// Any other extension, including .xlsx and .xls, goes to the Excel reader.
			if (System.IO.Path.GetExtension(import.ImportFile.Name).Contains(".csv"))
			{
				importFileContent = GetImportCSVFileContent(import.ImportFile.Content);
			}
			else importFileContent = GetImportExcelFileContent(import.ImportFile.Content);

			// Order matters: source attributes come from the header parsed above, and the
			// identification lists index into the source and destination lists built just before
			// them.
			sourceAttributes = GetSourceAttributes();
			destinationAttributes = await GetDestinationAttributes();
			sourceIdentificationAttributes = GetSourceIdentificationAttributes();
			destinationIdentificationAttributes = GetDestinationIdentificationAttributes();

			var dictionaryQuery = new DataQuery();
			dictionaryQuery.AddWith("Values");
			dictionaries = (await context.DictionaryDefinitionRepository.GetAllAsync(dictionaryQuery)).Data;

			// The person-assignment context is read from the action parameters stored for
			// ITMAddResourcesRelations; when they are missing or hold no value, 1 (UsedById) is
			// used.
			var actionParams = await context.RuleActionDefinitionRepository.GetActionParametersByActionCode((int)RuleActionTypeEnum.ITMAddResourcesRelations);
			if (!string.IsNullOrEmpty(actionParams))
			{
				contextOfAssignmentPersonToAsset = JsonConvert.DeserializeObject<ITMActionParams>(actionParams).ContextOfAssignmentPersonToAsset;
			}
			if(contextOfAssignmentPersonToAsset == null) contextOfAssignmentPersonToAsset = 1;
			// The derived class loads its own state last, once every shared list is ready.
			return await InitObjects();
		}

		/// <summary>
		/// Wraps ProcessObject so one bad row is logged, coloured red with the exception message
		/// and counted, and the loop goes on to the next row.
		/// </summary>
		private async Task<(bool result, ITMBaseAction.ResourceAddOrUpdateParams resourceToAddOrUpdate, ITMBaseAction.ResourceRelationAddOrUpdateParams resourceRelationToAddOrUpdate)> TryProcessObject(string[] rowValues, int rowIndex)
		{
			try
			{
				return await ProcessObject(rowValues, rowIndex);
			}
			catch (Exception ex)
			{
				logger.LogError("DataFileImportService 247 " + ex.ToString(), ex);
				var importDefinition = await context.DataFileImportRepository.GetAsync(importId);
				var import = importDefinition.Data.First();
				var filePath = GetImportFilePath(import);
				SetRowColor(filePath, rowIndex, XLColor.Red, ex.Message);
				return (false, null, null);
			}
		}


		/// <summary>
		/// Returns every value reached by following a dotted path such as "Owner.Name"; an empty
		/// path or a null object yields nothing.
		/// </summary>
		public static IEnumerable<object> GetNestedValues(object obj, string propertyPath)
		{
			if (obj == null) yield break;
			if (string.IsNullOrWhiteSpace(propertyPath)) yield break;
			var parts = propertyPath.Split('.');
			foreach (var val in GetNestedValuesRecursive(obj, parts, 0))
			{
				yield return val;
			}
		}




		/// <summary>
		/// Collections are flattened at every step: if Owners is a list of two people,
		/// "Owners.Name" yields both names.
		/// </summary>
		private static IEnumerable<object> GetNestedValuesRecursive(object obj, string[] parts, int index)
		{
			if (obj == null) yield break;
			if (index >= parts.Length) yield break;


			if (obj is System.Collections.IEnumerable enumerable && !(obj is string))
			{
				foreach (var item in enumerable)
				{
					foreach (var val in GetNestedValuesRecursive(item, parts, index)) yield return val;
				}
				yield break;
			}

			var type = obj.GetType();
			var prop = type.GetProperty(parts[index]);
			// When the type has no property of that name, the step looks instead for an entry in
			// AttributeValues whose attribute Name equals the part, and returns that value without
			// following any further parts.
			if (prop == null)
			{

				var attrProp = type.GetProperty("AttributeValues");
				if (attrProp == null) yield break;
				var attrValue = attrProp.GetValue(obj, null);
				if (attrValue == null) yield break;
				var enumerableValue = attrValue as System.Collections.IEnumerable;
				if (enumerableValue == null) yield break;

				var found = enumerableValue.OfType<AttributeValue>()
					.FirstOrDefault(x => x?.Attribute?.Name == parts[index]);
				if (found == null) yield break;
				yield return found.GetValue();
				yield break;
			}
			var propValue = prop.GetValue(obj, null);
			// On the last part the raw value is returned, even when it is null or a collection.
			if (index == parts.Length - 1)
			{
				yield return propValue;
			}
			else
			{
				foreach (var val in GetNestedValuesRecursive(propValue, parts, index + 1))
				{
					yield return val;
				}
			}
		}



		/// <summary>
		/// Finds the loaded candidates that match the row, then creates a new record when there are
		/// none or updates the single match; two or more matches leave the row unchanged and
		/// uncoloured.
		/// </summary>
		private async Task<(bool result, ITMBaseAction.ResourceAddOrUpdateParams resourceToAddOrUpdate, ITMBaseAction.ResourceRelationAddOrUpdateParams resourceRelationToAddOrUpdate)> ProcessObject(string[] rowValues, int rowIndex)
		{
			var result = true;
			ITMBaseAction.ResourceAddOrUpdateParams workstationResource = null;
			ITMBaseAction.ResourceRelationAddOrUpdateParams workstationRelation = null;
			var _models = new List<BaseModel>();
			// A model matching more than one identification parameter is added only once.
			foreach (var identificationParam in GetIdentificationParameters(rowValues))
			{
				foreach (var model in models)
				{
					var nestedValues = GetNestedValues(model, identificationParam.DestinationAttributeName);
					var deqValue = identificationParam.SourceAttributeValue;

					// Only string source values are compared case-insensitively: the candidate
					// values are uppercased too, and Guids are turned into uppercase strings, so
					// "ab12…" can equal a stored Guid.
					if (deqValue is string strDeqValue)
					{
						deqValue = strDeqValue.ToUpper();
						nestedValues = nestedValues
							.Select(x => x is Guid guid ? guid.ToString().ToUpper() : (x is string s ? s.ToUpper() : x))
							.ToList();
					}
						

					// A candidate matches if any value on its path equals the row value; one
					// identification parameter matching is enough.
					if (nestedValues.Any(val => val != null && val.Equals(deqValue)) && !_models.Contains(model))
						_models.Add(model);
				}
			}
				var importDefinition = await context.DataFileImportRepository.GetAsync(importId);
			var import = importDefinition.Data.First();
			var filePath = GetImportFilePath(import);
			// No identification attributes (NoIdentification) means no parameters and so no
			// matches, so every row creates a new record.
			if (_models.Count == 0)
			{
				bool importRowResult = false;
				var model = await GetNewObject(rowValues, import.FieldsMapping.Mappings);
				if (model != null)
				{
					// numberOfImported counts only creations since the last commit, so the value
					// passed to CheckLicense is that count plus one; an exceeded limit throws and
					// the row is coloured red by TryProcessObject.
					if (await CheckLicense(numberOfImported + 1))
						importRowResult = await SaveNewObject(model);
					else
						throw new Exception("License limit exceeded!");
					// Vendor and model are collected even when the save failed.
					if(model is Asset) AddToVendorModelsToAddOrUpdateDictionary((model as Asset).Vendor, (model as Asset).Model);
				}
				if (importRowResult)
				{
					numberOfImported++;
					SetRowColor(filePath, rowIndex, XLColor.Green);
				}
				else
				{
					numberOfFailed++;
					SetRowColor(filePath, rowIndex, XLColor.Red);
				}
				return (result, workstationResource, workstationRelation);
			}
			else if (_models.Count == 1)
			{
				// The asset's fields are captured before UpdateObject so later comparisons can
				// tell which values the row changed.
				var recordUsedById = default(Guid?);
				var recordManagedById = default(Guid?);
				var recordName = string.Empty;
				var recordInventoryNo = string.Empty;
				var recordDescription = string.Empty;
				var _model = _models.First();
				if (_model is Asset)
				{
					recordUsedById = (_model as Asset).UsedById;
					recordManagedById = (_model as Asset).ManagedById;
					recordName = (_model as Asset).Name;
					recordInventoryNo = (_model as Asset).InventoryNo;
					recordDescription = (_model as Asset).Description;
				}
				var updateResult = await UpdateObject(rowValues, _model, import.FieldsMapping.Mappings);
				// A false update, for example a value that breaks a unique attribute, is counted
				// as failed without colouring the row.
				if (updateResult)
				{
					await SaveUpdateObject(_model);
					numberOfUpdated++;
					SetRowColor(filePath, rowIndex, XLColor.Gray);
					// Any change to name, inventory number or description produces the same
					// workstation resource parameters; the checks after it only rebuild the same
					// result.
					if (_model is Asset && (_model as Asset).Name != recordName)
						workstationResource = await GetWorkstationResourceToAddOrUpdate((Asset)_model);
					if (_model is Asset && (_model as Asset).InventoryNo != recordInventoryNo)
						workstationResource = await GetWorkstationResourceToAddOrUpdate((Asset)_model);
					if (_model is Asset && (_model as Asset).Description != recordDescription)
						workstationResource = await GetWorkstationResourceToAddOrUpdate((Asset)_model);
					// A relation is built only for the person field chosen by
					// contextOfAssignmentPersonToAsset, and only when that field changed.
					if (_model is Asset && (_model as Asset).UsedById != recordUsedById && contextOfAssignmentPersonToAsset == 1)
						workstationRelation = await GetWorkstationPersonResourceRelationToAddOrUpdate((Asset)_model, recordUsedById, (int)contextOfAssignmentPersonToAsset);
					if (_model is Asset && (_model as Asset).ManagedById != recordManagedById && contextOfAssignmentPersonToAsset == 0)
						workstationRelation = await GetWorkstationPersonResourceRelationToAddOrUpdate((Asset)_model, recordManagedById, (int)contextOfAssignmentPersonToAsset);
					if (_model is Asset) AddToVendorModelsToAddOrUpdateDictionary((_model as Asset).Vendor, (_model as Asset).Model);
				}
				else numberOfFailed++;
				return (result, workstationResource, workstationRelation);
			}
			return (result, workstationResource, workstationRelation);
		}
		/// <summary>
		/// Only edits the record; the change is saved by the TryCommitAsync that follows it in
		/// Import.
		/// </summary>
		private async Task<bool> UpdateImportProgress(int progress)
		{
			var importDefinition = await context.DataFileImportRepository.GetAsync(importId);
			var import = importDefinition.Data.FirstOrDefault();
			import.Progress = progress;
			await context.DataFileImportRepository.EditAsync(import);
			return true;
		}

		/// <summary>
		/// Stores the final status, progress 100, the result counts and the end time; it returns
		/// true whether the first commit worked or not.
		/// </summary>
		private async Task<bool> FinishImport(Guid importId, DataFileImportStatus status)
		{
			var importDefinition = await context.DataFileImportRepository.GetAsync(importId);
			var import = importDefinition.Data.FirstOrDefault();
			import.Status = (int)status;
			import.Progress = 100;
			import.ImportResult = importResult;
			import.EndDate = DateTime.Now;
			await context.DataFileImportRepository.EditAsync(import);
			try
			{
				await context.CommitAsync();
			}
			catch (Exception ex)
			{
				using (var scope = scopeFactory.CreateScope())
				{
					var errorContext = scope.ServiceProvider.GetRequiredService<DAOContext>();
					var importDefinitionError = await errorContext.DataFileImportRepository.GetAsync(importId);
					var importError = importDefinitionError.Data.FirstOrDefault();
					importResult.ExceptionString = ex.InnerException?.Message ?? ex.Message;
					importResult.ExceptionStack = ex.ToString();
					importError.Status = (int)DataFileImportStatus.Error;
					importError.Progress = 100;
					importError.ImportResult = importResult;
					importError.EndDate = DateTime.Now;
					await errorContext.DataFileImportRepository.EditAsync(importError);
					await errorContext.CommitAsync();

				}
			}
			return true;
		}

		protected async Task<bool> UpdateObject(string[] sourceObject, BaseModel model, List<Pelbefen.Domain.Entities.Synchronization.DataSource.DataSourceAttributePair> mappings)
		{
			return await MapFields(sourceObject, model, mappings);
		}


		/// <summary>
		/// Applies each mapping pair to the destination, reading the source cell whose column index
		/// is the pair's SourceAttribute.Id and finding the destination attribute by Id text.
		/// </summary>
		protected async Task<bool> MapFields(string[] sourceObject, BaseModel destinationObject, List<Pelbefen.Domain.Entities.Synchronization.DataSource.DataSourceAttributePair> mappings)
		{
			foreach (var pair in mappings)
			{

				var destinationAttribute = destinationAttributes
					.Where(x => x.Id.ToString() == pair.DestinationAttribute.Id).FirstOrDefault();
				var propertyValue = sourceObject[Convert.ToInt32(pair.SourceAttribute.Id)];

				// System attributes go to the derived class's MapValue; all others become custom
				// attribute values.
				if (destinationAttribute.SystemAttributeCode != null)
				{
					try
					{
						var succsess = await MapValue(destinationAttribute, destinationObject, propertyValue);
						// A false result stops the mapping at once and fails the whole row;
						// exceptions, however, are only logged and the next pair is still mapped.
						if (!succsess) return false;
					}
					catch (Exception ex)
					{
						logger.LogError("DataFileImportService 342 " + ex.ToString(), ex);
					}
					continue;
				}
				try
				{
					var succsess = await MapCustomValue(destinationAttribute, destinationObject, propertyValue);
					if (!succsess) return false;
				}
				catch (Exception ex)
				{
					logger.LogError("DataFileImportService 353 " + ex.ToString(), ex);
				}
			}

			return true;
		}


		/// <summary>
		/// The abstract members below are the record-specific steps: InitObjects runs at the end of
		/// InitImport, and the rest are called per row by ProcessObject and MapFields.
		/// </summary>
		protected abstract Task<bool> InitObjects();
		protected abstract Task<BaseModel> GetNewObject(string[] sourceObject, List<Pelbefen.Domain.Entities.Synchronization.DataSource.DataSourceAttributePair> mappings);
		protected abstract Task<bool> SaveNewObject(BaseModel model);
		protected abstract Task<bool> SaveUpdateObject(BaseModel model);
		protected abstract Task<bool> MapValue(AttributeDefinition destinationAttribute, BaseModel destinationObject, object propertyValue);
		protected abstract Task<bool> CheckLicense(int numberOfNewItems);
		protected abstract Task<List<AttributeDefinition>> GetDestinationAttributes();

		/// <summary>
		/// Builds the attribute value from the trimmed text: Bit becomes false unless the text
		/// parses as true, dates and numbers become null when they do not parse, and dictionary
		/// values are matched by exact Value text.
		/// </summary>
		private async Task<AttributeValueForManipulationDto> PrepareAttributeValue(AttributeDefinition destinationAttribute, object propertyValue)
		{
			var attributeValue = new AttributeValueForManipulationDto
			{
				AttributeId = destinationAttribute.Id,
				DataType = (int)destinationAttribute.DataType
			};
			var _propertyValue = (propertyValue?.ToString() ?? "").Trim();

			// The first matching branch wins, so Decimal attributes are parsed as float into
			// NumericValue.
			if (destinationAttribute.DataType == AttributeDataType.Bit)
				attributeValue.BitValue = (bool?)GetBoolean(_propertyValue);
			else if (destinationAttribute.DataType == AttributeDataType.DateTime)
				attributeValue.DateTimeValue = (DateTime?)GetDateTime(_propertyValue);
			else if (destinationAttribute.DataType == AttributeDataType.Decimal)
				attributeValue.NumericValue = (float?)GetNumeric(_propertyValue);
			else if (destinationAttribute.DataType == AttributeDataType.Decimal)
				attributeValue.DecimalValue = (decimal?)GetDecimal(_propertyValue);
			else if (destinationAttribute.DataType == AttributeDataType.String)
				attributeValue.StringValue = _propertyValue;
			else if (destinationAttribute.DataType == AttributeDataType.String)
				attributeValue.StringValue = _propertyValue;
			else if (destinationAttribute.DataType == AttributeDataType.DictionaryValue)
				attributeValue.DictionaryValueId = dictionaries.Where(x => x.Id == destinationAttribute.DictionaryDefinitionId)
					.FirstOrDefault()?.Values?.Where(x => x.Value == _propertyValue).FirstOrDefault()?.Id;
			return attributeValue;
		}

		/// <summary>
		/// Checks uniqueness first when the attribute is marked Unique, and only then stores the
		/// value on objects that implement IAttributeModel; other objects are left unchanged but
		/// still return true.
		/// </summary>
		private async Task<bool> MapCustomValue(AttributeDefinition destinationAttribute, BaseModel destinationObject, object propertyValue)
		{
			var value = await PrepareAttributeValue(destinationAttribute, propertyValue);


			if (destinationAttribute.Unique ==true)
			{
				var lstValue = new List<AttributeValueForManipulationDto>();
				lstValue.Add(value);
				var count = (await new AttributeService(context, (MHModule)destinationAttribute.Module, (BusinessObjectType)destinationAttribute.BusinessObject).CheckUnique(destinationObject, lstValue));
				// CheckUnique returns the conflicting entries, so any entry means another record
				// already holds the value.
				if (count.Count() > 0)
					return false;
			}

			if (destinationObject is IAttributeModel attributeModel)
			{
				attributeModel.UpdateAttributeValue(destinationAttribute, value);
			}
			return true;
		}

		/// <summary>
		/// Runs the same uniqueness test as MapCustomValue without storing the value, for derived
		/// classes that check before they map.
		/// </summary>
		protected async Task<bool> CheckUniqAttribute(AttributeDefinition destinationAttribute, BaseModel destinationObject, object propertyValue)
		{
			var value = await PrepareAttributeValue(destinationAttribute, propertyValue);

			if (destinationAttribute.Unique == true)
			{
				var lstValue = new List<AttributeValueForManipulationDto>();
				lstValue.Add(value);
				var count = (await new AttributeService(context, (MHModule)destinationAttribute.Module, (BusinessObjectType)destinationAttribute.BusinessObject).CheckUnique(destinationObject, lstValue));
				if (count.Count() > 0)
					return false;
			}
			return true;
		}

		/// <summary>
		/// A missing property, a missing public setter or a value of the wrong type is logged
		/// rather than thrown, so the property is simply left as it was.
		/// </summary>
		protected void TrySetPropertyValue(Object o, string propertyName, object propertyValue)
		{
			try
			{
				o.GetType().GetProperty(propertyName).GetSetMethod().Invoke(o, new object[] { propertyValue });   // set property value
			}
			catch (Exception ex)
			{
				logger.LogError("DataFileImportService 449 " + ex.ToString(), ex);
			}
		}

		/// <summary>
		/// bool.TryParse accepts only "true" or "false" in any case; text such as "1" or "yes"
		/// gives false.
		/// </summary>
		protected object GetBoolean(string propertyValue)
		{
			bool value = false;
			bool.TryParse(propertyValue ?? "", out value);
			return value;
		}

		/// <summary>
		/// Parses with the current culture's formats; text that does not parse gives null, which
		/// leaves the attribute value empty.
		/// </summary>
		protected object GetDateTime(string propertyValue)
		{
			if (DateTime.TryParse(propertyValue ?? "", out var value))
				return value;
			return null;
		}

		protected object GetNumeric(string propertyValue)
		{ 
			if (float.TryParse(propertyValue ?? "", out var value))
				return value;
			return null;
		}

		protected object GetDecimal(string propertyValue)
		{
			if (decimal.TryParse(propertyValue ?? "", out var value))
				return value;
			return null;
		}

		/// <summary>
		/// Each header cell becomes an attribute named after its text, so a column's position in
		/// this list equals its index in every row.
		/// </summary>
		private List<AttributeDefinition> GetSourceAttributes()
		{
			var result = new List<AttributeDefinition>();

			foreach (var val in importFileContent[0])
				result.Add(new AttributeDefinition { Name = val });

			return result;
		}

		private List<AttributeDefinition> GetSourceIdentificationAttributes()
		{
			var result = new List<AttributeDefinition>();
			// With NoIdentification both identification lists stay empty, which leads
			// ProcessObject to create a new record for each row.
			if (import.Identification.NoIdentification == true) return result;
			foreach (var attr in import.Identification.IdentificationAttributes.Select(x => x.SourceAttribute))
			{
				// The source attribute Id holds the column index; an index beyond the header width
				// throws.
				var attrDef = sourceAttributes[Convert.ToInt32(attr.Id)];
				if (attrDef != null)
					result.Add(attrDef);
			}
			return result;
		}

		private List<AttributeDefinition> GetDestinationIdentificationAttributes()
		{
			var result = new List<AttributeDefinition>();
			if (import.Identification.NoIdentification == true) return result;
			foreach (var attr in import.Identification.IdentificationAttributes.Select(x => x.DestinationAttribute))
			{
				var attrDef = destinationAttributes
					.Where(x => x.Id.ToString() == attr.Id).FirstOrDefault();
				if (attrDef != null)
					result.Add(attrDef);
			}
			return result;
		}

		/// <summary>
		/// Pairs source and destination identification attributes by position: the nth destination
		/// name is written onto the nth parameter built from the source values.
		/// </summary>
		protected List<IdentificationParameters> GetIdentificationParameters(string[] rowValues)
		{
			var result = new List<IdentificationParameters>();

			foreach (var attrDef in sourceIdentificationAttributes)
			{
				// The column is found by header name, so when two headers share a name the first
				// column's value is used.
				var propertyName = sourceAttributes.Where(x => x.Name == attrDef.Name).FirstOrDefault();
				result.Add(new IdentificationParameters { SourceAttributeValue = rowValues[sourceAttributes.IndexOf(propertyName)] });
			}

			int index = 0;
			// If there are more destination identification attributes than source ones, the
			// indexer throws for the extra entry.
			foreach (var attrDef in destinationIdentificationAttributes)
			{
				result[index].DestinationAttributeName = attrDef.Name;
				index++;
			}
			return result;
		}


		private string[][] GetImportCSVFileContent(byte[] content)
		{
			// Splitting on both \r and \n with empty entries removed also drops blank lines, so
			// CSV row numbers can differ from the file's own lines.
			var lines = Encoding.Default.GetString(content).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
			char separator = ',';
			// The separator is a semicolon when the first line contains one, otherwise a comma;
			// values are not unquoted.
			if (lines.Count > 0 && lines[0].IndexOf(';') >= 0) separator = ';';
			return lines.Select(x => x.Split(separator)).ToArray();
		}

		private string[][] GetImportExcelFileContent(byte[] content)
		{
			var result = new List<string[]>();
			// ExcelDataReader needs the code-pages provider to decode the legacy encodings found
			// in older .xls files.
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
			using (var stream = new MemoryStream(content))
			{
				using (var reader = ExcelReaderFactory.CreateReader(stream))
				{
					// Rows from every worksheet are appended in order, so only the first row of
					// the first sheet is treated as the header.
					do
					{
						while (reader.Read())
						{
							// read cell
							string[] arrVal = new string[reader.FieldCount];
							for (int i = 0; i < reader.FieldCount; i++)
								arrVal[i] = reader.GetValue(i)?.ToString() ?? "";
							result.Add(arrVal);
						}
					} while (reader.NextResult());
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// Builds the workstation parameters for ITM from the asset's own fields and from agent and
		/// domain-controller data read per asset.
		/// </summary>
		private async Task<ITMBaseAction.ResourceAddOrUpdateParams> GetWorkstationResourceToAddOrUpdate(Asset asset)
		{
			var result = new ITMBaseAction.ResourceAddOrUpdateParams
			{
				Type = (int)ITMResourceType.Workstation,
				OUId = asset.OrganizationalStructureId.ToString() ?? "",
				LUId = asset.LocationStructureId.ToString() ?? "",
				Name = asset.Name ?? "",
				InventoryNo = asset.InventoryNo ?? "",
				Description = asset.Description ?? "",
				DomainControllerName = await context.AssetRepository.GetAssetDomainControllerName(asset.Id),
				DomainControllerAddress = await context.AssetRepository.GetAssetDomainControllerAddress(asset.Id),
				AgentId = await context.AssetRepository.GetITMAgentIdByAssetId(asset.Id),
				PelbefenId = (await context.AssetRepository.GetAgentAssetIdByAssetId(asset.Id)).ToString() ?? ""
			};
			return result;
		}

		private async Task<ITMBaseAction.ResourceRelationAddOrUpdateParams> GetWorkstationPersonResourceRelationToAddOrUpdate(Asset asset, Guid? oldUsedOrManagedById, int contextOfAssignmentPersonToAsset)
		{
			var result = new ITMBaseAction.ResourceRelationAddOrUpdateParams
			{
				Type = (int)ITMResourceRelationType.WorkstationPerson,
				SlaveId = (await context.AssetRepository.GetAgentAssetIdByAssetId(asset.Id)).ToString() ?? "",
			};
			// Context 0 uses the managing person and any other value uses the user; when the new
			// person is null, the old id is sent as MasterId and Deleted is set to true.
			if (contextOfAssignmentPersonToAsset == 0)
			{
				result.MasterId = (asset.ManagedById == null ? oldUsedOrManagedById : asset.ManagedById).ToString() ?? "";
				result.Deleted = asset.ManagedById == null ? true : false;
			}
			else
			{
				result.MasterId = (asset.UsedById == null ? oldUsedOrManagedById : asset.UsedById).ToString() ?? "";
				result.Deleted = asset.UsedById == null ? true : false;
			}
			// A fixed label is written to CreatedBy for an assignment and to RemovedBy for a
			// removal.
			if (result.Deleted == false)
				result.CreatedBy = "Import zasobów";
			else
				result.RemovedBy = "Import zasobów";
			return result;
		}

		/// <summary>
		/// The payload is serialised twice: once as the request body, then again inside the
		/// ITMActionParams stored in Parameters; the queue entry is committed at once.
		/// </summary>
		private async Task AddToQueue(RuleActionTypeEnum actionCode, MHModule module, object o)
		{
			var ruleActionToExecute = new RuleActionQueue
			{
				Id = Guid.NewGuid(),
				ActionCode = (int)actionCode,
				Module = (int)module,
				Status = (int)ActionExecutionStatusEnum.Scheduled,
				WithResult = true,
				RepeatInErrorCase = true,
				CreatedDate = DateTime.UtcNow
			};
			ruleActionToExecute.Parameters = JsonConvert.SerializeObject(new ITMActionParams { IsQueuable = true, RequestBody = JsonConvert.SerializeObject(o) });
			await context.RuleActionQueueRepository.AddAsync(ruleActionToExecute);
			await context.CommitAsync();
		}

		/// <summary>
		/// Example: ("Dell","X1") then ("DELL","x1") leaves one key "Dell" with the list ["X1"]; a
		/// vendor with no model gets an empty list.
		/// </summary>
		private void AddToVendorModelsToAddOrUpdateDictionary(string vendor, string model)
		{
			// A missing vendor adds nothing.
			if (string.IsNullOrEmpty(vendor)) return;
			var uniqueVendor = vendorModelsToAddOrUpdate.Where(x => x.Key.ToUpper() == vendor.ToUpper()).Select(x => x.Key).FirstOrDefault();
			if (!string.IsNullOrEmpty(vendor) && string.IsNullOrEmpty(uniqueVendor))
			{
				if (!string.IsNullOrEmpty(model))
					vendorModelsToAddOrUpdate.Add(vendor, new List<string> { model });
				else
					vendorModelsToAddOrUpdate.Add(vendor, new List<string>());
			}
			uniqueVendor = vendorModelsToAddOrUpdate.Where(x => x.Key.ToUpper() == vendor.ToUpper()).Select(x => x.Key).FirstOrDefault();
			if (!string.IsNullOrEmpty(model) && !string.IsNullOrEmpty(uniqueVendor) && !vendorModelsToAddOrUpdate[uniqueVendor].Any(x => x.ToUpper() == model.ToUpper()))
			{
				vendorModelsToAddOrUpdate[uniqueVendor].Add(model);
			}
		}

		/// <summary>
		/// Vendors whose model list is empty cause no call; the repository changes are saved by the
		/// commit in FinishImport.
		/// </summary>
		private async Task AddOrUpdateVendorModels()
		{
			foreach (var key in vendorModelsToAddOrUpdate)
			{
				foreach (var model in key.Value)
				{
					await context.AssetVendorRepository.AddOrUpdate(key.Key, model);
				}
			}
		}

		/// <summary>
		/// A row is empty when every cell is null, empty or whitespace.
		/// </summary>
		private bool RowIsEmpty(string[] row)
		{
			foreach(var r in row)
			{
				if (!string.IsNullOrEmpty((r ?? "").Trim())) return false;
			}
			return true;
		}

		/// <summary>
		/// The coloured copy is expected at &lt;common app
		/// data&gt;/Pelbefen/Web.API/FileResources/&lt;ImportFileId&gt;.xlsx; without an
		/// ImportFileId the thrown exception is swallowed and an empty path is returned.
		/// </summary>
		private string GetImportFilePath(DataFileImport import)
		{
			var filePath = string.Empty;
			try
			{
				var parentPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Pelbefen", "Web.API", "FileResources");
				if (import.ImportFileId == null) throw new Exception("Import file was not found!");
				var fileName = $"{import.ImportFileId}.xlsx";
				filePath = System.IO.Path.Combine(parentPath, fileName);
			}
			catch 
			{				
			}
			return filePath;
		}

		/// <summary>
		/// Opens, changes and saves the workbook once for each call, so every processed row
		/// rewrites the file; a missing file or other extension means nothing is written.
		/// </summary>
		private void SetRowColor(string filePath, int rowIndex, XLColor color, string? errorMessage = null)
		{
			if(string.IsNullOrEmpty(filePath) || string.IsNullOrWhiteSpace(filePath)) return;
			if (!File.Exists(filePath)) return;
			var ext = System.IO.Path.GetExtension(filePath).ToLower();
			if (ext != ".xlsx" && ext != ".xls") return;
			using (var wb = new XLWorkbook(filePath))
			{
				var worksheet = wb.Worksheet(1);
				var xlRow = worksheet.Row(rowIndex);
				foreach (var cell in xlRow.Cells())
				{
					cell.Style.Fill.BackgroundColor = color;
				}
				if (!string.IsNullOrEmpty(errorMessage))
				{
					// The message goes in the column after the last used cell, for example column
					// 6 when column 5 is the last used one, or column 1 when the row has no used
					// cells.
					var colIndex = (xlRow.LastCellUsed()?.Address.ColumnNumber + 1) ?? 1;
					var errorCell = worksheet.Cell(rowIndex, colIndex);
					errorCell.Value = errorMessage;
				}
				wb.Save();
			}
		}
	}
}
