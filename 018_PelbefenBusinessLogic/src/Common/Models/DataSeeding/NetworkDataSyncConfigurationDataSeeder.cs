/*
 * Seeds four inactive data-source synchronization configurations, one each for network devices,
 * printers, servers and workstations, named in the context user's language. SeedDataAsync picks
 * the four names, then calls GetConfig once per asset type. GetConfig looks up the asset CI type
 * id and attribute ids through the context's repositories and builds the full config. Each result
 * goes to the sync-config repository, and a single CommitAsync after the fourth add commits them
 * together.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Domain.Entities.Synchronization.DataSource;
    using Pelbefen.Shared.AssetManagement;
    using Pelbefen.Shared;

    /// <summary>
    /// Implements IDataSeeder and keeps no state, so everything it needs comes from the DAOContext
    /// passed to SeedDataAsync.
    /// </summary>
    public class NetworkDataSyncConfigurationDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Each of the four switches maps the same seven language codes, and any other
            // UserLanguage value falls through to the English text, so a name is always produced.
            string translDevice = context.UserLanguage switch
            {
                LanguageCode.EN_US => "Sync network device data",
                LanguageCode.PL_PL => "Synchronizacja danych urządzeń sieciowych",
                LanguageCode.DE_DE => "Netzwerkgerätedaten synchronisieren",
                LanguageCode.ES_ES => "Sincronizar los datos de los dispositivos de red",
                LanguageCode.FR_FR => "Synchroniser les données des appareils réseau",
                LanguageCode.VI_VN => "Đồng bộ dữ liệu thiết bị mạng",
                LanguageCode.NL_NL => "Netwerkapparaatgegevens synchroniseren",
                _ => "Sync network device data",
            };
            string translPrinters = context.UserLanguage switch
            {
                LanguageCode.EN_US => "Sync network printer data",
                LanguageCode.PL_PL => "Synchronizacja danych drukarek sieciowych",
                LanguageCode.DE_DE => "Netzwerkdruckerdaten synchronisieren",
                LanguageCode.ES_ES => "Sincronizar los datos de las impresoras de red",
                LanguageCode.FR_FR => "Synchroniser les données des imprimantes réseau",
                LanguageCode.VI_VN => "Đồng bộ dữ liệu máy in mạng",
                LanguageCode.NL_NL => "Netwerkprintergegevens synchroniseren",
                _ => "Sync network printer data",
            };
            string translServers = context.UserLanguage switch
            {
                LanguageCode.EN_US => "Sync server data",
                LanguageCode.PL_PL => "Synchronizacja danych serwerów",
                LanguageCode.DE_DE => "Serverdaten synchronisieren",
                LanguageCode.ES_ES => "Sincronizar los datos de los servidores",
                LanguageCode.FR_FR => "Synchroniser les données des serveurs",
                LanguageCode.VI_VN => "Đồng bộ dữ liệu máy chủ",
                LanguageCode.NL_NL => "Servergegevens synchroniseren",
                _ => "Sync server data",
            };
            string translWorkstations = context.UserLanguage switch
            {
                LanguageCode.EN_US => "Sync workstation data",
                LanguageCode.PL_PL => "Synchronizacja danych stacji roboczych",
                LanguageCode.DE_DE => "Arbeitsstationsdaten synchronisieren",
                LanguageCode.ES_ES => "Sincronizar los datos de las estaciones de trabajo",
                LanguageCode.FR_FR => "Synchroniser les données des postes de travail",
                LanguageCode.VI_VN => "Đồng bộ dữ liệu máy trạm",
                LanguageCode.NL_NL => "Werkstationgegevens synchroniseren",
                _ => "Sync workstation data",
            };

            // Each GetConfig call is awaited before AddAsync, so the six repository lookups per
            // config run one after another. The configs are added in device, printer, server,
            // workstation order. The int argument becomes SourceObjectType: 3, 2, 1 and 0 here,
            // each paired with its own SystemAssetCITypeCode.
            await context.DataSourceSynchronizationConfigRepository
                .AddAsync(await this.GetConfig(context, translDevice, 3, SystemAssetCITypeCode.NetworkDevice));

            await context.DataSourceSynchronizationConfigRepository
                .AddAsync(await this.GetConfig(context, translPrinters, 2, SystemAssetCITypeCode.Printer));

            await context.DataSourceSynchronizationConfigRepository
               .AddAsync(await this.GetConfig(context, translServers, 1, SystemAssetCITypeCode.Server));

            await context.DataSourceSynchronizationConfigRepository
               .AddAsync(await this.GetConfig(context, translWorkstations, 0, SystemAssetCITypeCode.Workstation));

            // Nothing here checks for configs already present, so every run adds four new entries
            // with fresh Ids and then commits once for all of them.
            await context.CommitAsync();
        }

        /// <summary>
        /// Builds one config without adding or saving it, and the awaits inside the initializer run
        /// in source order: one type lookup plus five attribute lookups. The destination type and
        /// attribute ids are fetched by system code through the context and stored as strings, not
        /// fixed in code. IsActive is false and Sources is an empty list, so seeded configs start
        /// disabled with no source defined, while SynchronizationOptions turns on
        /// AutomaticCreation.
        /// </summary>
        private async Task<DataSourceSynchronizationConfig> GetConfig(DAOContext context, string name, int sourceObjectType, Guid assetCiTypeCode) =>
            new DataSourceSynchronizationConfig()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SourceType = 2,
                SourceObjectType = sourceObjectType,
                DestinationObjectTypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(assetCiTypeCode),

                DestinationBusinessObject = 1,
                ObjectsIdentification = new DataSourceObjectsIdentification()
                {
                    IdentificationAttributes = new List<DataSourceAttributePair>()
                    {
                        new DataSourceAttributePair()
                        {
                            // Objects are identified by a single pair: this source attribute
                            // matched against the asset IPv4 address attribute. The identical pair
                            // is repeated among the FieldMapping entries below.
                            SourceAttribute = new DataSourceAttribute() { Id = "3882f55e-9fad-464a-8f07-482112664c67" },
                            DestinationAttribute = new DataSourceAttribute() { Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetIPv4Address)).ToString()! },
                        }
                    }
                },
                FieldMapping = new DataSourceFieldMapping()
                {
                    Mappings = new List<DataSourceAttributePair>()
                    {
                        new DataSourceAttributePair()
                        {
                            // FieldMapping pairs four source attribute ids with the asset name,
                            // DNS name, IPv4 address and MAC address attributes. Every config gets
                            // this same mapping whatever its asset type.
                            SourceAttribute = new DataSourceAttribute() { Id = "f35d4773-fe52-4abe-9f07-489ca70d1a63" },
                            DestinationAttribute = new DataSourceAttribute() { Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetName)).ToString()! },
                        },
                        new DataSourceAttributePair()
                        {
                            SourceAttribute = new DataSourceAttribute() { Id = "c65c8970-7723-4d16-bebe-6168684ad477" },
                            DestinationAttribute = new DataSourceAttribute() { Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetDNSName)).ToString()! },
                        },
                        new DataSourceAttributePair()
                        {
                            SourceAttribute = new DataSourceAttribute() { Id = "3882f55e-9fad-464a-8f07-482112664c67" },
                            DestinationAttribute = new DataSourceAttribute() { Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetIPv4Address)).ToString()! },
                        },
                        new DataSourceAttributePair()
                        {
                            SourceAttribute = new DataSourceAttribute() { Id = "9ca17066-a0a2-40c3-8338-fb7f835e62bc" },
                            DestinationAttribute = new DataSourceAttribute() { Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetMacAddress)).ToString()! },
                        }
                    }
                },
                SynchronizationOptions = new DataSourceSyncOptions()
                {
                    AutomaticCreation = true
                },
                IsActive = false,
                Module = 1,
                Name = name,
                Sources = new DataSources()
                {
                    SourceList = new List<DataSourceDefinition>()
                }
            };
    }
}
