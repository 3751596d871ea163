/*
 * Seeds one inactive data-source synchronization configuration that copies device records from an
 * external device-management source into CMDB assets of the mobile-device asset type.
 * SeedDataAsync picks the configuration name by the context's language. It resolves the
 * destination asset type and five destination attribute ids through repository lookups awaited
 * inside the object initializer, then saves the configuration with a single commit. Records are
 * matched by one identification attribute pair, and the same pair also opens the field mapping.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class SamsungKnoxDataSyncConfigDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Any language other than EN_US, PL_PL and DE_DE leaves the name as an empty string.
            string transl1 = "";
            if (context.UserLanguage == LanguageCode.EN_US)
            {
                transl1 = "Sync device data with Samsung Knox";
            }
            else if (context.UserLanguage == LanguageCode.PL_PL)
            {
                transl1 = "Synchronizacja danych urządzeń z Samsung Knox";
            }
            else if (context.UserLanguage == LanguageCode.DE_DE)
            {
                transl1 = "Synchronisieren Sie Gerätedaten mit Samsung Knox";
            }

            // The awaits inside this initializer run one at a time in textual order, all before
            // the finished object is assigned to config.
            var config = new DataSourceSynchronizationConfig
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SourceType = (int)DataSourceType.SamsungKnox,
                DestinationObjectTypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.MobileDevice),
                DestinationBusinessObject = (int)BusinessObjectType.Asset,
                ObjectsIdentification = new DataSourceObjectsIdentification
                {
                    IdentificationAttributes = new List<DataSourceAttributePair>
                    {
                        new()
                        {
                            // Both sides of the identification pair are fixed GUID strings, and
                            // records from source and destination are matched on this pair.
                            SourceAttribute = new DataSourceAttribute { Id = "5ec51e94-826a-49a6-b6e9-f3fea1f860a6" },
                            DestinationAttribute = new DataSourceAttribute { Id = "c8a5f935-e6d7-4216-9a66-9f560a17ec1c" }
                        }
                    }
                },
                FieldMapping = new DataSourceFieldMapping
                {
                    Mappings = new List<DataSourceAttributePair>
                    {
                        new()
                        {
                            // This first mapping repeats the identification pair. Each of the
                            // other five pairs a fixed source attribute id with the id of a system
                            // attribute looked up by SystemAttributeCode: model, IMEI number, MAC
                            // address, name and phone number. String interpolation turns each
                            // looked-up id into text.
                            SourceAttribute = new DataSourceAttribute { Id = "5ec51e94-826a-49a6-b6e9-f3fea1f860a6" },
                            DestinationAttribute = new DataSourceAttribute { Id = "c8a5f935-e6d7-4216-9a66-9f560a17ec1c" }
                        },
                        new()
                        {
                            SourceAttribute = new DataSourceAttribute { Id = "c775bfbb-4b02-45be-8420-2109c891bd67" },
                            DestinationAttribute = new DataSourceAttribute { Id = $"{await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetModel)}" }
                        },
                        new()
                        {
                            SourceAttribute = new DataSourceAttribute { Id = "74d82c4c-68df-44e3-95a3-0de364d6eb06" },
                            DestinationAttribute = new DataSourceAttribute { Id = $"{await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetIMEINo)}" }
                        },
                        new()
                        {
                            SourceAttribute = new DataSourceAttribute { Id = "97de415d-0907-4e28-87d1-9d8c78740457" },
                            DestinationAttribute = new DataSourceAttribute { Id = $"{await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetMacAddress)}" }
                        },
                        new()
                        {
                            SourceAttribute = new DataSourceAttribute { Id = "7e92f188-2949-4a43-bdb4-60865fbddd0e" },
                            DestinationAttribute = new DataSourceAttribute { Id = $"{await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetName)}" }
                        },
                        new()
                        {
                            SourceAttribute = new DataSourceAttribute { Id = "e36c4d8b-078b-47f5-ac79-c52e61fefbfc" },
                            DestinationAttribute = new DataSourceAttribute { Id = $"{await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetPhoneNumber)}" }
                        }
                    }
                },
                SynchronizationOptions = new DataSourceSyncOptions
                {
                    AutomaticCreation = true,
                    Url = "https://eu08.manage.samsungknox.com/emm",
                },
                IsActive = false,
                Module = (int)Shared.Common.MHModule.CMDB,
                Name = transl1,
                Sources = new DataSources()
                {
                    SourceList = new List<DataSourceDefinition>()
                }
            };
            // The configuration is added with IsActive false, AutomaticCreation on and an empty
            // SourceList, so no source is attached yet.
            await context.DataSourceSynchronizationConfigRepository.AddAsync(config);
            await context.CommitAsync();
        }
    }
}
