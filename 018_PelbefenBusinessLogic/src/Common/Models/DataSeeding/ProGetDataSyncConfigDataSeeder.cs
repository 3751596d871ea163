/*
 * Seeds one Proget synchronization config that feeds mobile device data into asset CIs of the
 * Inventory module, then saves it. Before the config is built, the code awaits repository lookups
 * for the destination CI type id and for the ids of the model, vendor, serial number, IMEI, MAC
 * address and operating system attributes. The config is created inactive, with automatic creation
 * turned on and an empty source list. Nothing is written until the commit at the end, so the
 * lookups, the add and the commit must run in that order on the same context.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeder for the Proget synchronization config, run through the IDataSeeder contract.
/// </summary>
public class ProgetDataSyncConfigDataSeeder : IDataSeeder
{
    /// <summary>
    /// Builds the config in memory with ids resolved for the current DralaDexId, then adds and
    /// commits it.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // The config name follows the user's language, and any language not listed here, including
        // EN_US and NL_NL, gets the English text.
        string transl1 = context.UserLanguage switch
        {
            LanguageCode.PL_PL => "Synchronizacja danych urządzeń z Proget MDM",
            LanguageCode.DE_DE => "Gerätedaten mit Proget MDM synchronisieren",
            LanguageCode.ES_ES => "Sincronizar los datos del dispositivo con Proget MDM",
            LanguageCode.FR_FR => "Synchroniser les données de l'appareil avec Proget MDM",
            LanguageCode.VI_VN => "Đồng bộ dữ liệu thiết bị với Proget MDM",
            _ => "Sync device data with Proget MDM"
        };

        // A fresh Guid is used as the id, so each run of this seeder adds a new config.
        var config = new DataSourceSynchronizationConfig
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            SourceType = (int)Pelbefen.Shared.DataSourceType.Proget,
            DestinationObjectTypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(Shared.AssetManagement.SystemAssetCITypeCode.MobileDevice),
            DestinationBusinessObject = (int)Shared.Common.BusinessObjectType.AssetCI,
            ObjectsIdentification = new DataSourceObjectsIdentification
            {
                IdentificationAttributes =
                [
                    new DataSourceAttributePair
                    {
                        // The pair used to identify a device is repeated as the first field
                        // mapping below. Guid.ToString gives lowercase text, so lowering this
                        // literal puts it in the same form as the destination ids looked up below.
                        SourceAttribute = new DataSourceAttribute { Id = "c66f7f9a-36c2-4ef5-8f8f-f6d6c65a2e92" },
                        DestinationAttribute = new DataSourceAttribute { Id ="C01D50CB-EBF6-48D0-A342-144DF5692118".ToLower() }
                    }
                ]
            },
            FieldMapping = new DataSourceFieldMapping
            {
                Mappings =
                [
                    new DataSourceAttributePair
                    {
                        // Same pair as the identification attribute, so the identifying value is
                        // also copied onto the asset.
                        SourceAttribute = new DataSourceAttribute { Id = "c66f7f9a-36c2-4ef5-8f8f-f6d6c65a2e92" },
                        DestinationAttribute = new DataSourceAttribute { Id = "C01D50CB-EBF6-48D0-A342-144DF5692118".ToLower() }
                    },
                    new DataSourceAttributePair
                    {
                        SourceAttribute = new DataSourceAttribute { Id = "58c833c9-f0fc-4429-a597-c15b8b4f918d" },
                        DestinationAttribute = new DataSourceAttribute { Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode( SystemAttributeCode.AssetModel
                                                                                         )).ToString() ?? "" }
                    },
                    new DataSourceAttributePair
                    {
                        SourceAttribute = new DataSourceAttribute { Id = "8d4d53b7-fd53-45df-a47e-b08d6d2d3d78" },
                        DestinationAttribute = new DataSourceAttribute { Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode( SystemAttributeCode.AssetVendor
                                                                                         )).ToString() ?? "" }
                    },
                    new DataSourceAttributePair
                    {
                        SourceAttribute = new DataSourceAttribute { Id = "6b96c7f2-d8f5-4c63-9e9c-f0d4a7d2b13a" },
                        DestinationAttribute = new DataSourceAttribute { Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode( SystemAttributeCode.AssetSerialNo
                                                                                         )).ToString() ?? "" }
                    },
                    new DataSourceAttributePair
                    {
                        SourceAttribute = new DataSourceAttribute { Id = "aa64d856-274f-4dbb-bb9c-6c9558b2b1b2" },
                        DestinationAttribute = new DataSourceAttribute { Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode( SystemAttributeCode.AssetIMEINo
                                                                                         )).ToString() ?? "" }
                    },
                    new DataSourceAttributePair
                    {
                        SourceAttribute = new DataSourceAttribute { Id = "3f4c01cf-6853-4de8-9ff4-3d5711dc3af1" },
                        DestinationAttribute = new DataSourceAttribute { Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode( SystemAttributeCode.AssetMacAddress
                                                                                         )).ToString() ?? "" }
                    },
                    new DataSourceAttributePair
                    {
                        SourceAttribute = new DataSourceAttribute { Id = "81d4b5cb-81e2-4907-b62b-d4dbd5669ef3" },
                        DestinationAttribute = new DataSourceAttribute { Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                                                                             SystemAttributeCode
                                                                                                 .AssetOperatingSystem)).ToString() ?? "" }
                    }
                ]
            },
            SynchronizationOptions = new DataSourceSyncOptions { AutomaticCreation = true },
            IsActive = false,
            Module = (int)Pelbefen.Shared.Common.MHModule.Inventory,
            Name = transl1,
            Sources = new DataSources { SourceList = [] }
        };

        // The add is only tracked here and is written by the commit that follows.
        await context.DataSourceSynchronizationConfigRepository.AddAsync(config);
        await context.CommitAsync();
    }
}
