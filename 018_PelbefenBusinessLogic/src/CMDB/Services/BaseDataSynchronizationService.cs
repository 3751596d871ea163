/*
 * Synchronizes records from an external data source, either agents or rows and objects read by
 * reflection, into assets and, for one asset type setting, matching configuration items.
 * Synchronize must run first: it loads the attribute definitions, the masks, the auto-number
 * counters and the inheritance flags into fields that the later steps read. ProcessSourceObject
 * then takes one source object through identification, creation or update, field mapping, history
 * and person-based inheritance. It returns an optional workstation resource and an optional
 * workstation-person relation for the caller to pass on. Assets already handled are remembered in
 * a per-instance dictionary so that repeats in the same run are skipped.
 */
using System.Data;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.CMDB.Services
{
using Asset = Pelbefen.Domain.Entities.AssetManagement.Assets.Asset;
using ConfigurationItem = Pelbefen.Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem;
    public abstract class BaseDataSynchronizationService
    {
        protected readonly DAOContext context;
        protected readonly MHModule module;
        protected readonly BusinessObjectType bo;
        /// <summary>
        /// Name of the destination property that MapFields fills with the source object's "Id"
        /// value; an empty or null name turns that copy off.
        /// </summary>
        protected abstract string SourceReferenceKeyName { get; }
        /// <summary>
        /// Supplies the source attribute definitions; TryMapValue and
        /// GetSourceIdentificationAttributes match mapping ids against this list.
        /// </summary>
        protected abstract List<AttributeDefinition> GetSourceAttributes();

        /// <summary>
        /// CMDB asset attribute definitions with their names left as stored, unlike
        /// destinationAttributes; AddAssetHistory uses them to build history entries.
        /// </summary>
        private List<AttributeDefinition> assetAttributes;
        protected DataSourceSynchronizationConfig config { get; set; }
        protected ILogger logger { get; set; }
        protected List<AttributeDefinition> sourceAttributes { get; set; }
        protected List<AttributeDefinition> destinationAttributes { get; set; }
        protected List<AttributeDefinition> sourceIdentificationAttributes { get; set; }
        protected List<AttributeDefinition> destinationIdentificationAttributes { get; set; }
        protected string assetMask { get; set; }
        protected string assetCITypeMask { get; set; }
        /// <summary>
        /// Compared with 2 in ProcessSourceObject to decide whether a configuration item is created
        /// alongside the asset.
        /// </summary>
        protected int destinationObjectAssetCIType { get; set; }
        /// <summary>
        /// In-memory counter taken from configuration, default -1, so the first call to
        /// DecorateAssetWithInventoryNoIfRequired passes 0 when the setting is absent.
        /// </summary>
        private int globalAssetLastAutoNumber { get; set; }
        /// <summary>
        /// Last auto number for each asset type id; incremented in memory only, once for every
        /// asset created.
        /// </summary>
        private Dictionary<Guid, int> assetTypeLastAutoNumbers { get; set; }
        /// <summary>
        /// Assets already created or updated by this instance, keyed by id; ProcessSourceObject
        /// returns early for an identified asset that is already here.
        /// </summary>
        private Dictionary<Guid, Asset> updatedOrAddedAssets = new Dictionary<Guid, Asset>();
        private bool inheritingPersonLocationWhenAssigningAssetEnabled;
        private bool inheritingPersonCostCenterWhenAssigningAssetEnabled;
        /// <summary>
        /// Chooses which person field, UsedById or ManagedById, drives the workstation-person
        /// relation; Synchronize falls back to 1 when the rule action gives no value.
        /// </summary>
        private int? contextOfAssignmentPersonToAsset;
        /// <summary>
        /// Assets with this name only trigger extra debug logging in ProcessSourceObject and
        /// MapFields; no other behaviour depends on it.
        /// </summary>
        protected string _TestWorkstationName = "TEST-WS-01";

        public BaseDataSynchronizationService(DAOContext context, DataSourceSynchronizationConfig config, ILogger logger, MHModule module = MHModule.AssetManagement, BusinessObjectType bo = BusinessObjectType.Asset)
        {
            this.context = context;
            this.config = config;
            this.logger = logger;
            this.module = module;
            this.bo = bo;
        }

        /// <summary>
        /// Order matters: the identification lists are filtered from sourceAttributes and
        /// destinationAttributes, so those two must be loaded first. Both DestinationObjectTypeId
        /// reads use .Value, so a config without a destination type throws here.
        /// </summary>
        public virtual async Task Synchronize()
        {
            sourceAttributes = this.GetSourceAttributes();
            destinationAttributes = await this.GetDestinationAttributes();
            sourceIdentificationAttributes = GetSourceIdentificationAttributes();
            destinationIdentificationAttributes = GetDestinationIdentificationAttributes();

            assetAttributes = (await context.AttributeDefinitionDAORepository.GetAllAsync((int)MHModule.CMDB, (int)BusinessObjectType.Asset, new DataQuery())).Data;
            this.assetMask = await context.Configuration.GetValueByKey(ConfigurationKey.AssetMask);
            this.assetCITypeMask = await context.AssetCITypesRepository.GetMask(config.DestinationObjectTypeId.Value);
            this.destinationObjectAssetCIType = await context.AssetCITypesRepository.GetAwailableForAssetCI(config.DestinationObjectTypeId.Value);
            this.globalAssetLastAutoNumber = await context.Configuration.GetIntValue(ConfigurationKey.LastAssetAutoNumber, defaultValue: -1);
            this.assetTypeLastAutoNumbers = await context.AssetCITypesRepository.GetAssetCITypeIdLastAutoNumberDictionary();
            this.inheritingPersonLocationWhenAssigningAssetEnabled = await context.Configuration.GetBoolValue(ConfigurationKey.InheritingPersonLocationWhenAssigningAssetEnabled);
            this.inheritingPersonCostCenterWhenAssigningAssetEnabled = await context.Configuration.GetBoolValue(ConfigurationKey.InheritingPersonCostCenterWhenAssigningAssetEnabled);
            
            // The assign-workstation rule action's parameters are stored as JSON; only its
            // person-context setting is read here.
            var contextOfAssignmentPersonToAssetClassParameters = await context.RuleActionDefinitionRepository.GetActionParametersByActionCode((int)RuleActionTypeEnum.ITMAssignWorkstationToPerson);
            if (!string.IsNullOrEmpty(contextOfAssignmentPersonToAssetClassParameters))
            {
                this.contextOfAssignmentPersonToAsset = JsonConvert.DeserializeObject<ITMActionParams>(contextOfAssignmentPersonToAssetClassParameters).ContextOfAssignmentPersonToAsset;//default Usedby
            }
            if (!contextOfAssignmentPersonToAsset.HasValue)
            {
                this.contextOfAssignmentPersonToAsset = 1;
            }
        }

        /// <summary>
        /// Returns (null, null) when identification fails, when the asset was already processed,
        /// when automatic creation is off and nothing matched, or when no workstation change is
        /// detected. The InvalidValue and NotImplemented identification exceptions are dropped
        /// silently; any other exception is logged and the object is skipped.
        /// </summary>
        protected virtual async Task<(ITMBaseAction.ResourceAddOrUpdateParams workstationResource, ITMBaseAction.ResourceRelationAddOrUpdateParams workstationRelation)> ProcessSourceObject(object o)
        {
            ITMBaseAction.ResourceAddOrUpdateParams workstationResource = null;
            ITMBaseAction.ResourceRelationAddOrUpdateParams workstationRelation = null;
            Asset asset = null;
            try
            {
                asset = await IdentifyAsset(o);

                if (asset?.Name == _TestWorkstationName)
                {
                    logger.LogDebug($"[BaseDataSynchronizationService] Found asset workstation with name {_TestWorkstationName}.");
                }
            }
            catch (InvalidValueOfIdentificationParameterException)
            {
                return (workstationResource, workstationRelation);
            }
            catch (NotImplementedIdentificationByGivenParameterException)
            {
                return (workstationResource, workstationRelation);
            }
            catch (Exception ex)
            {
                logger.LogError("[BaseDataSynchronizationService] " + ex.Message);
                return (workstationResource, workstationRelation);
            }

            // Snapshot of the fields before mapping, so the workstation resource and the person
            // relation are produced only for values this call changed.
            Guid? assetOUid = asset?.OrganizationalStructureId;
            string assetInventoryNo = asset?.InventoryNo;
            string assetDescription = asset?.Description;
            Guid? assetUsedById = asset?.UsedById;
            Guid? assetManagedById = asset?.ManagedById;

            // A second source object resolving to the same asset in one run is ignored, so the
            // first mapping applied wins.
            if (asset != null && updatedOrAddedAssets.ContainsKey(asset.Id))
            {
                return (workstationResource, workstationRelation);
            }

            Asset newAsset = null;

            if (asset == null)
            {
                if (config.SynchronizationOptions.AutomaticCreation == true)
                {
                    newAsset = await GetNewAsset(o, config.FieldMapping.Mappings);

                    // Covers an agent whose AssetId points to an existing asset that IdentifyAsset
                    // did not return, since that lookup excludes liquidated assets; such an asset
                    // is neither recreated nor updated.
                    if (await context.AssetRepository.Exists(newAsset.Id))
                    {
                        return (workstationResource, workstationRelation);
                    }

                    // Inventory numbering and inheritance run before the insert so the stored
                    // asset already carries them.
                    await DecorateAssetWithInventoryNoIfRequired(newAsset);

                    await InheritAssetParametersFromUsedByIfRequired(newAsset);

                    // Checked again with query filters ignored, so a filtered-out row with this id
                    // is not inserted twice; the configuration item step below still runs.
                    if (!await context.AssetRepository.ExistsWithIgnoreQueryFilters(newAsset.Id))
                    {
                        await new AssetRepositoryService(context, newAsset).AddAsync();
                    }

                    if (this.destinationObjectAssetCIType == 2 && !(await context.ConfigurationItemRepository.ExistsByAssetId(newAsset.Id)))
                    {
                        await new ConfigurationItemRepositoryService(context, this.GetNewConfigurationItem(newAsset)).AddAsync();
                    }
                }
            }
            else
            {
                await UpdateBusinessObject(o, asset, config.FieldMapping.Mappings);

                // Location and cost center are inherited again only when mapping changed the
                // UsedById; an unchanged user keeps the stored values.
                if (asset != null && asset.UsedById != assetUsedById)
                {
                    await InheritAssetParametersFromUsedByIfRequired(asset);
                }

                await new AssetRepositoryService(context, asset).EditAsync();
                // Reads the asset's Changes collection, so it must run after mapping and the edit.
                await this.AddAssetHistory(asset);

                if (this.destinationObjectAssetCIType == 2 && !(await context.ConfigurationItemRepository.ExistsByAssetId(asset.Id)))
                {
                    await new ConfigurationItemRepositoryService(context, this.GetNewConfigurationItem(asset)).AddAsync();
                }                
            }

            // The workstation resource is built for an updated asset only if its organizational
            // unit, inventory number or description changed, and for a new asset only if it has an
            // inventory number or a description.
            if (config.SynchronizationOptions.ITMAutomaticCreationOrUpdatingWorkstations)
            {
                if (asset != null && (asset.OrganizationalStructureId != assetOUid || asset.InventoryNo != assetInventoryNo || asset.Description != assetDescription))
                {
                    workstationResource = await GetWorkstationResourceToAddOrUpdate(asset);
                }
                else if (newAsset != null)
                {
                    if (!string.IsNullOrEmpty(newAsset.InventoryNo) || !string.IsNullOrEmpty(newAsset.Description))
                    {
                        workstationResource = await GetWorkstationResourceToAddOrUpdate(newAsset);
                    }
                }

                // Only one of these two blocks can apply, since contextOfAssignmentPersonToAsset
                // holds one value; the old person id is passed so a cleared assignment can still
                // name whom to detach.
                if (asset != null && asset.UsedById != assetUsedById && contextOfAssignmentPersonToAsset == (int)ContextOfAssignmentPersonToAsset.UsedBy)
                {
                    workstationRelation = await GetWorkstationPersonResourceRelationToAddOrUpdate(asset, assetUsedById, contextOfAssignmentPersonToAsset.Value);
                }
                if (asset != null && asset.ManagedById != assetManagedById && contextOfAssignmentPersonToAsset == (int)ContextOfAssignmentPersonToAsset.ManagedBy)
                {
                    workstationRelation = await GetWorkstationPersonResourceRelationToAddOrUpdate(asset, assetManagedById, contextOfAssignmentPersonToAsset.Value);
                }
            }
            // Both the updated and the new asset are recorded; a new asset's id comes from the
            // agent or from the Asset constructor and mapping.
            if (asset != null && !updatedOrAddedAssets.ContainsKey(asset.Id))
                updatedOrAddedAssets.Add(asset.Id, asset);

            if (newAsset != null && !updatedOrAddedAssets.ContainsKey(newAsset.Id))
                updatedOrAddedAssets.Add(newAsset.Id, newAsset);

            return (workstationResource, workstationRelation);
        }

        /// <summary>
        /// Lookup order: an agent's own AssetId first, then nothing when identification is turned
        /// off, then only the first identification parameter, dispatched by its destination
        /// attribute name. Every repository lookup excludes liquidated assets. A null result means
        /// no match and leads to creation in ProcessSourceObject.
        /// </summary>
        private async Task<Asset> IdentifyAsset(object o)
        {
            Asset asset = null;
            Guid? assetId = null;

            if (o is Agent)
            {
                assetId = (o as Agent).AssetId;
            }

            if (assetId != null)
            {
                asset = await context.AssetRepository.GetAssetByIdExcludedLiquidated((Guid)assetId);
            }

            if (asset != null)
            {
                return asset;
            }

            if (GetNoIdentification())
            {
                return asset;
            }

            var identificationParameters = GetIdentificationParameters(o).FirstOrDefault();
            // A null or empty source value cannot identify anything, so it throws and
            // ProcessSourceObject drops the object without logging.
            if (string.IsNullOrEmpty(identificationParameters.SourceAttributeValue?.ToString() ?? ""))
            {
                throw new InvalidValueOfIdentificationParameterException();
            }
            else if (identificationParameters.DestinationAttributeName == "AgentId")
            {
                Guid agentId;
                // An AgentId value that is not a valid Guid is treated the same as an empty one.
                bool isAgentId = Guid.TryParse(identificationParameters.SourceAttributeValue?.ToString() ?? "", out agentId);
                if (isAgentId)
                {
                    asset = await context.AssetRepository.GetAssetByAgentIdExcludedLiquidated(agentId);
                }
                else
                {
                    throw new InvalidValueOfIdentificationParameterException();
                }
            }
            else if (identificationParameters.DestinationAttributeName == "SerialNo")
            {                
                return await context.AssetRepository.GetAssetBySerialNoExcludedLiquidated(identificationParameters.SourceAttributeValue?.ToString() ?? "");
            }
            else if (identificationParameters.DestinationAttributeName == "InventoryNo")
            {
                return await context.AssetRepository.GetAssetByInventoryNoExcludedLiquidated(identificationParameters.SourceAttributeValue?.ToString() ?? "");
            }
            else if (identificationParameters.DestinationAttributeName == "Name")
            {
                return await context.AssetRepository.GetAssetByNameExcludedLiquidated(identificationParameters.SourceAttributeValue?.ToString() ?? "");
            }
            else if (identificationParameters.DestinationAttributeName == "DNSName")
            {
                return await context.AssetRepository.GetAssetByDNSNameExcludedLiquidated(identificationParameters.SourceAttributeValue?.ToString() ?? "");
            }
            else if (identificationParameters.DestinationAttributeName == "IPv4Address")
            {
                return await context.AssetRepository.GetAssetByIPv4AddressExcludedLiquidated(identificationParameters.SourceAttributeValue?.ToString() ?? "");
            }
            else if (identificationParameters.DestinationAttributeName == "MacAddress")
            {
                return await context.AssetRepository.GetAssetByMacAddressExcludedLiquidated(identificationParameters.SourceAttributeValue?.ToString() ?? "");
            }
            else if (identificationParameters.DestinationAttributeName == "ExternalKey")
            {
                return await context.AssetRepository.GetAssetByExternalKeyExcludedLiquidated(identificationParameters.SourceAttributeValue?.ToString() ?? "");
            }
            else if (identificationParameters.DestinationAttributeName == "ProgetDeviceId")
            {
                return await context.AssetRepository.GetAssetByProgetDeviceIdExcludedLiquidated(identificationParameters.SourceAttributeValue?.ToString() ?? "");
            }
            else
            {
                throw new NotImplementedIdentificationByGivenParameterException();
            }

            return asset;
        }

        private async Task<Asset> GetNewAsset(object sourceObject, List<DataSourceAttributePair> mappings)
        {
            // The asset type is set before mapping, so a mapping that targets AssetTypeId would
            // overwrite it.
            var result = new Asset();
            result.AssetTypeId = this.config.DestinationObjectTypeId.Value;
            await MapFields(sourceObject, result, mappings);

            // The agent's AssetId is applied after mapping, so it takes precedence over any mapped
            // Id.
            if (sourceObject is Agent)
            {
                if ((sourceObject as Agent).AssetId.HasValue)
                {
                    result.Id = (sourceObject as Agent).AssetId.Value;
                }
            }

            return result;
        }   
        
        /// <summary>
        /// Counters advance even when no mask is set, keeping them in step with created assets.
        /// Example: type counter 41 and global counter 100 give 42 and 101 to the generator. An
        /// asset type missing from the dictionary passes 0.
        /// </summary>
        private async Task DecorateAssetWithInventoryNoIfRequired(Asset a)
        {
            int assetTypeLastAutoNumber = 0;
            if (this.assetTypeLastAutoNumbers.ContainsKey(a.AssetTypeId))
            {
                assetTypeLastAutoNumber = ++this.assetTypeLastAutoNumbers[a.AssetTypeId];
            }

            ++this.globalAssetLastAutoNumber;

            // Generation runs when either the global asset mask or the type mask is non-empty.
            if (!String.IsNullOrEmpty(this.assetMask) || !string.IsNullOrEmpty(assetCITypeMask))
            {
                var assetBuilder = new AssetBuilder(context);
                await assetBuilder.GenerateAssetAutoNumber(a, assetTypeLastAutoNumber, this.globalAssetLastAutoNumber);
            }
        }

        private ConfigurationItem GetNewConfigurationItem(Asset a)
        {
            return new ConfigurationItem()
            {
                Name = a.Name,
                AssetId = a.Id,
                CITypeId = a.AssetTypeId
            };
        }
        
        public async Task UpdateBusinessObject(object sourceObject, object pelbefenBo, List<DataSourceAttributePair> mappings)
        {
            await MapFields(sourceObject, pelbefenBo, mappings);
        }

        /// <summary>
        /// Each mapping is applied on its own, and TryMapValue swallows its errors, so one bad
        /// mapping does not stop the rest. The source reference copy runs afterwards, so it
        /// overrides any mapping to that property; it reads "Id" through GetObjectValue, which is
        /// not wrapped in a try.
        /// </summary>
        public async Task MapFields(object sourceObject, object destinationObject, List<DataSourceAttributePair> mappings)
        {
            foreach (DataSourceAttributePair m in mappings)
            {
                if (destinationObject is Asset && ((Asset)destinationObject).Name == _TestWorkstationName)
                {
                    logger.LogDebug($"[BaseDataSynchronizationService] Mapping workstation attributes with name {_TestWorkstationName} [{m.SourceAttribute?.Id}] [{m.DestinationAttribute?.Id}].");
                }

                await TryMapValue(sourceObject, destinationObject, m);
            }

            if (!String.IsNullOrEmpty(this.SourceReferenceKeyName))
            {
                var value = this.GetObjectValue(sourceObject, "Id");
                this.TrySetPropertyValue(destinationObject, this.SourceReferenceKeyName, value);
            }
        }        
        
        /// <summary>
        /// Depends on assetAttributes loaded by Synchronize; each history entry is added through
        /// the repository one at a time.
        /// </summary>
        private async Task AddAssetHistory(Asset a)
        {
            var changes = a.Changes;

            var assetHistoryService = new AssetHistoryService
            (
                context,
                new SystemCallingUserService(),
                new ConfigurationItemAttributeValueMapper(context)
            );

            var historyList = await assetHistoryService.GetAssetHistory(a, changes, assetAttributes);

            if (historyList.Any())
            {
                foreach (var h in historyList)
                {
                    await context.AssetHistoryRepository.AddAsync(h);
                }
            }
        }

        /// <summary>
        /// Each flag acts on its own. With a user set, that person's first location or cost center
        /// is copied; with no user, the field is cleared to an empty string instead of kept.
        /// </summary>
        private async Task InheritAssetParametersFromUsedByIfRequired(Asset a)
        {
            if (this.inheritingPersonLocationWhenAssigningAssetEnabled)
            {
                if (a.UsedById.HasValue)
                {
                    a.Location = await context.PersonDAORepository.GetFirstPersonLocation(a.UsedById.Value);
                }
                else
                {
                    a.Location = String.Empty;
                }
            }

            if (this.inheritingPersonCostCenterWhenAssigningAssetEnabled)
            {
                if (a.UsedById.HasValue)
                {
                    a.CostCenter = await context.PersonDAORepository.GetFirstPersonCostCenter(a.UsedById.Value);
                }
                else
                {
                    a.CostCenter = String.Empty;
                }
            }
        }

        /// <summary>
        /// Names are rewritten so they match Asset property names, which TrySetPropertyValue sets
        /// by reflection. Replace drops every "Asset" substring, e.g. "AssetCIUsedBy" becomes
        /// "CIUsedBy" and then "UsedById". The list is fetched fresh from the repository, so the
        /// separate assetAttributes list keeps the stored names.
        /// </summary>
        protected virtual async Task<List<AttributeDefinition>> GetDestinationAttributes()
        {
            List<AttributeDefinition> list = ((await context.AttributeDefinitionDAORepository.GetAllAsync((int)MHModule.CMDB, (int)BusinessObjectType.Asset, new DataQuery())).Data);

            foreach(var attr in list)
            {
                attr.Name = attr.Name.Replace("Asset", "");
                switch (attr.Name)
                {
                    case "CIUsedBy":
                        attr.Name = "UsedById";
                        break;
                    case "CIManagedBy":
                        attr.Name = "ManagedById";
                        break;
                    case "CIOrganizationalStructure":
                        attr.Name = "OrganizationalStructureId";
                        break;
                    case "IPvFourAddress":
                        attr.Name = "IPv4Address";
                        break;
                    case "UsedBy":
                        attr.Name = "UsedById";
                        break;
                    case "ManagedBy":
                        attr.Name = "ManagedById";
                        break;
                    case "OrganizationalStructure":
                        attr.Name = "OrganizationalStructureId";
                        break;
                }
            }

            // Four extra definitions with fixed ids let mappings and identification target
            // properties that have no CMDB attribute definition; IdentifyAsset dispatches on these
            // names.
            list.Add(new AttributeDefinition
            {
                Id = new Guid("23a132d0-99df-485d-a0f6-b24a381261d0"),
                Name = "AgentId"
            });
            list.Add(new AttributeDefinition
            {
                Id = new Guid("C8A5F935-E6D7-4216-9A66-9F560A17EC1C"),
                Name = "ExternalKey"
            });
            list.Add(new AttributeDefinition
            {
                Id = new Guid("65D05C6A-173E-4D1B-8D1D-3CAE13B2AB4D"),
                Name = "DomainControllerId"
            });
            list.Add(new AttributeDefinition
            {
                Id = new Guid("C01D50CB-EBF6-48D0-A342-144DF5692118"),
                Name = "ProgetDeviceId"
            });

            return list;
        }
        /// <summary>
        /// Keeps the configured order, since GetIdentificationParameters pairs it by position with
        /// the destination list. An entry with an empty id is added by name only and then also
        /// searched by id.
        /// </summary>
        protected virtual List<AttributeDefinition> GetSourceIdentificationAttributes()
        {
            List<AttributeDefinition> list = new List<AttributeDefinition>();

            if (config.ObjectsIdentification.NoIdentification == true)
            {
                return list;
            }

            foreach (var attr in config.ObjectsIdentification.IdentificationAttributes.Select(x => x.SourceAttribute))
            {
                if (String.IsNullOrEmpty(attr.Id))
                {
                    list.Add(new AttributeDefinition()
                    {
                        Name = attr.Name,
                    });
                }
                var sourceAttr = (sourceAttributes.Where(x => x.Id.ToString() == attr.Id)).FirstOrDefault();
                if (sourceAttr != null)
                {
                    list.Add(sourceAttr);
                }                
            }
            return list;
        }
        /// <summary>
        /// A destination id that is not in destinationAttributes is skipped, so the positional
        /// pairing is made on what remains.
        /// </summary>
        protected virtual List<AttributeDefinition> GetDestinationIdentificationAttributes()
        {
            List<AttributeDefinition> list = new List<AttributeDefinition>();

            if (config.ObjectsIdentification.NoIdentification == true)
            {
                return list;
            }

            foreach (var attr in config.ObjectsIdentification.IdentificationAttributes.Select(x=>x.DestinationAttribute))
            {
                var destinationAttr = (destinationAttributes.Where(x => x.Id.ToString() == attr.Id)).FirstOrDefault();
                if (destinationAttr != null)
                {
                    list.Add(destinationAttr);
                }
            }
            return list;
        }

        private bool GetNoIdentification()
        {
            return config.ObjectsIdentification.NoIdentification.GetValueOrDefault();
        }

        /// <summary>
        /// One entry per source identification attribute, holding its value from the object;
        /// destination names are then written onto the entries by index, first to first.
        /// </summary>
        protected virtual List<IdentificationParameters> GetIdentificationParameters(object o)
        {
            List<IdentificationParameters> list = new List<IdentificationParameters>();

            foreach (var attr in this.sourceIdentificationAttributes)
            {
                list.Add(new IdentificationParameters()
                {
                    SourceAttributeValue = this.GetObjectValue(o, attr.Name)
                });
            }
            int i = 0;
            foreach (var attr in this.destinationIdentificationAttributes)
            {
                list[i].DestinationAttributeName = attr.Name;
                i++;
            }

            return list;
        }

        /// <summary>
        /// Any failure, such as a destination id missing from destinationAttributes or an
        /// unreadable source property, ends this mapping without setting anything.
        /// </summary>
        private async Task TryMapValue(object sourceObject, object destinationObject, DataSourceAttributePair m)
        {
            try
            {
                //Destination attribute placeholder to clearly identify attribute in
                //asset/ci properties or custom attributes.
                string destinationAttributeName = this.destinationAttributes.Where(x => x.Id.ToString() == m.DestinationAttribute.Id).FirstOrDefault().Name;

                // The mapping's own source name is preferred; the source attribute list is
                // searched by id only when that name is empty.
                string sourceAttributeName = m.SourceAttribute.Name;

                if (string.IsNullOrEmpty(sourceAttributeName))
                {
                    sourceAttributeName = this.sourceAttributes.Where(x => x.Id.ToString() == m.SourceAttribute.Id).FirstOrDefault().Name;
                }

                object value = this.GetObjectValue(sourceObject, sourceAttributeName);

                //if this is the AgentUsedByReference destination attribute, then it is a person login, therefore
                //a new value is generated to map to the assets table
                if (m.DestinationAttribute.Id.ToUpper() == ((this.destinationAttributes.Where(x => x.SystemAttributeCode == SystemAttributeCode.AgentUsedBy)).FirstOrDefault()?.Id.ToString() ?? "").ToUpper())
                {
                    value = await this.GetPersonId(value?.ToString() ?? "");
                }

                if (m.DestinationAttribute.Id.ToUpper() == ((this.destinationAttributes.Where(x => x.SystemAttributeCode == SystemAttributeCode.AgentDomainController)).FirstOrDefault()?.Id.ToString() ?? "").ToUpper())
                {
                    value = await this.GetDomainControllerId(value?.ToString() ?? "");
                }

                // With additional attribute "1", a non-null value whose text is empty is not
                // written, so existing data is kept; DBNull from a DataRow falls in this case
                // because its ToString is empty. A null value still passes through and is set.
                if (m.AdditionalAttribute?.Id == "1" && String.IsNullOrEmpty(value?.ToString()??"") && value != null)
                {
                    return;
                }

                this.TrySetPropertyValue(destinationObject, destinationAttributeName, value);
            }
            catch { }
        }
        
        /// <summary>
        /// First tries to assign the value as it is; only if that throws is the value's string form
        /// tried, e.g. an int 5 for a string property becomes "5". A missing property or one
        /// without a public setter counts as success, so nothing is set and there is no retry.
        /// </summary>
        private void TrySetPropertyValue(object o, string propertyName, object propertyValue)
        {
            try
            {
                if(!this.TrySetPropertyObjectValue(o, propertyName, propertyValue))
                {
                    this.TrySetPropertyStringValue(o, propertyName, propertyValue);
                }
            }
            catch { }
        }

        private bool TrySetPropertyObjectValue(object o, string propertyName, object propertyValue)
        {
            try
            {
                var prop = o.GetType().GetProperty(propertyName);

                var method = prop?.GetSetMethod();
                if(method == null)
                {
                    return true;
                }

                // Reflection throws here when the value's type does not fit the property, which
                // makes the method return false and triggers the string attempt.
                method.Invoke(o, [propertyValue]);
            }
            catch { return false; }

            return true;
        }

        private bool TrySetPropertyStringValue(object o, string propertyName, object propertyValue)
        {
            try
            {
                var prop = o.GetType().GetProperty(propertyName);

                var method = prop?.GetSetMethod();
                if(method == null)
                {
                    return true;
                }

                // A null value is written as an empty string in this attempt.
                object[] consParms = [propertyValue?.ToString() ?? ""];
                method.Invoke(o, consParms);
            }
            catch { return false; }

            return true;
        }

        /// <summary>
        /// DataRow values are read by column name and other objects by public property; an unknown
        /// name throws in either case.
        /// </summary>
        private object GetObjectValue(object o, string propertyName)
        {
            if (o is DataRow)
            {
                return ((DataRow)o)[propertyName];
            }
            else
            {
                return o.GetType().GetProperty(propertyName).GetValue(o);
            }
        }

        private async Task<object> GetPersonId(string propertyValue)
        {
            // Guaranteed user identification by login or email - the source must provide either one as identifier
            if (propertyValue.Contains("@"))
            {
                return await this.context.PersonDAORepository.GetPersonIdByMail(propertyValue);
            }
            else if (propertyValue.Contains("\\"))
            {
                var domain = propertyValue.Split("\\")[0];
                var login = propertyValue.Split("\\")[1];

                return await this.context.PersonDAORepository.GetPersonIdByLogin(login, domain);
            }

            return await this.context.PersonDAORepository.GetPersonIdByLogin(propertyValue);
        }

        private async Task<object> GetDomainControllerId(string propertyValue)
        {
            return await context.DomainControllerRepository.GetDomainControllerId(propertyValue);
        }

        /// <summary>
        /// Null names and texts become empty strings. The domain controller, ITM agent and
        /// agent-asset ids are looked up by the asset id rather than taken from the asset object.
        /// </summary>
        private async Task<ITMBaseAction.ResourceAddOrUpdateParams> GetWorkstationResourceToAddOrUpdate(Asset asset)
        {
            var workstationResourceToAddOrUpdate = new ITMBaseAction.ResourceAddOrUpdateParams();
            workstationResourceToAddOrUpdate.Type = (int)ITMResourceType.Workstation;
            workstationResourceToAddOrUpdate.OUId = asset.OrganizationalStructureId.ToString() ?? "";
            workstationResourceToAddOrUpdate.LUId = asset.LocationStructureId.ToString() ?? "";
            workstationResourceToAddOrUpdate.Name = asset.Name ?? "";
            workstationResourceToAddOrUpdate.InventoryNo = asset.InventoryNo ?? "";
            workstationResourceToAddOrUpdate.Description = asset.Description ?? "";
            workstationResourceToAddOrUpdate.DomainControllerName = await context.AssetRepository.GetAssetDomainControllerName(asset.Id);
            workstationResourceToAddOrUpdate.DomainControllerAddress = await context.AssetRepository.GetAssetDomainControllerAddress(asset.Id);
            workstationResourceToAddOrUpdate.AgentId = await context.AssetRepository.GetITMAgentIdByAssetId(asset.Id);
            workstationResourceToAddOrUpdate.PelbefenId = (await context.AssetRepository.GetAgentAssetIdByAssetId(asset.Id)).ToString() ?? "";
            return workstationResourceToAddOrUpdate;
        }

        /// <summary>
        /// MasterId is the current person, or the previous one when the field was cleared, and
        /// Deleted is true exactly when the field is now null. Example: UsedById going from a
        /// person to null gives that person's id, Deleted true, and RemovedBy set to the config
        /// name.
        /// </summary>
        private async Task<ITMBaseAction.ResourceRelationAddOrUpdateParams> GetWorkstationPersonResourceRelationToAddOrUpdate(Asset asset, Guid? oldUsedOrManagedById, int contextOfAssignmentPersonToAsset)
        {
            var resourceRelation = new ITMBaseAction.ResourceRelationAddOrUpdateParams();
            resourceRelation.Type = (int)ITMResourceRelationType.WorkstationPerson;
            // The workstation side of the relation is the agent-asset id, the same value used as
            // PelbefenId in the workstation resource.
            resourceRelation.SlaveId = (await context.AssetRepository.GetAgentAssetIdByAssetId(asset.Id)).ToString() ?? "";
            
            if (contextOfAssignmentPersonToAsset == (int)ContextOfAssignmentPersonToAsset.ManagedBy)
            {
                resourceRelation.MasterId = (asset.ManagedById != null ? asset.ManagedById : oldUsedOrManagedById).ToString() ?? "";
                resourceRelation.Deleted = asset.ManagedById == null;
            }
            else
            {
                resourceRelation.MasterId = (asset.UsedById != null ? asset.UsedById : oldUsedOrManagedById).ToString() ?? "";
                resourceRelation.Deleted = asset.UsedById == null;
            }

            if (!resourceRelation.Deleted)
            {
                resourceRelation.CreatedBy = config.Name;
            }
            else
            {
                resourceRelation.RemovedBy = config.Name;
            }

            return resourceRelation;
        }

        /// <summary>
        /// The object is serialized into RequestBody, and that parameter object is serialized again
        /// into Parameters. The item is scheduled with repeat-on-error set, and the context is
        /// committed straight away, which also saves any other pending changes in it.
        /// </summary>
        protected async Task AddToQueue(RuleActionTypeEnum actionCode, MHModule module, object o)
        {
            var queueItem = new RuleActionQueue { Id = Guid.NewGuid(), ActionCode = (int)actionCode, Module = (int)module, Status = (int)ActionExecutionStatusEnum.Scheduled, WithResult = true, RepeatInErrorCase = true, CreatedDate = DateTime.UtcNow };
            queueItem.Parameters = JsonConvert.SerializeObject(new ITMActionParams() { IsQueuable = true, RequestBody = JsonConvert.SerializeObject(o) });
            await context.RuleActionQueueRepository.AddAsync(queueItem);
            await context.CommitAsync();

        }
    }
}
