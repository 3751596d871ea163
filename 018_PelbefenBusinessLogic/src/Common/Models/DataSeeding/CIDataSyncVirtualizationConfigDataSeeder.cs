/*
 * Seeds one inactive synchronization configuration that reads VMWare hosts from the virtualization
 * source into the VMHost CI type, mapping a single fixed source attribute onto the CI name
 * attribute. The configuration name is chosen from the context's user language, then the entity is
 * added and committed.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Virtualization;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class CIDataSyncVirtualizationConfigDataSeeder : IDataSeeder
{
    /// <summary>
    /// Seeds system data for a specified data access context.
    /// </summary>
    /// <param name="context">The data access context in which the system data will be seeded. Cannot be null.</param>
    public async Task SeedDataAsync(DAOContext context)
    {

        // Only EN_US, PL_PL and DE_DE get a name; any other language leaves Name as an empty
        // string.
        string transl1 = context.UserLanguage switch
        {
            LanguageCode.EN_US => "Host data synchronization with VMWare",
            LanguageCode.PL_PL => "Synchronizacja danych hostów z VMWare",
            LanguageCode.DE_DE => "Hostdatensynchronisierung mit VMWare",
            _ => ""
        };

        // The id goes straight into DestinationObjectTypeId without .Value, so the property takes
        // whatever the lookup returns.
        var vmHostCITypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.VMHost);
        var ciNameAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIName);
        // Built inline with the same shape that createVSphereSynchronization produces: a fresh
        // Guid, the virtualization source type, a ConfigurationItem destination, empty
        // identification attributes and sources, and IsActive false.
        var dataSync = new DataSourceSynchronizationConfig
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            SourceType = (int)DataSourceType.Virtualization,                                  // 5
            SourceObjectType = (int)VirtualizationSourceObjectType.VMWareHost,        // 0
            DestinationObjectTypeId = vmHostCITypeId,
            DestinationBusinessObject = (int)BusinessObjectType.ConfigurationItem, // 9
            ObjectsIdentification = new DataSourceObjectsIdentification { IdentificationAttributes = [] },
            FieldMapping = new DataSourceFieldMapping
            {
                Mappings =
                [
                    new DataSourceAttributePair
                    {
                        // The same fixed source attribute id used by the network, datastore and
                        // cluster seeder, paired here with the CI name attribute as the
                        // destination.
                        SourceAttribute = new DataSourceAttribute { Id = "2db62397-296a-495b-9e66-1c9fda46344b" },
                        DestinationAttribute = new DataSourceAttribute
                        {
                            Id = ciNameAttributeId.ToString() ?? ""
                        }
                    }
                ]
            },
            SynchronizationOptions = new DataSourceSyncOptions(),
            IsActive = false,
            Module = 1,
            Name = transl1,
            Sources = new DataSources { SourceList = [] }
        };

        // The configuration is added and then committed within this one call.
        await context.DataSourceSynchronizationConfigRepository.AddAsync(dataSync);

        await context.CommitAsync();
    }
}
