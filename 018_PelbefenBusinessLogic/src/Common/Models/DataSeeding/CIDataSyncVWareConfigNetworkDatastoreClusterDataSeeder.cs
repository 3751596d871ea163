/*
 * Seeds three inactive virtualization synchronization configurations, one each for VMWare
 * networks, datastores and clusters. SeedDataAsync looks up the three destination CI type ids and
 * the CI name attribute id, then picks localized names. It passes each combination to
 * createVSphereSynchronization, which builds a configuration that maps one fixed source attribute
 * onto the CI name attribute. The three configurations are added in turn and saved by a single
 * CommitAsync at the end.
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

public class CIDataSyncVWareConfigNetworkDatastoreClusterDataSeeder : IDataSeeder
{
    /// <summary>
    /// Seeds the VMWare data synchronization configurations for networks, datastores and clusters.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        //----------------Network----------------
        var networkCITypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Network); ;

        //----------------Datastore (Datastore)----------------
        var datastoreCITypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Datastore);

        //----------------Cluster (ClusterComputeResource)----------------
        var clusterCITypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Cluster);

        // Shared by all three configurations as the destination of their single field mapping, and
        // passed on as a nullable id.
        var ciNameAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIName);

        // The Polish names are the defaults and stay in place for every language other than EN_US
        // and DE_DE, including PL_PL.
        string transl1 = "Synchronizacja danych sieci z VMWare";
        string transl2 = "Synchronizacja danych magazynów danych z VMWare";
        string transl3 = "Synchronizacja danych klastrów z VMWare";

        if (context.UserLanguage == LanguageCode.EN_US)
        {
            transl1 = "Network data synchronization with VMWare";
            transl2 = "Datastore data synchronization with VMWare";
            transl3 = "Cluster data synchronization with VMWare";
        }
        else if (context.UserLanguage == LanguageCode.DE_DE)
        {
            transl1 = "Netzwerkdatensynchronisierung mit VMWare";
            transl2 = "Datastore-Datensynchronisierung mit VMWare";
            transl3 = "Cluster-Datensynchronisierung mit VMWare";
        }

        // Reading .Value requires each of the three CI type lookups to have found a type; a null
        // id throws InvalidOperationException here, before anything is added.
        var vmWareNetworksSynchronization = createVSphereSynchronization(transl1, networkCITypeId.Value, VirtualizationSourceObjectType.VMWareNetwork, context, ciNameAttributeId);
        var vmWareDatastoreSynchronization = createVSphereSynchronization(transl2, datastoreCITypeId.Value, VirtualizationSourceObjectType.VMWareDatastore, context, ciNameAttributeId);
        var vmWareClusterSynchronization = createVSphereSynchronization(transl3, clusterCITypeId.Value, VirtualizationSourceObjectType.VMWareCluster, context, ciNameAttributeId);

        // The adds run in network, datastore, cluster order, and the single CommitAsync below
        // follows all three.
        await context.DataSourceSynchronizationConfigRepository.AddAsync(vmWareNetworksSynchronization);
        await context.DataSourceSynchronizationConfigRepository.AddAsync(vmWareDatastoreSynchronization);
        await context.DataSourceSynchronizationConfigRepository.AddAsync(vmWareClusterSynchronization);

        await context.CommitAsync();
    }
    #region Helper methods
    /// <summary>
    /// Builds one configuration per call with a fresh Guid id, the context's DralaDexId, the
    /// virtualization source type and a ConfigurationItem destination. sourceObjectType picks which
    /// VMWare object kind is read, and ciTypeId picks which CI type receives it; for example, the
    /// cluster call passes VirtualizationSourceObjectType.VMWareCluster with the Cluster CI type
    /// id. Identification attributes and the source list start empty, and the configuration is
    /// created with IsActive false.
    /// </summary>
    private DataSourceSynchronizationConfig createVSphereSynchronization(string name, Guid ciTypeId, VirtualizationSourceObjectType sourceObjectType, DAOContext context, Guid? ciNameAttributeId)
    {
        var config = new DataSourceSynchronizationConfig
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            SourceType = (int)DataSourceType.Virtualization,                                  // 5
            SourceObjectType = (int)sourceObjectType,
            DestinationObjectTypeId = ciTypeId,
            DestinationBusinessObject = (int)BusinessObjectType.ConfigurationItem, // 9
            ObjectsIdentification = new DataSourceObjectsIdentification { IdentificationAttributes = [] },
            FieldMapping = new DataSourceFieldMapping
            {
                Mappings =
                [
                    new DataSourceAttributePair
                    {
                        // The source attribute id is a fixed string, the same one the host
                        // configuration seeder uses; the destination id is the text form of the CI
                        // name attribute id.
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
            Name = name,
            Sources = new DataSources { SourceList = [] }
        };
        return config;
    }
    #endregion
}
