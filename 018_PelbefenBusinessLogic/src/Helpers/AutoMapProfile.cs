/*
 * Registers AutoMapper type maps between domain entities, web DTOs and command objects for asset
 * management, CMDB, settings and products. The constructor calls a fixed list of helper methods,
 * and each one adds its maps to this profile through CreateMap. Commands map one way onto
 * entities, for create and update handlers. Entities map to DTOs for reads, and ReverseMap adds
 * the opposite direction where a DTO is also written back. Ignore keeps chosen destination members
 * from being set by the mapping.
 */
using Pelbefen.Domain.Entities.UIItemTemplates;

using AutoMapper;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Web.DTO.CMDB.AssetCIType.Commands;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.AssetVendor;
using Pelbefen.Web.DTO.CMDB.AssetVendor.Commands;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Commands;
using Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct;
using Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct.Commands;
using Pelbefen.Domain.Entities.CMDB.AssetState;
using Pelbefen.Web.DTO.CMDB.AssetState;
using Pelbefen.Web.DTO.CMDB.AssetState.Commands;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelationType;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelationAttributeValue.Commands;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using Pelbefen.Web.DTO.CMDB.CIRelation.Commands;
using Pelbefen.Web.DTO.CMDB.PhysicalInventoryAssetState;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Web.DTO.CMDB.PhysicalInventoryAssetState.Commands;
using Pelbefen.Domain.Entities.Products;
using Pelbefen.Domain.Entities.AssetManagement;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Web.DTO.CMDB.Licenses.License;
using Pelbefen.Web.DTO.CMDB.Licenses.License.Commands;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseType;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseType.Commands;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Web.DTO.CMDB.DataSource;
using Pelbefen.Web.DTO.Reports;
using Pelbefen.Domain.Entities.Mailboxes;
using Pelbefen.Web.DTO.Settings.MailboxConfiguration.Commands;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Settings.Diagnostics;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups.Commands;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.Settings;
using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration;
using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Commands;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.Web.DTO.CMDB.DirectoryService;
using Pelbefen.Web.DTO.Settings.MailFilter.Commands;
using Pelbefen.Domain.Entities.GSMModems;
using Pelbefen.Web.DTO.Settings.GSMModemConfiguration.Commands;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Web.DTO.Settings.UIConfiguration;
using Pelbefen.Web.DTO.Settings.UIConfiguration.Commands;
using Pelbefen.Web.DTO.Settings.UIItemTemplates.Commands;
using Pelbefen.Web.DTO.Settings.UIViewDataFilter;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Commands;
using Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.Commands;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Web.DTO.Project;
using Pelbefen.Web.DTO.Project.Commands;
using Pelbefen.Web.DTO.Product;
using Pelbefen.Web.DTO.Product.Commands;
using Pelbefen.Web.DTO.Settings.DomainController;
using Pelbefen.Web.DTO.Settings.DomainController.Commands;

namespace Pelbefen.BusinessLogic.Helpers {
    public partial class AutoMapProfile : Profile {
        /// <summary>
        /// Everything a Profile registers must be added while it is being constructed, so every map
        /// group is reached from this constructor through its helper calls.
        /// </summary>
        public AutoMapProfile() {
            MapAMObjects();
            MapCMDBObjects();
            MapCoreObjects();
            MapSettingsObjects();
            MapHDObjects();
            MapReportsObjects();
            MapAgentsInventoryObjects();
            MapProtocolObjects();
            MapTaskObjects();

            MapProductObjects();
            MapWarehouseObjects();
            MapAutomationObjects();
            MapAIObjects();
            MapItems();
        }

        /// <summary>
        /// Groups the settings maps. Its nested helpers run first, then the inline maps for
        /// database connections, processing records, configuration groups, rule-action queues and
        /// overrides.
        /// </summary>
        private void MapSettingsObjects() {
            MapDictionaries();
            MapDomainControllers();
            MapNetworking();
            MapCredentials();

            MapUserUIConfiguration();
            MapGSMModemConfiguration();
            MapMailboxConfiguration();
            MapActiveDirectory();
            MapWorkflowObjects();

            //Settings
            CreateMap<Web.DTO.Settings.DatabaseConnection.DatabaseConnectionDto, Domain.Entities.DataSources.DatabaseConnection>().ReverseMap();
            // Create and update commands map onto the entity one way only. The record DTO on the
            // next line maps both ways through ReverseMap.
            CreateMap<CreateProcessingActivitiesRecordCommand, ProcessingActivitiesRecord>();
            CreateMap<UpdateProcessingActivitiesRecordCommand, ProcessingActivitiesRecord>();
            CreateMap<Web.DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto, ProcessingActivitiesRecord>().ReverseMap();


            // Configuration groups are written from commands and read out as DTOs, with no map
            // from the DTO back to the entity.
            CreateMap<CreateConfigurationGroupCommand, ConfigurationGroup>();
            CreateMap<UpdateConfigurationGroupCommand, ConfigurationGroup>();
            CreateMap<ConfigurationGroup, ConfigurationGroupDto>();
            // Queue records are read out with no reverse map from the DTO; the rule-action queue is written from its create and update commands.
            CreateMap<RuleActionQueue, Web.DTO.HelpDesk.RuleActionQueue.RuleActionQueueDto>();
            // HTTP request queue entries map only to their DTO. No command map for them is
            // registered in this method.
            CreateMap<HttpRequestActionQueue, HttpRequestActionQueueDto>();
            CreateMap<Web.DTO.HelpDesk.RuleActionQueue.Commands.CreateRuleActionQueueCommand, RuleActionQueue>();
            CreateMap<Web.DTO.HelpDesk.RuleActionQueue.Commands.UpdateRuleActionQueueCommand, RuleActionQueue>();


            // Overrides are read-only here: only the entity-to-DTO direction exists.
            CreateMap<ConfigurationOverride, Web.DTO.Settings.ConfigurationOverrides.ConfigurationOverrideDto>();
        }

        /// <summary>
        /// The synchronization configuration itself is written only from its create and update
        /// commands. Its nested parts (workstations, filters, identification, field mappings,
        /// advanced options, OU role lists and group role mappings) map both ways.
        /// </summary>
        private void MapActiveDirectory() {
            CreateMap<CreateActiveDirectorySynchronizationConfigurationCommand, DirectoryServiceSynchronizationConfiguration>();
            CreateMap<UpdateActiveDirectorySynchronizationConfigurationCommand, DirectoryServiceSynchronizationConfiguration>();
            // With ReverseMap, a nested part of a saved configuration can be read into its DTO and
            // a DTO can be written back with the same member matching.
            CreateMap<DirectoryServiceWorkstationDto, DirectoryServiceWorkstation>().ReverseMap();
            CreateMap<DirectoryServiceObjectFiltersDto, DirectoryServiceObjectFilters>().ReverseMap();

            CreateMap<DirectoryServiceObjectsSynchronizeDto, DirectoryServiceObjectsSynchronize>().ReverseMap();
            CreateMap<DirectoryServiceObjectsIdentificationDto, DirectoryServiceObjectsIdentification>().ReverseMap();
            CreateMap<DirectoryServiceIdentifyingPropertyDto, DirectoryServiceIdentifyingProperty>().ReverseMap();
            CreateMap<DirectoryServiceFieldMappingDto, DirectoryServiceFieldMapping>().ReverseMap();
            CreateMap<Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.DirectoryServiceAdvancedOptionsDto, DirectoryServiceAdvancedOptions>().ReverseMap();
            CreateMap<DirectoryServiceOUListUserRoleDto, DirectoryServiceOUListUserRole>().ReverseMap();
            CreateMap<UserGroupDefaultRoleMappingDto, UserGroupDefaultRoleMapping>().ReverseMap();
        }

        /// <summary>
        /// Mailboxes and mail filters are only written from commands. No entity-to-DTO map is
        /// registered for them here.
        /// </summary>
        private void MapMailboxConfiguration() {

            CreateMap<CreateMailboxConfigurationCommand, MailboxConfiguration>();
            CreateMap<UpdateMailboxConfigurationCommand, MailboxConfiguration>();

            CreateMap<CreateMailFilterCommand, MailFilter>();
            CreateMap<UpdateMailFilterCommand, MailFilter>();

        }
        /// <summary>
        /// Both commands map onto the same modem configuration entity. The update map relies on
        /// AutoMapper leaving unmatched destination members unchanged when it maps onto an existing
        /// instance.
        /// </summary>
        private void MapGSMModemConfiguration() {
            CreateMap<CreateGSMModemConfigurationCommand, GSMModemConfigurationDO>();
            CreateMap<UpdateGSMModemConfigurationCommand, GSMModemConfigurationDO>();
        }

        /// <summary>
        /// Covers per-user UI configuration, view definitions, item templates and view data
        /// filters.
        /// </summary>
        private void MapUserUIConfiguration() {

            // DralaDexId is never taken from the command. When a command is mapped onto an
            // existing UIConfiguration, the stored value is kept. On a new one it stays at its
            // default until set elsewhere.
            CreateMap<CreateUIConfigurationCommand, UIConfiguration>()
                .ForMember(x => x.DralaDexId, y => y.Ignore());

            CreateMap<UpdateUIConfigurationCommand, UIConfiguration>()
                .ForMember(x => x.DralaDexId, y => y.Ignore());

            // View definitions and item templates have command maps only in this method. Only view
            // definitions also get an entity-to-DTO map below.
            CreateMap<CreateUIViewDefinitionCommand, UIViewDefinition>();
            CreateMap<UpdateUIViewDefinitionCommand, UIViewDefinition>();
            CreateMap<CreateUIItemTemplateCommand, UIItemTemplate>();
            CreateMap<UpdateUIItemTemplateCommand, UIItemTemplate>();

            // These two one-way maps together give both directions, the same result as a single
            // ReverseMap.
            CreateMap<UIViewDataFilterDto, UIViewDataFilter>();
            CreateMap<UIViewDataFilter, UIViewDataFilterDto>();

            // PreserveReferences makes AutoMapper remember objects it has already mapped during
            // one Map call. A view definition reached twice maps to the same DTO instance, and a
            // reference cycle does not recurse without end.
            CreateMap<UIViewDefinition, UIViewDefinitionDto>()
                .PreserveReferences();


            // Both directions are plain maps. DralaDexId is not ignored here, so mapping a
            // DTO onto the entity overwrites it.
            CreateMap<UIConfigurationDto, UIConfiguration>()
                .ReverseMap();
        }

        /// <summary>
        /// Covers vendors, physical inventory, software products, licenses and license types.
        /// </summary>
        private void MapAMObjects() {
            CreateMap<CreateAssetVendorCommand, Domain.Entities.AssetManagement.Assets.AssetVendor>();
            CreateMap<UpdateAssetVendorCommand, Domain.Entities.AssetManagement.Assets.AssetVendor>();
            CreateMap<AssetVendorModelDto, AssetVendorModel>();
            CreateMap<AssetVendorModel, AssetVendorModelDto>();
            // Physical inventory is read through DTOs and written only from the update command. No
            // create command map appears here.
            CreateMap<PhysicalInventory, PhysicalInventoryDto>();
            CreateMap<PhysicalInventorySheetHeader, PhysicalInventorySheetHeaderDto>();
            CreateMap<UpdatePhysicalInventoryCommand, PhysicalInventory>();
            CreateMap<PhysicalInventoryAssetState, PhysicalInventoryAssetStateDto>();

            // Software products take commands one way and map to and from their DTO.
            CreateMap<CreateSoftwareProductCommand, SoftwareProduct>();
            CreateMap<UpdateSoftwareProductCommand, SoftwareProduct>();
            CreateMap<SoftwareProduct, SoftwareProductDto>().ReverseMap();

            // The LicenseType and SoftwareProduct navigation members are never filled from the
            // command. When an UpdateLicenseCommand is mapped onto a loaded License whose
            // LicenseType is set, that LicenseType stays as it was. On a new License, both members
            // keep their defaults.
            CreateMap<CreateLicenseCommand, License>()
                .ForMember(x => x.LicenseType, y => y.Ignore())
                .ForMember(x => x.SoftwareProduct, y => y.Ignore());
            CreateMap<UpdateLicenseCommand, License>()
                .ForMember(x => x.LicenseType, y => y.Ignore())
                .ForMember(x => x.SoftwareProduct, y => y.Ignore());
            // Unlike the command maps above, the DTO maps both ways and ignores no members.
            // Mapping a LicenseDto onto a License can therefore set the navigation members if the
            // DTO carries matching ones.
            CreateMap<License, LicenseDto>().ReverseMap();
            CreateMap<LicenseInventory, LicenseInventoryDto>().ReverseMap();

            // License types have create, update and delete commands mapped onto the entity, so a
            // delete handler can build a LicenseType from its command.
            CreateMap<CreateLicenseTypeCommand, LicenseType>();
            CreateMap<UpdateLicenseTypeCommand, LicenseType>();
            CreateMap<DeleteLicenseTypeCommand, LicenseType>();
            CreateMap<LicenseType, LicenseTypeDto>().ReverseMap();

        }

        /// <summary>
        /// Registers the CMDB maps inline, then calls the helpers at the end for configuration
        /// items, type attributes, attribute values, relation type attributes, relation permits and
        /// Windows scans.
        /// </summary>
        private void MapCMDBObjects() {


            // Data sources are read out as DTOs. Field mappings and attribute relation mappings
            // are only written from their DTOs, while sync options map both ways.
            CreateMap<DataSource, DataSourceDto>();
            CreateMap<DataSourceFieldMappingDto, DataSourceFieldMapping>();
            CreateMap<DataSourceAttributeRelationCIMappingDto, DataSourceAttributeRelationCIMapping>();
            CreateMap<DataSourceSyncOptionsDto, DataSourceSyncOptions>().ReverseMap();

            // Relations and configuration items map to DTOs for reads. Relation history maps from
            // the domain type to a data-access model type.
            CreateMap<CIRelation, CIRelationDto>();
            CreateMap<ConfigurationItem, ConfigurationItemDto>();
            CreateMap<CIRelationHistory, ConfigurationItemRelationHistoryEF>();

            CreateMap<CreateCIRelationCommand, CIRelation>();
            CreateMap<UpdateCIRelationCommand, CIRelation>();

            // Label is never taken from the attribute definition commands. It keeps its stored
            // value on update and its default on create.
            CreateMap<CreateAttributeDefinitionCommand, AttributeDefinition>().ForMember(x => x.Label, y => y.Ignore());
            CreateMap<UpdateAttributeDefinitionCommand, AttributeDefinition>().ForMember(x => x.Label, y => y.Ignore());
            CreateMap<AttributeDefinition, AttributeDefinitionDto>();

            CreateMap<CreateAssetCITypeCommand, AssetCIType>();
            CreateMap<UpdateAssetCITypeCommand, AssetCIType>();
            CreateMap<AssetCIType, AssetCITypeDto>();

            CreateMap<CreateCIRelationTypeCommand, CIRelationType>();
            CreateMap<UpdateCIRelationTypeCommand, CIRelationType>();
            CreateMap<CIRelationType, CIRelationTypeDto>();

            // Assets are written from commands. Asset states are both read as DTOs and written
            // from their commands.
            CreateMap<CreateAssetCommand, Asset>();
            CreateMap<UpdateAssetCommand, Asset>();
            CreateMap<AssetState, AssetStateDto>();

            CreateMap<CreateAssetStateCommand, AssetState>();
            CreateMap<UpdateAssetStateCommand, AssetState>();

            CreateMap<PhysicalInventoryAssetState, PhysicalInventoryAssetStateDto>();
            CreateMap<CreatePhysicalInventoryAssetStateCommand, PhysicalInventoryAssetState>();
            CreateMap<UpdatePhysicalInventoryAssetStateCommand, PhysicalInventoryAssetState>();

            // Relation attribute values are written from commands. The DTO map also works in
            // reverse, so an AttributeValueDto can be mapped back onto a CIRelationAttributeValue.
            CreateMap<CreateCIRelationAttributeValueCommand, CIRelationAttributeValue>();
            CreateMap<UpdateCIRelationAttributeValueCommand, CIRelationAttributeValue>();
            CreateMap<CIRelationAttributeValue, AttributeValueDto>().ReverseMap();

            // The remaining CMDB groups are added after the inline maps above.
            MapCMDBConfigurationItem();
            MapCMDBCITypeAttribute();
            MapCMDBCIAttributeValue();
            MapCMDBCIRelationTypeAttribute();
            MapCMDBCIRelationPermit();
            MapWindowsScans();

        }

        /// <summary>
        /// Product types and products each get create, update and delete command maps onto the
        /// entity, plus a one-way map to their DTO.
        /// </summary>
        private void MapProductObjects() {
            CreateMap<CreateProductTypeCommand, ProductType>();
            CreateMap<UpdateProductTypeCommand, ProductType>();
            CreateMap<DeleteProductTypeCommand, ProductType>();
            CreateMap<ProductType, ProductTypeDto>();

            CreateMap<CreateProductCommand, Product>();
            CreateMap<UpdateProductCommand, Product>();
            CreateMap<DeleteProductCommand, Product>();
            CreateMap<Product, ProductDto>();
        }

        /// <summary>
        /// Projects follow the same pattern as products: three command maps onto the core Project
        /// entity and one map from it to ProjectDto.
        /// </summary>
        private void MapProjectObjects() {
            CreateMap<CreateProjectCommand, Domain.Entities.Core.Project>();
            CreateMap<UpdateProjectCommand, Domain.Entities.Core.Project>();
            CreateMap<DeleteProjectCommand, Domain.Entities.Core.Project>();
            CreateMap<Domain.Entities.Core.Project, ProjectDto>();

        }

    }
}
