/*
 * Seeds one synchronization configuration that pulls Microsoft Intune device data into Computer
 * business objects. GetIntuneConfig builds the config and resolves each target attribute's id from
 * the database by its system code. Only then is the finished config added to the repository and
 * committed through the same context. The config is created inactive, with automatic creation
 * enabled, no source definitions and a name in the user's language.
 */
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class MicrosoftIntuneDataSyncConfigDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var dataSourceSyncConfigRepo = context.DataSourceSynchronizationConfigRepository;

            // Every attribute lookup runs inside this call, so if one throws, AddAsync and the
            // commit are never reached.
            var intuneConfig = await GetIntuneConfig(context);

            await dataSourceSyncConfigRepo.AddAsync(intuneConfig);

            await context.CommitAsync();
        }

        private async Task<DataSourceSynchronizationConfig> GetIntuneConfig(DAOContext context)
        {
            LanguageCode lang = context.UserLanguage;
            string transl = String.Empty;

            // Only English, Polish and German get a name; any other language leaves it as the
            // empty string.
            if(lang == LanguageCode.EN_US)
                transl = "Microsoft Intune device data synchronization";
            if (lang == LanguageCode.PL_PL)
                transl = "Synchronizacja danych urządzeń z Microsoft Intune";
            if (lang == LanguageCode.DE_DE)
                transl = "Synchronisierung der Microsoft Intune-Gerätedaten";

            // Enum values are stored as integers, and the empty identification and mapping lists
            // are filled below before the config is returned.
            var config = new DataSourceSynchronizationConfig
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SourceType = (int)DataSourceType.MicrosoftIntune,
                SourceObjectType = (int)Pelbefen.Shared.AgentTypeEnum.IntuneAgent,
                DestinationBusinessObject = (int)BusinessObjectType.Computer,
                ObjectsIdentification = new DataSourceObjectsIdentification
                {
                    IdentificationAttributes = new List<DataSourceAttributePair>()
                },
                FieldMapping = new DataSourceFieldMapping
                {
                    Mappings = new List<DataSourceAttributePair>()
                },       
                SynchronizationOptions = new DataSourceSyncOptions
                {
                    AutomaticCreation = true
                },
                IsActive = false,
                Module = (int)Pelbefen.Shared.Common.MHModule.MobileDeviceManagement,
                Name = transl,
                Sources = new DataSources
                {
                    SourceList = new List<DataSourceDefinition>
                    {
                    }
                }
            };


            // Each entry pairs a source field name with a system attribute code. DeviceName
            // appears twice, so one Intune field fills both the name and the network-name
            // attributes.
            List<(string source, Guid system)> systemAttributeSyncs = new List<(string source, Guid system)>
            {
                ("DeviceName", SystemAttributeCode.AgentName),
                ("DeviceName", SystemAttributeCode.AgentNetworkName),
                ("Model", SystemAttributeCode.AgentModel),
                ("Manufacturer", SystemAttributeCode.AgentVendor),
                ("SerialNumber", SystemAttributeCode.AgentSerialNo),
                ("Imei", SystemAttributeCode.AgentIMEINo),
                ("OperatingSystem", SystemAttributeCode.AgentOperatingSystem),
                ("OsVersion", SystemAttributeCode.AgentOperatingSystemVersion),
                ("EthernetMacAddress", SystemAttributeCode.AgentMacAddress),
                ("PhysicalMemoryInBytes", SystemAttributeCode.AgentMemorySizeInMegabytes),
                ("AzureADDeviceId", SystemAttributeCode.AgentInstallationId),
                ("UserDisplayName", SystemAttributeCode.AgentLoggedUser),
                ("EnrolledDateTime", SystemAttributeCode.AgentFirstCheckInTime),
                ("LastSyncDateTime", SystemAttributeCode.AgentLastCheckInTime),
            };

            // The fixed Id pair goes in first, so with the 14 pairs below, the mapping ends with
            // 15 entries.
            config.FieldMapping.Mappings.Add(new DataSourceAttributePair
            {
                SourceAttribute = new DataSourceAttribute
                {
                    Id = "Id",
                },
                DestinationAttribute = new DataSourceAttribute
                {
                    Id = new Guid("C8A5F935-E6D7-4216-9A66-9F560A17EC1C").ToString()
                }
            });

            foreach (var attributesPair in systemAttributeSyncs)
            {
                var (source, systemCode) = attributesPair;
                // Lookups are awaited one at a time, one per pair, in list order.
                var attrId = await context
                    .AttributeDefinitionDAORepository
                    .GetAttributeIdBySystemCode(systemCode);
                // If no attribute carries this system code, the lookup yields null and .Value
                // throws InvalidOperationException, which aborts the whole seeding.
                var destination = attrId!.Value;

                // Destination ids are stored as Guid strings, in the same format as the fixed Id
                // pair.
                config.FieldMapping.Mappings.Add(new DataSourceAttributePair
                {
                    SourceAttribute = new DataSourceAttribute
                    {
                        Id = source,
                    },
                    DestinationAttribute = new DataSourceAttribute
                    {
                        Id = destination.ToString()
                    }
                });
            }

            // The same pair as the first field mapping is also the only identification attribute,
            // so identity rests on the Intune Id field alone.
            config.ObjectsIdentification.IdentificationAttributes.Add(new DataSourceAttributePair
            {
                SourceAttribute = new DataSourceAttribute
                {
                    Id = "Id",
                },
                DestinationAttribute = new DataSourceAttribute
                {
                    Id = new Guid("C8A5F935-E6D7-4216-9A66-9F560A17EC1C").ToString()
                }
            });

            return config;
        }
    }
}
