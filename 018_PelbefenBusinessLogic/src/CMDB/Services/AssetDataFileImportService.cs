/*
 * Imports assets from rows of a data file by filling in the hooks of DataFileImportService.
 * InitObjects preloads the existing assets, the attribute definitions and name-to-id lookup
 * tables. MapValue turns each trimmed cell into an id, date, number or string and sets it by
 * attribute name, using the names produced by GetDestinationAttributes. GetNewObject maps a row
 * into a new Asset and advances the auto-number counters. SaveNewObject or SaveUpdateObject then
 * store the asset, its service-company relations, history records and, for types flagged for both
 * asset and configuration item, a linked ConfigurationItem. The lookup tables and counters are
 * filled only in InitObjects, so it has to run before any mapping or saving.
 */
using AutoMapper.Execution;
using DocumentFormat.OpenXml.Drawing;
using LinqKit;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Org.BouncyCastle.Ocsp;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.BusinessLogic.Services.Other;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Reflection.Emit;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.CMDB.Services
{
using AssetRelation = Pelbefen.Domain.Entities.AssetManagement.Assets.AssetRelation;
using ConfigurationItem = Pelbefen.Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem;
    public class AssetDataFileImportService : DataFileImportService
    {
        /// <summary>
        /// Builds the history records that SaveUpdateObject writes after each edited asset.
        /// </summary>
        private readonly AssetHistoryService historyService;
        /// <summary>
        /// Every stored asset with its AttributeValues, loaded once in InitObjects and also added
        /// to the base class's models list.
        /// </summary>
        protected List<Domain.Entities.AssetManagement.Assets.Asset> assets { get; set; }
        /// <summary>
        /// Asset attribute definitions of the CMDB module; the same list is handed to the
        /// repository edit and to history building.
        /// </summary>
        private List<AttributeDefinition> assetAttributes { get; set; }
        /// <summary>
        /// Asset type full path name to type id; when two types share a path, the first one loaded
        /// keeps the key.
        /// </summary>
        private Dictionary<string, Guid> assetTypes { get; set; }
        /// <summary>
        /// Every translated text of a state's name points to that state, so a cell written in any
        /// stored language resolves.
        /// </summary>
        private Dictionary<string, Guid> assetStates { get; set; }
        /// <summary>
        /// Location full path name to location structure id, first entry kept on duplicates.
        /// </summary>
        private Dictionary<string, Guid> assetLocationStructures { get; set; }
        /// <summary>
        /// Organizational structure full path name to id, first entry kept on duplicates.
        /// </summary>
        private Dictionary<string, Guid> assetOrganizationStructures { get; set; }
        /// <summary>
        /// Holds each person twice, under "first last" and "last first", both pointing to the same
        /// id.
        /// </summary>
        private Dictionary<string, Guid> personNames { get; set; }
        /// <summary>
        /// Contact email address to the PersonId of the contact's first relation.
        /// </summary>
        private Dictionary<string, Guid> personEmails { get; set; }
        /// <summary>
        /// Login name to person id, used exactly as the repository returns it.
        /// </summary>
        private Dictionary<string, Guid> personLogins { get; set; }
        /// <summary>
        /// Subcontractor organization name to id; only these names are accepted as service
        /// companies.
        /// </summary>
        private Dictionary<string, Guid> assetServiceCompanies { get; set; }
        /// <summary>
        /// Id of the first relation context with the ServiceCompany system code, or null when there
        /// is none; stamped on every service-company relation.
        /// </summary>
        private Guid? serviceCompanyContext { get; set; }
        /// <summary>
        /// Running global asset counter, advanced once per mapped new row.
        /// </summary>
        private int globalAssetLastAutoNumber { get; set; }
        /// <summary>
        /// Running counter per asset type id; a type with no entry here gets 0 as its type number.
        /// </summary>
        private Dictionary<Guid, int> assetTypeLastAutoNumbers { get; set; }
        /// <summary>
        /// Product name to id, inverted from the repository's id-to-name dictionary.
        /// </summary>
        private Dictionary<string, Guid> products { get; set; }
        /// <summary>
        /// Name of any organization to id, inverted the same way as products.
        /// </summary>
        private Dictionary<string, Guid> organizations { get; set; }

        public AssetDataFileImportService(DAOContext context, Microsoft.Extensions.Logging.ILogger<DataFileImportService> logger, AssetHistoryService historyService, Microsoft.Extensions.DependencyInjection.IServiceScopeFactory scopeFactory) : base(context, logger, scopeFactory)
        {
            this.historyService = historyService;
        }

        /// <summary>
        /// Fills every cache this class reads later, one repository call each, and always reports
        /// success; all lookups use the default case-sensitive key match, so cells must match the
        /// stored text exactly apart from the trim done in MapValue.
        /// </summary>
        protected async override Task<bool> InitObjects()
        {
            // Asks for AttributeValues to be included so the loaded assets carry their attribute
            // values.
            var incDeleted = new Utilities.DataQueries.DataQuery().AddWith(nameof(Domain.Entities.AssetManagement.Assets.Asset.AttributeValues));
            var res = await context.AssetRepository.GetAllAsyncBase(incDeleted);
            assets = res.Data;
            assets.ForEach(x => models.Add(x));
            var assetAttributesResult = await context.AttributeDefinitionDAORepository.GetAllAsync((int)MHModule.CMDB, (int)BusinessObjectType.Asset, new DataQuery());
            assetAttributes = assetAttributesResult.Data;
            var types = await context.AssetCITypesRepository.GetAllAssetCITypeIdWithName();
            assetTypes = new Dictionary<string, Guid>();
            types.ForEach(x =>
            {
                // The ContainsKey guard here and in the loops below skips duplicate keys instead
                // of letting Dictionary.Add throw.
                if (!assetTypes.ContainsKey(x.FullPathName))
                {
                    assetTypes.Add(x.FullPathName, x.Id);
                }                
            });
            var states = (await context.AssetStateRepository.GetAllAsNoTracking()).Data;
            assetStates = new Dictionary<string, Guid>();
            states.ToList().ForEach(x =>
            {
                // Every language entry of the state's name becomes a key; a text shared by two
                // states keeps the first state.
                foreach (var entry in x.Name.Entries)
                {
                    if (!assetStates.ContainsKey(entry.Text))
                    {
                        assetStates.Add(entry.Text, x.Id);
                    }
                    
                }
            });
            var locationStructures = (await context.LocationStructureRepository.GetAllAsNoTracking()).Data;
            assetLocationStructures = new Dictionary<string, Guid>();
            locationStructures.ToList().ForEach(x =>
            {
                if (!assetLocationStructures.ContainsKey(x.FullPathName))
                {
                    assetLocationStructures.Add(x.FullPathName, x.Id);
                }                
            });
            var organizationStructures = (await context.OrganizationalStructuresRepository.GetAllAsNoTracking()).Data;
            assetOrganizationStructures = new Dictionary<string, Guid>();
            organizationStructures.ToList().ForEach(x =>
            {
                if (!assetOrganizationStructures.ContainsKey(x.FullPathName))
                {
                    assetOrganizationStructures.Add(x.FullPathName, x.Id);
                }
            });




            var persons = await context.PersonDAORepository.GetAllAsNoTracking();
            personNames = new Dictionary<string, Guid>();
            persons.Data.ToList().ForEach(x =>
            {
                // For FirstName "X" and LastName "Y" the keys are "X Y" and "Y X", so either order
                // in the file resolves.
                if (!personNames.ContainsKey(x.FirstName + " " + x.LastName))
                {
                    personNames.Add(x.FirstName + " " + x.LastName, x.Id);
                }
                if (!personNames.ContainsKey(x.LastName + " " + x.FirstName))
                {
                    personNames.Add(x.LastName + " " + x.FirstName, x.Id);
                }

            });
            var contacts = await context.ContactRepository.GetAllForPersonsAsyncAsNoTracking();
            personEmails = new Dictionary<string, Guid>();
            contacts.Data.ToList().ForEach(x =>
            {
                if (!personEmails.ContainsKey(x.EmailAddress))
                {
                    // GetValueOrDefault turns a relation without a PersonId into Guid.Empty rather
                    // than null.
                    personEmails.Add(x.EmailAddress, x.ContactRelation.FirstOrDefault().PersonId.GetValueOrDefault());
                }
            });

            var userlogins = await context.UserLoginRepository.GetUsernamePersonIdDictionary();
            personLogins = userlogins;


            // Only organizations with the subcontractor type code are loaded here, while the
            // organizations table further down holds every organization name.
            var sc = await context.OrganizationsRepository.GetAllAsNoTrackingWithSystemCode(OrganizationTypeCode.Subcontractor);
            assetServiceCompanies = new Dictionary<string, Guid>();
            sc.Data.ToList().ForEach(x =>
            {
                if (!assetServiceCompanies.ContainsKey(x.Name))
                {
                    assetServiceCompanies.Add(x.Name, x.Id);
                }           
            });
            var serviceCompanyContextResult = await context.AssetRelationContext.GetBySystemCodeAsync(OrganizationRelationContextCode.ServiceCompany);
            // Stays null when no context carries the ServiceCompany code, and new relations then
            // get a null context id.
            serviceCompanyContext = serviceCompanyContextResult.Data.FirstOrDefault()?.Id;
            // -1 is passed as the fallback, so with no stored value the first new asset gets
            // global number 0.
            var lastAssetNumber = await context.Configuration.GetIntValue(ConfigurationKey.LastAssetAutoNumber, -1);
            globalAssetLastAutoNumber = lastAssetNumber;
            assetTypeLastAutoNumbers = await context.AssetCITypesRepository.GetAssetCITypeIdLastAutoNumberDictionary();
            products = new Dictionary<string, Guid>();
            var prods = await context.ProductRepository.GetProductsIdWithNameDictionary();
            prods.ForEach(x =>
            {
                // The repository dictionary is keyed by id, so names are flipped into keys; two
                // products with one name keep the first id.
                if (!products.ContainsKey(x.Value))
                {
                    products.Add(x.Value, x.Key);
                }
            });
            organizations = new Dictionary<string, Guid>();
            var orgs = await context.OrganizationsRepository.GetOrganizationsIdWithNameDictionary();
            orgs.ForEach(x =>
            {
                if (!organizations.ContainsKey(x.Value))
                {
                    organizations.Add(x.Value, x.Key);
                }
            });


            // Loads dictionary definitions with their Values into the base class's dictionaries
            // field.
            var resultDict = await context.DictionaryDefinitionRepository.GetAllAsync(new DataQuery()
            {
                With = new List<string>()
                {
                    nameof(DictionaryDefinition.Values)
                }
            });
            dictionaries = resultDict.Data;


            return true;
        }

        /// <summary>
        /// Builds an unsaved relation linking one asset to one service company, with a fresh id,
        /// the context's DralaDexId and the service-company context.
        /// </summary>
        private AssetRelation GetAssetServiceCompanyRelation(Guid assetId, Guid scId)
        {
            return new AssetRelation()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                AssetId = assetId,
                OrganizationId = scId,
                AssetRelationContextId = serviceCompanyContext
            };
        }

        /// <summary>
        /// Returns null when MapFields fails. Otherwise it numbers the row: with a type counter at
        /// 41 and the global counter at 100, the asset gets type number 42 and global number 101.
        /// </summary>
        protected override async Task<Pelbefen.Domain.Entities.Common.BaseModel> GetNewObject(string[] sourceObject, List<DataSourceAttributePair> mappings)
        {
            var newItem = new Pelbefen.Domain.Entities.AssetManagement.Assets.Asset();
            if (await MapFields(sourceObject, newItem, mappings))
            {
                var assetAutoNumber = 0;
                // A type missing from the table leaves assetAutoNumber at 0 and its counter is not
                // created.
                if (assetTypeLastAutoNumbers.ContainsKey(newItem.AssetTypeId))
                {
                    var k = assetTypeLastAutoNumbers[newItem.AssetTypeId] + 1;
                    assetTypeLastAutoNumbers[newItem.AssetTypeId] = k;
                    assetAutoNumber = k;
                }
                // The global counter moves for every mapped row even when automatic numbering is
                // off, so numbers given later stay in step with the rows read.
                globalAssetLastAutoNumber++;
                if (import.ImportOptions.AutoGeneratingInventoryNumbers)
                {
                    // AssetBuilder receives both the type number and the global number and fills
                    // the asset's inventory number from them.
                    var builder = new AssetBuilder(context);
                    await builder.GenerateAssetAutoNumber(newItem, assetAutoNumber, globalAssetLastAutoNumber);
                }
                return newItem;
            }
            return null;
        }

        /// <summary>
        /// Adds the asset first, so its Id exists for the relations and the configuration item
        /// created after it; always returns true.
        /// </summary>
        protected async override Task<bool> SaveNewObject(Pelbefen.Domain.Entities.Common.BaseModel model)
        {
            var newAsset = model as Pelbefen.Domain.Entities.AssetManagement.Assets.Asset;
            var assetRepo = new AssetRepositoryService(context, newAsset);
            await assetRepo.AddAsync();

            // Each id collected by AddServiceCompany during mapping becomes one AssetRelation row.
            if (newAsset.ServiceCompanies != null)
            {
                foreach (var sc in newAsset.ServiceCompanies)
                {
                    var relation = GetAssetServiceCompanyRelation(newAsset.Id, sc);
                    await context.AssetRelationRepository.AddAsync(relation);
                }
            }



            // A linked ConfigurationItem is created only when the asset's type is flagged for both
            // asset and configuration item.
            if (await context.AssetCITypesRepository.GetAwailableForAssetCI(newAsset.AssetTypeId) == (int)Pelbefen.Shared.AssetCIType.AssetAndConfigurationItem)
            {
                var newCi = GetNewConfigurationItem(newAsset);
                var ciRepo = new ConfigurationItemRepositoryService(context, newCi);
                await ciRepo.AddAsync();
            }
            return true;
        }

        /// <summary>
        /// Saves an edited existing asset, records what changed and adds a missing configuration
        /// item; always returns true.
        /// </summary>
        protected async override Task<bool> SaveUpdateObject(Pelbefen.Domain.Entities.Common.BaseModel model)
        {
            var newexistingAsset = model as Domain.Entities.AssetManagement.Assets.Asset;
            var editableItem = newexistingAsset;
            // Receives the attribute definitions so the edit can deal with attribute values as
            // well as plain properties.
            var assetRepo = new AssetRepositoryService(context, editableItem, assetAttributes);
            await assetRepo.EditAsync();


            // Changes is read after EditAsync, so history is built from whatever the edit recorded
            // on the item.
            var changes = editableItem.Changes;
            var assetHistory = await historyService.GetAssetHistory(editableItem, changes, assetAttributes);

            if (assetHistory.Any())
            {
                    foreach (var history in assetHistory)
                {
                    await context.AssetHistoryRepository.AddAsync(history);
                }

            }

            if (await context.AssetCITypesRepository.GetAwailableForAssetCI(newexistingAsset.AssetTypeId) == (int)Pelbefen.Shared.AssetCIType.AssetAndConfigurationItem)
            {
                // Checks for an existing item first, so repeated imports of one asset create its
                // configuration item only once.
                if (!await context.ConfigurationItemRepository.ExistsByAssetId(newexistingAsset.Id))
                {
                    var newCi = GetNewConfigurationItem(newexistingAsset);
                    var ciRepo = new ConfigurationItemRepositoryService(context, newCi);
                    await ciRepo.AddAsync();
                }
            }
            return true;
        }

        /// <summary>
        /// Converts one cell for one attribute and stores it on the object. Returns false only when
        /// a unique attribute check fails; unresolved lookups set null and still return true.
        /// </summary>
        protected async override Task<bool> MapValue(AttributeDefinition destinationAttribute, BaseModel destinationObject, object propertyValue)
        {
            // A null cell becomes an empty string, and surrounding spaces are removed before every
            // lookup and conversion.
            var propertyValueString = (propertyValue?.ToString() ?? "").Trim();
            // System codes are tested before data types, so an attribute with a system code is
            // never parsed as a date or number.
            if (destinationAttribute.SystemAttributeCode == SystemAttributeCode.AssetType)
            {
                propertyValue = GetAssetTypeId(propertyValueString);
            }
            else if (destinationAttribute.SystemAttributeCode == SystemAttributeCode.AssetOrganization)
            {
                propertyValue = GetOrganizationId(propertyValueString);
            }
            else if (destinationAttribute.SystemAttributeCode == SystemAttributeCode.AssetDistributorOrganization)
            {
                propertyValue = GetOrganizationId(propertyValueString);
            }
            else if (destinationAttribute.SystemAttributeCode == SystemAttributeCode.AssetOrganizationalStructure)
            {
                propertyValue = GetOrganizationStructureId(propertyValueString);
            }
            else if (destinationAttribute.SystemAttributeCode == SystemAttributeCode.AssetLocationStructure)
            {
                propertyValue = GetLocationId(propertyValueString);
            }
            else if (destinationAttribute.SystemAttributeCode == SystemAttributeCode.AssetUsedBy)
            {
                propertyValue = GetPersonId(propertyValueString);
            }
            else if (destinationAttribute.SystemAttributeCode == SystemAttributeCode.AssetManagedBy)
            {
                propertyValue = GetPersonId(propertyValueString);
            }
            else if (destinationAttribute.SystemAttributeCode == SystemAttributeCode.AssetState)
            {
                propertyValue = GetAssetStateId(propertyValueString);
            }
            else if (destinationAttribute.SystemAttributeCode == SystemAttributeCode.AssetProduct)
            {
                propertyValue = GetProductId(propertyValueString);
            }
            else if (destinationAttribute.SystemAttributeCode == SystemAttributeCode.AssetId)
            {
                // Text that is not a GUID, including an empty cell, leaves the Id untouched.
                if (!Guid.TryParse(propertyValueString, out var assetId))
                {
                    return true;
                }
                propertyValue = assetId;
            }
            else if (destinationAttribute.DataType == AttributeDataType.DateTime)
            {
                // DateTime, Numeric and Decimal cells go through the base class converters; every
                // other type is stored as the trimmed string.
                propertyValue = GetDateTime(propertyValueString);
            }
            else if (destinationAttribute.DataType == AttributeDataType.Numeric)
            {
                propertyValue = GetNumeric(propertyValueString);
            }
            else if (destinationAttribute.DataType == AttributeDataType.Decimal)
            {
                propertyValue = GetDecimal(propertyValueString);
            }
            else
            {
                propertyValue = propertyValueString;
            }

            // Service companies are added to a list instead of set as a property, so each mapped
            // column adds one more company and no uniqueness check runs.
            if(destinationAttribute.SystemAttributeCode == SystemAttributeCode.AssetServiceComapnies)
            {
                // The lookup returns null for an unknown name, and the cast keeps it null, so
                // nothing is added for it.
                var value = (Guid?)GetAssetServiceCompanyId(propertyValueString);
                AddServiceCompany(((Domain.Entities.AssetManagement.Assets.Asset)destinationObject), value);
            }
            else
            {

                // Runs the uniqueness check on the converted value, such as the resolved id or
                // parsed date, not on the raw text.
                if (destinationAttribute.Unique)
                {
                    if (!await CheckUniqAttribute(destinationAttribute, destinationObject, propertyValue))
                    {
                        return false;
                    }
                }
                // The attribute name, after the renaming in GetDestinationAttributes, picks the
                // Asset property that gets the value.
                TrySetPropertyValue(destinationObject, destinationAttribute.Name, propertyValue);
            }
            return true;
        }

        /// <summary>
        /// Adds the company id to the asset's ServiceCompanies list, used later by SaveNewObject,
        /// and ignores a null id.
        /// </summary>
        private void AddServiceCompany(Domain.Entities.AssetManagement.Assets.Asset asset, Guid? serviceCompanyId)
        {
            if (serviceCompanyId != null)
            {
                asset.ServiceCompanies.Add(serviceCompanyId.Value);
            }
        }

        /// <summary>
        /// Tries email first, then login, then full name; for example a cell matching both a login
        /// and a name resolves by login, and a cell matching none gives null.
        /// </summary>
        private object GetPersonId(string propertyValue)
        {
            object result = null;
            try
            {
                if (personEmails.ContainsKey(propertyValue))
                {
                    return personEmails[propertyValue];
                }
                else if (personLogins.ContainsKey(propertyValue))
                {
                    return personLogins[propertyValue];
                }
                else if (personNames.ContainsKey(propertyValue))
                {
                    return personNames[propertyValue];
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {

            }
            return result;
        }

        /// <summary>
        /// A missing key throws KeyNotFoundException, which is caught, so an unknown location path
        /// gives null.
        /// </summary>
        private object GetLocationId(string propertyValue)
        {
            object result = null;
            try
            {
                result = assetLocationStructures[propertyValue];
            }
            catch (Exception ex)
            {

            }
            return result;
        }

        /// <summary>
        /// Same lookup pattern, but an unknown type name is also written to the error log with the
        /// exception.
        /// </summary>
        private object GetAssetTypeId(string propertyValue)
        {
            object result = null;
            try
            {
                result = assetTypes[propertyValue];
            }
            catch (Exception ex)
            {
                logger.LogError("DataFileImportService 488 " + ex.ToString(), ex);
            }
            return result;
        }

        /// <summary>
        /// Unknown company names yield null through the caught lookup failure.
        /// </summary>
        private object GetAssetServiceCompanyId(string propertyValue)
        {
            object result = null;
            try
            {
                result = assetServiceCompanies[propertyValue];
            }
            catch (Exception ex)
            {
                 
            }
            return result;
        }

        /// <summary>
        /// Resolves any stored translation of a state name; unknown text yields null.
        /// </summary>
        private object GetAssetStateId(string propertyValue)
        {
            object result = null;
            try
            {
                result = assetStates[propertyValue];
            }
            catch (Exception ex)
            {

            }
            return result;
        }

        /// <summary>
        /// Checks the key first instead of catching, and returns null for an unknown product name.
        /// </summary>
        private object? GetProductId(string propertyValue)
        {
            if (products.ContainsKey(propertyValue))
            {
                return products[propertyValue];
            }
            return null;
        }

        /// <summary>
        /// Unknown organizational structure paths yield null through the caught lookup failure.
        /// </summary>
        private object GetOrganizationStructureId(string propertyValue)
        {
            object result = null;
            try
            {
                result = assetOrganizationStructures[propertyValue];
            }
            catch (Exception ex)
            {

            }
            return result;
        }

        /// <summary>
        /// Used for both the organization and the distributor organization attributes; unknown
        /// names yield null.
        /// </summary>
        private object GetOrganizationId(string propertyValue)
        {
            object result = null;
            try
            {

                result = organizations[propertyValue];
            }
            catch (Exception ex)
            {

            }
            return result;
        }

        /// <summary>
        /// The new item reuses the asset's type id as its CI type and takes the asset's name and
        /// id.
        /// </summary>
        private ConfigurationItem GetNewConfigurationItem(Pelbefen.Domain.Entities.AssetManagement.Assets.Asset a)
        {
            return new ConfigurationItem()
            {
                CITypeId = a.AssetTypeId,
                Name = a.Name,
                AssetId = a.Id,
            };
        }

        /// <summary>
        /// Reloads the asset attribute definitions and renames them so each name matches an Asset
        /// property, then appends the system attributes mapping needs.
        /// </summary>
        protected async override Task<List<Domain.Entities.CMDB.Attributes.AttributeDefinition>> GetDestinationAttributes()
        {
            var destinationAttributesResult = await context.AttributeDefinitionDAORepository.GetAllAsync((int)MHModule.CMDB, (int)BusinessObjectType.Asset, new DataQuery());
            var destinationAttributes = destinationAttributesResult.Data;
            foreach (var at in destinationAttributes)
            {
                // Replace removes every "Asset" in the name, not only a leading one: "AssetUsedBy"
                // becomes "UsedBy" and then "UsedById" below.
                at.Name = at.Name.Replace("Asset", "");
                switch (at.Name)
                {
                    case nameof(Domain.Entities.AssetManagement.Assets.Asset.UsedBy):
                        at.Name += "Id";
                        break;
                    case nameof(Domain.Entities.AssetManagement.Assets.Asset.ManagedBy):
                        at.Name += "Id";
                        break;
                    case nameof(Domain.Entities.AssetManagement.Assets.Asset.OrganizationalStructure):
                        at.Name += "Id";
                        break;
                    case nameof(Domain.Entities.AssetManagement.Assets.Asset.LocationStructure):
                        at.Name += "Id";
                        break;
                    // "AssetState" is reduced to "State" above, which is not the property name, so
                    // it is mapped to AssetStateId.
                    case "State":
                        at.Name = "AssetStateId";
                        break;
                    case nameof(Domain.Entities.AssetManagement.Assets.Asset.Product):
                        at.Name += "Id";
                        break;
                    // The stored name spells the address version as a word and is mapped to the
                    // IPv4Address property.
                    case "IPvFourAddress":
                        at.Name = "IPv4Address";
                        break;
                    // "AssetType" reduced to "Type" is mapped to AssetTypeId, the same name as the
                    // synthetic type attribute added below.
                    case "Type":
                        at.Name = nameof(Domain.Entities.AssetManagement.Assets.Asset.AssetTypeId);
                        break;
                    case nameof(Domain.Entities.AssetManagement.Assets.Asset.Organization):
                        at.Name += "Id";
                        break;
                    case "DistributorOrganization":
                        at.Name += "Id";
                        break;
                    default:
                        break;
                }

            }
            //добавить ID системные атрибуты
            destinationAttributes.Add(new AttributeDefinition()
            {
                Id = new Guid("815993a8-7ddb-4837-9e58-3305a3797cdd"),
                Name = "Id",
                Label = Pelbefen.Domain.Entities.Translations.Translation.Create("Id", "Id", "Id"),
                SystemAttributeCode = SystemAttributeCode.AssetId
            });
            // Each added definition has a fixed Id, so it stays the same on every call, and a
            // system code that sends its cells through the matching lookup in MapValue.
            destinationAttributes.Add(new AttributeDefinition()
            {
                Id = new Guid("2e576974-5105-4867-a27a-be682e1acb0c"),
                Name = nameof(Domain.Entities.AssetManagement.Assets.Asset.AssetTypeId),
                SystemAttributeCode = SystemAttributeCode.AssetType
            });
            destinationAttributes.Add(new AttributeDefinition()
            {
                Id = new Guid("389664bd-4ae4-4a0d-87fa-6586e80da20f"),
                Name = nameof(Domain.Entities.AssetManagement.Assets.Asset.OrganizationalStructureId),
                SystemAttributeCode = SystemAttributeCode.AssetOrganizationalStructure
            });
            destinationAttributes.Add(new AttributeDefinition()
            {
                Id = new Guid("aa6c411d-3ad5-41bb-b082-7e6574f2ada9"),
                Name = nameof(Domain.Entities.AssetManagement.Assets.Asset.LocationStructureId),
                SystemAttributeCode = SystemAttributeCode.AssetLocationStructure,
            });
            // Marked as DateTime without a system-code lookup, so MapValue parses it with
            // GetDateTime.
            destinationAttributes.Add(new AttributeDefinition()
            {
                Id = new Guid("06418873-81C3-4976-90F7-F46B91D7C348"),
                Name = nameof(Domain.Entities.AssetManagement.Assets.Asset.UpdatedDate),
                DataType = AttributeDataType.DateTime,
                SystemAttributeCode = SystemAttributeCode.AssetUpdateDate,
            });
            return destinationAttributes;
        }

        /// <summary>
        /// Passes the number of rows that would become new assets to the licence calculator, whose
        /// result decides the outcome.
        /// </summary>
        protected async override Task<bool> CheckLicense(int numberOfNewItems)
        {
            //проверка лимитов
            var licenseCalculator = new Pelbefen.BusinessLogic.Services.Other.LicenseCalculator(context);
            return await licenseCalculator.CheckAssetsLimitLicense(numberOfNewItems);
        }
    }
}
