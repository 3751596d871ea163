/*
 * Builds one Kaseya data-source synchronization config and stores it in the CMDB module. The
 * config targets CMDBOther objects and starts inactive. SeedDataAsync gets the finished config
 * from GetKaseyaConfig, adds it and commits. GetKaseyaConfig picks a display name from the
 * context's user language and resolves thirty destination attribute ids from their system codes.
 * It then pairs those ids by list position with thirty Kaseya field names. All attribute lookups
 * finish before anything is added, so a failed lookup leaves nothing pending from this seeder.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class KaseyaDataSyncConfigDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var configRepository = context.DataSourceSynchronizationConfigRepository;
            var kaseyaConfg = await GetKaseyaConfig(context);

            await configRepository.AddAsync(kaseyaConfg);
           
            await context.CommitAsync();
        }

        /// <summary>
        /// Only reads from the context (DralaDexId, UserLanguage, attribute repository) and adds
        /// nothing itself; SeedDataAsync owns adding and committing.
        /// </summary>
        private async Task<DataSourceSynchronizationConfig> GetKaseyaConfig(DAOContext context)
        {
            var lang = context.UserLanguage;
            // Only EN_US, PL_PL and DE_DE set a name. Any other language leaves transl at
            // string.Empty, and that value is later assigned to config.Name.
            string transl = string.Empty;
            if (lang == LanguageCode.EN_US)
            {
                transl = "Kaseya agent data synchronization";
            }
            else if (lang == LanguageCode.PL_PL)
            {
                transl = "Synchronizacja danych agenta z systemu Kaseya";
            }
            else if (lang == LanguageCode.DE_DE)
            {
                transl = "Synchronisierung der Kaseya-Agent-Daten";
            }

            // Each run gets a fresh Guid, so repeated runs produce distinct records. The
            // identification list starts empty, and no identification pair is added anywhere in
            // this method.
            DataSourceSynchronizationConfig config = new DataSourceSynchronizationConfig()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SourceType = (int)Pelbefen.Shared.DataSourceType.Kaseya,
                SourceObjectType = 0,
                DestinationBusinessObject = (int)BusinessObjectType.CMDBOther,
                ObjectsIdentification = new DataSourceObjectsIdentification() { IdentificationAttributes = new List<DataSourceAttributePair>() },
            };

            // Position matters: entry i is paired with attributesToMap[i]. For example, index 0
            // "ComputerName" maps to AgentName, and index 16 "DnsComputerName" maps to
            // AgentNetworkName. Both lists hold 30 entries, matching the capacity hint.
            var kaseyaAttributesToMap = new List<string>(30)
            {
                // Agent-level
                "ComputerName",
                "IPAddress",
                "OSVersion",
                "OperatingSystem",
                "MacAddr",
                "LastLoggedInUser",
                "CurrentUser",
                "SystemSerialNumber",
                "DomainWorkgroup",
                "LastRebootTime",
                "FirstCheckIn",
                "LastCheckInTime",
                "ConnectionGatewayIP",
                "DNSServer1",
                "DNSServer2",
                "DHCPServer",
                "DnsComputerName",

                // Hardware chassis
                "ChassisType",
                "ChassisSerialNumber",

                // Baseboard
                "Manufacturer",
                "ProductName",
                "MotherboardManufacturer",
                "MotherboardProduct",
                "MotherboardVersion",
                "MotherboardSerialNumber",

                // CPU / disk / memory
                "DiskDriveType",
                "CpuType",
                "RamMBytes",
                "MaxMemorySize",
                "MemorySlots",
            };

            // Lookups run one after another in list order. The explicit (Guid) cast throws if a
            // lookup yields null, so every listed system attribute must already exist before this
            // seeder runs.
            var attributesToMap = new List<Guid>(30)
            {
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentName),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentLastIP),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentOperatingSystemVersion),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentOperatingSystem),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentMacAddress),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentLastLoggedUserLogin),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentLoggedUser),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentServiceTag),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentDomainControllerName),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentLastRebootTime),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentFirstCheckInTime),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentLastCheckInTime),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentConnectionGatewayIP),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentDNSServer1),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentDNSServer2),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentDHCPServer),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentNetworkName),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentChassisType),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentChassisSerialNumber),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentVendor),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentModel),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentMotherBoardManufacturer),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentMotherBoardModel),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentMotherBoardVersion),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentMotherBoardSerialNumber),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentHddType),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentCpuModel),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentMemorySizeInMegabytes),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentMemoryMaxSize),
                (Guid)await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AgentMemorySlotsNumber),
            };

            // The mapping list starts empty and is filled only by the loop below.
            config.FieldMapping = new DataSourceFieldMapping() { Mappings = new List<DataSourceAttributePair>() };

            // The loop is bounded by attributesToMap.Count but also indexes kaseyaAttributesToMap.
            // If the id list were longer, indexing the name list would throw. If it were shorter,
            // the trailing Kaseya names would be silently dropped.
            for (int i = 0; i < attributesToMap.Count; i++)
            {
                // The source side holds the raw Kaseya field name. The destination side holds the
                // attribute Guid converted to its default string form, so both ends of each pair
                // are stored as strings.
                config.FieldMapping.Mappings.Add(new DataSourceAttributePair()
                {
                    SourceAttribute = new DataSourceAttribute()
                    {
                        Id = kaseyaAttributesToMap[i],
                    },
                    DestinationAttribute = new DataSourceAttribute()
                    {
                        Id = attributesToMap[i].ToString(),
                    }
                });
            }
            // Automatic creation is enabled, but IsActive is false, so the seeded config starts
            // disabled. The source list is empty, so no data source definition is attached yet.
            config.SynchronizationOptions = new DataSourceSyncOptions() { AutomaticCreation = true };
            config.IsActive = false;
            config.Module = (int)Pelbefen.Shared.Common.MHModule.CMDB;
            // Name takes the language-dependent string chosen at the top of this method.
            config.Name = transl;
            config.Sources = new DataSources() { SourceList = new List<DataSourceDefinition>() };

            return config;
        }
    }
}
