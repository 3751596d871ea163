/*
 * Pulls cluster, host and virtual machine inventory from a VMware or Hyper-V source. It stores
 * that inventory as virtual infrastructure elements, each with its datastores, networks, resource
 * usage, custom attributes and tags, and then projects those elements into CMDB configuration
 * items and relations. Synchronize drives the run: it caches CMDB lookup data with InitObjects,
 * saves clusters with their hosts, saves the separate host list, creates missing configuration
 * items for the configured source object type, and rebuilds containment, hosting, network and
 * datastore relations. Source attribute and tag values are copied onto configuration item
 * attributes through the configured field mapping, and relation mappings link an item to other
 * items found by value. Changes are staged on the shared context and committed per cluster, host
 * or VM, so order matters: categories are stored before tags, elements before their child rows,
 * and relation type ids are loaded before relations are rebuilt.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.ExternalCommunication.MicrosoftGraph;
using Pelbefen.ExternalCommunication.VMWare;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Shared.Virtualization;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.Services;
using CIRelation = Pelbefen.Domain.Entities.CMDB.Relations.CIRelation;
using ConfigurationItem = Pelbefen.Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem;
using Organization = Pelbefen.Domain.Entities.Organizations.Organization;
using Person = Pelbefen.Domain.Entities.Users.Person;

/// <summary>
/// Overrides Synchronize with its own flow. The lists and dictionaries below are filled once per
/// run by InitObjects and read by the lookup helpers, while the four relation type ids are filled
/// late in Synchronize.
/// </summary>
public class VirtualizationDataSynchronizationService : BaseDataSynchronizationService
{
    /// <summary>
    /// Snapshot of every configuration item, read by FindCIIdByValue to resolve relation targets by
    /// linked person, document, organization, user group, or by name and CI type. Items that
    /// ProcessObject creates later in the run are not added to this list.
    /// </summary>
    protected List<ConfigurationItem> configurationItems { get; set; }
    /// <summary>
    /// The relation type ids stay null until Synchronize resolves them by system code just before
    /// SynchronizeCIRelations, which reads all four with .Value, so relations cannot be rebuilt
    /// earlier in the run.
    /// </summary>
    private System.Guid? clusterHostCIRelationTypeId = default;
    private System.Guid? hostVMCIRelationTypeId = default;
    /// <summary>
    /// Relation type used between a host or VM item and the items of its networks.
    /// </summary>
    private System.Guid? vmOrHostNetworkCIRelationTypeId = default;
    /// <summary>
    /// Relation type used between a host or VM item and the items of its datastores.
    /// </summary>
    private System.Guid? vmOrHostDatastoreCIRelationTypeId = default;
    /// <summary>
    /// Assigned a SystemCallingUserService at the start of Synchronize. UpdateCIRelations passes
    /// its UserId and IdentityId when disabling relations, so this must be set before any relation
    /// is rebuilt.
    /// </summary>
    private ICallingUserService callingUserService;


    /// <summary>
    /// Maps an asset CI type full path name to its id, for GetCITypeId. Blank names are skipped and
    /// the first id seen for a path wins.
    /// </summary>
    private Dictionary<string, Guid> assetCITypes { get; set; }

    /// <summary>
    /// Holds only enabled, not removed relations. The attribute relation mapping checks this list
    /// and updates it as it adds or disables relations, so a value repeated within one run does not
    /// add the same relation twice.
    /// </summary>
    protected List<CIRelation> cIRelations { get; set; }


    /// <summary>
    /// Persons and contacts back GetPersonId. A value is matched by full name first, then by
    /// contact e-mail, then by contact mobile phone.
    /// </summary>
    protected List<Person> persons { get; set; }
    protected List<Contact> contacts { get; set; }

    /// <summary>
    /// Documents that GetDocumentId matches on number, barcode or reference number.
    /// </summary>
    protected List<Document> documents { get; set; }

    /// <summary>
    /// Organizations that GetOrganizationId matches on name, then on NIP.
    /// </summary>
    protected List<Organization> organizations { get; set; }

    /// <summary>
    /// User groups that GetUserGroupId matches on name, display value or display name.
    /// </summary>
    protected List<UserGroup> userGroups { get; set; }

    Dictionary<string, Guid> documentNames { get; set; }

    Dictionary<string, Guid> documentNumbers { get; set; }

    /// <summary>
    /// Maps an organizational structure full path name to its id, read by
    /// GetOrganizationStructureId. The first id per path wins.
    /// </summary>
    Dictionary<string, Guid> ciOrganizationStructures { get; set; }

    /// <summary>
    /// Maps a location structure full path name to its id, read by GetLocationId.
    /// </summary>
    Dictionary<string, Guid> ciLocationStructures { get; set; }
    /// <summary>
    /// Maps an organization name to its id. It is filled from a no-tracking query, and the first id
    /// per name wins.
    /// </summary>
    Dictionary<string, Guid> organizationNames { get; set; }


    /// <summary>
    /// Loads every lookup cache once for the run. Each cache is a snapshot, so lookups made later
    /// in the run do not see rows created during it. Always returns true.
    /// </summary>
    protected async Task<bool> InitObjects()
    {
        configurationItems = (await context.ConfigurationItemRepository.GetAllAsync()).Data;

        var relationResult = await context.CIRelationRepository.GetAllAsync();
        // Disabled or removed relations are filtered out here, so the relation mapping code only
        // works with live relations.
        cIRelations = relationResult.Data.Where(x => x.DisabledDate == null && x.RemovedDate == null).ToList();

        var personResult = await context.PersonDAORepository.GetAllAsync();
        persons = personResult.Data.ToList();

        // ContactRelation is loaded with each contact because GetPersonId reads PersonId from
        // those rows.
        contacts = (await context.ContactRepository.GetAllAsync(new DataQuery().AddWith(nameof(Contact.ContactRelation)))).Data;

        documents = (await context.DocumentRepository.GetAllAsync()).Data;

        organizations = (await context.OrganizationsRepository.GetAllAsync()).Data;

        assetCITypes = new Dictionary<string, Guid>();
        var assetCITypesWithId = await context.AssetCITypesRepository.GetAllAssetCITypeIdWithName();
        assetCITypesWithId.ForEach(x =>
        {
            // Dictionary.Add throws on a duplicate key, so this guard keeps the first id per path
            // and also drops blank paths.
            if (!string.IsNullOrWhiteSpace(x.FullPathName) && !assetCITypes.ContainsKey(x.FullPathName))
                assetCITypes.Add(x.FullPathName, x.Id);
        });

        userGroups = (await context.UserGroupRepository.GetAllAsync()).Data;

        ciLocationStructures = new Dictionary<string, Guid>();
        var _locationStructures = await context.LocationStructureRepository.GetAllAsNoTracking();
        _locationStructures.Data.ToList().ForEach(x =>
        {
            // Only duplicates are guarded here. The first location structure seen for a full path
            // keeps the key.
            if (!ciLocationStructures.ContainsKey(x.FullPathName))
                ciLocationStructures.Add(x.FullPathName, x.Id);
        });

        ciOrganizationStructures = new Dictionary<string, Guid>();
        var _organizationStructures = await context.OrganizationalStructuresRepository.GetAllAsNoTracking();
        _organizationStructures.Data.ToList().ForEach(x =>
        {
            // Same first-wins rule for organizational structure paths.
            if (!ciOrganizationStructures.ContainsKey(x.FullPathName))
                ciOrganizationStructures.Add(x.FullPathName, x.Id);
        });

        organizationNames = new Dictionary<string, Guid>();
        var _organizations = await context.OrganizationsRepository.GetAllAsNoTrackingAsync();
        _organizations.Data.ForEach(x =>
        {
            if (!organizationNames.ContainsKey(x.Name))
                organizationNames.Add(x.Name, x.Id);
        });

        return true;
    }
    /// <summary>
    /// Marker that may appear inside a relation type id of an attribute relation mapping.
    /// InvertedTest detects it and DeteteInvertedWord strips it so the rest parses as a Guid. When
    /// it is present, the mapped item becomes the child side of the relation.
    /// </summary>
    private readonly string invertedText = "_INVERTED_";

    /// <summary>
    /// Fixes the base service to the CMDB module and the configuration item business object type.
    /// No other state is set until Synchronize runs.
    /// </summary>
    public VirtualizationDataSynchronizationService(DAOContext context, Domain.Entities.Synchronization.DataSource.DataSourceSynchronizationConfig config, ILogger logger)
        : base(context, config, logger, MHModule.CMDB, BusinessObjectType.ConfigurationItem)
    {
    }

    /// <summary>
    /// Reading this property throws NotSupportedException. Records in this service are matched by
    /// identification key and element id instead.
    /// </summary>
    protected override string SourceReferenceKeyName => throw new NotSupportedException();

    /// <summary>
    /// Runs the whole pass in a fixed order. Remote inventory is read once as clusters and once as
    /// a host list. Hosts inside clusters are saved in the cluster pass with their cluster as
    /// parent; the host list pass then saves hosts again without changing an existing parent.
    /// </summary>
    public override async Task Synchronize()
    {
        this.LogDebug($"Virtualization data synchronization started.");

        // The caches must exist before the mapping helpers read them during host and VM saving.
        await this.InitObjects();
        this.callingUserService = new SystemCallingUserService();

        // The platform used for stored elements follows the configured source object type. For
        // example, a Hyper-V VM source gives HyperV, and a network or datastore source falls back
        // to VMWare.
        var virtualizationType = this.GetVirtualizationType(this.config.SourceObjectType);

        this.LogDebug($"Data retrieving about clusters has been started!");
        // Both remote reads finish before anything is written, so the writes below work from one
        // consistent inventory snapshot.
        var clusters = this.GetClusters(virtualizationType);
        this.LogDebug($"Retrieved {clusters?.Count} clusters.");

        this.LogDebug($"Data retrieving about clusters has been completed!");

        this.LogDebug($"Data retrieving about hosts has been started!");
        var hostList = this.GetHosts(virtualizationType);
        this.LogDebug($"Retrieved {hostList?.Count} hosts.");

        this.LogDebug($"Data retrieving about hosts has been completed!");

        this.LogDebug($"Synchronize clusters with host list has been started!");
        // Categories are stored first so that every tag category of a cluster host or VM carries a
        // stored Guid before SynchronizeVMOrHostTags creates tags.
        await this.SynchronizeClusterHostCategories(clusters);
        await this.SynchronizeClustersWithHostList(clusters, virtualizationType);
        this.LogDebug($"Synchronize clusters with host list has been completed!");

        this.LogDebug($"Synchronize hosts with virtual machine list has been started!");
        await this.SynchronizeHostsWithVirtualMachineList(hostList, virtualizationType);
        this.LogDebug($"Synchronize hosts with virtual machine list has been completed!");

        // Only the configured source object type becomes configuration items here. ProcessObject
        // adds an item for each element, network or datastore that has none yet.
        var dataItems = await this.GetVSynchronizationDataItemList((int)virtualizationType, this.config.SourceObjectType);
        foreach(var item in dataItems)
        {
            // DestinationObjectTypeId is read with .Value, so a configuration without a
            // destination type throws at this point.
            await this.ProcessObject(item, this.config.DestinationObjectTypeId.Value);

        }

        // The relation type ids are resolved right before they are needed, because
        // SynchronizeCIRelations reads all four with .Value.
        clusterHostCIRelationTypeId = await context.CIRelationTypesRepository.GetRelationIdByCode(SystemCIRelationCode.CIRelation_Contains_Is_Located_On);
        hostVMCIRelationTypeId = await context.CIRelationTypesRepository.GetRelationIdByCode(SystemCIRelationCode.CIRelation_Hosts_Is_Hosted_On);
        vmOrHostNetworkCIRelationTypeId = await context.CIRelationTypesRepository.GetRelationIdByCode(SystemCIRelationCode.CIRelation_Is_Connected_To);
        vmOrHostDatastoreCIRelationTypeId = await context.CIRelationTypesRepository.GetRelationIdByCode(SystemCIRelationCode.CIRelation_Use_Is_Attached_To);
        await this.SynchronizeCIRelations();

        this.LogDebug($"Virtualization data synchronization completed.");
    }

    /// <summary>
    /// Reads stored records of one kind and wraps each one in a VSynchronizationDataItem. Host and
    /// VM sources of either platform use the host and VM queries filtered by virtualizationType.
    /// Networks and datastores are read in full whatever the platform. An unknown source type
    /// yields an empty list, so nothing is processed for it.
    /// </summary>
    private async Task<List<VSynchronizationDataItem>> GetVSynchronizationDataItemList(int virtualizationType, int sourceObjectType)
    {
        if (sourceObjectType == (int)VirtualizationSourceObjectType.VMWareHost || sourceObjectType == (int)VirtualizationSourceObjectType.HyperVHost)
        {
            var result = await context.VInfrastructureElementRepository.GetAllHosts(virtualizationType);

            return result.Data.Select(x => new VSynchronizationDataItem(x)).ToList();
        }
        else if (sourceObjectType == (int)VirtualizationSourceObjectType.VMWareVirtualMachine || sourceObjectType == (int)VirtualizationSourceObjectType.HyperVVirtualMachine)
        {
            var result = await context.VInfrastructureElementRepository.GetAllVMs(virtualizationType);

            return result.Data.Select(x => new VSynchronizationDataItem(x)).ToList();
        }
        else if (sourceObjectType == (int)VirtualizationSourceObjectType.VMWareCluster)
        {
            var result = await context.VInfrastructureElementRepository.GetAllClusters(virtualizationType);

            return result.Data.Select(x => new VSynchronizationDataItem(x)).ToList();
        }
        else if (sourceObjectType == (int)VirtualizationSourceObjectType.VMWareNetwork)
        {
            var result = await context.VNetworkRepository.GetAllAsync();

            return result.Data.Select(x => new VSynchronizationDataItem(x)).ToList();
        }
        else if (sourceObjectType == (int)VirtualizationSourceObjectType.VMWareDatastore)
        {
            var result = await context.VDataStoreRepository.GetAllAsync();

            return result.Data.Select(x => new VSynchronizationDataItem(x)).ToList();
        }

        return new List<VSynchronizationDataItem>();
    }

    private async Task<List<VSynchronizationDataItem>> GetVDatastoreDataItemList(Guid vIElementId)
    {
        // Including the VDataStore navigation lets the projection read the datastore's name and
        // key. The items carry only Name and IdentificationKey, so UpdateCIRelations resolves
        // their configuration items by key alone.
        var query = new DataQuery().AddWith($"{nameof(Domain.Entities.CMDB.VM.VInfrastructureElementDataStore.VDataStore)}");
        var result = await context.VInfrastructureElementDataStoreRepository.GetAllForVIElement(vIElementId, query);

        return result.Select(x => new VSynchronizationDataItem { Name = x.VDataStore.Name, IdentificationKey = x.VDataStore.IdentificationKey}).ToList();
    }

    private async Task<List<VSynchronizationDataItem>> GetVNetworkDataItemList(Guid vIElementId)
    {
        // Same shape as the datastore list, built from the element's network links with VNetwork
        // included.
        var query = new DataQuery().AddWith($"{nameof(Domain.Entities.CMDB.VM.VInfrastructureElementNetwork.VNetwork)}");
        var result = await context.VInfrastructureElementNetworkRepository.GetAllForVIElement(vIElementId, query);

        return result.Select(x => new VSynchronizationDataItem { Name = x.VNetwork.Name, IdentificationKey = x.VNetwork.IdentificationKey }).ToList();
    }

    /// <summary>
    /// Each cluster is saved and committed before its hosts, so the returned cluster id can be set
    /// as the parent of each host.
    /// </summary>
    private async Task SynchronizeClustersWithHostList(List<Cluster> clusters, VirtualizationType virtualizationType)
    {
        foreach (var c in clusters)
        {
            var clusterId = await this.SynchronizeCluster(c, virtualizationType);

            // Each host and its VMs are saved with this cluster's id, which makes the host's
            // ParentId point at the cluster.
            foreach (var h in c.Hosts)
            {
                await this.SynchronizeHostWithVMs(h, virtualizationType, clusterId);
            }
        }
    }

    /// <summary>
    /// Collects the distinct tag categories, by VIdUrn, of every host in every cluster and of their
    /// VMs, then stores them. The objects added are the same instances the tags reference, so the
    /// ids written back during storing are visible through those tags.
    /// </summary>
    private async Task SynchronizeClusterHostCategories(List<Cluster> clusters)
    {
        var categories = new List<VCategoryTagValue>();
        foreach (var h in clusters.SelectMany(x => x.Hosts))
        {
            // A null tag list on a host or VM counts as empty, and the first occurrence of a
            // VIdUrn wins. Example: host tags in categories A and B plus VM tags in B and C give
            // [A, B, C].
            var tags = (h.Tags ?? new List<VTagValue>()).Concat(h.Machines.SelectMany(m => m.Tags ?? new List<VTagValue>()));
            foreach (var t in tags)
            {
                if (t.Category != null && !categories.Any(c => t.Category.VIdUrn == c.VIdUrn))
                {
                    categories.Add(t.Category);
                }
            }
        }

        await this.SynchronizeCategoriesTags(categories);
    }

    /// <summary>
    /// Categories are collected before any host is saved, because SynchronizeCategoriesTags writes
    /// each stored category Guid back into v.Id, which new tags then use as VCategoryId. VM tags
    /// are read for every host, and null tag lists are skipped.
    /// </summary>
    private async Task SynchronizeHostsWithVirtualMachineList(List<VMHost> hosts, VirtualizationType virtualizationType)
    {
        List<VCategoryTagValue> categories = new List<VCategoryTagValue>();

        foreach (var h in hosts)
        {
            if (h.Tags != null) {
                foreach (var t in h.Tags)
                {
                    if (t.Category != null && !categories.Any(c => t.Category.VIdUrn == c.VIdUrn))
                    {
                        categories.Add(t.Category);
                    }
                }
            }

            // Machines is iterated directly, so every host must carry a non-null machine list
            // here.
            foreach (var m in h.Machines)
            {
                foreach (var t in m.Tags ?? new List<VTagValue>())
                {
                    if (t.Category != null && !categories.Any(c => t.Category.VIdUrn == c.VIdUrn))
                    {
                        categories.Add(t.Category);
                    }
                }
            }
        }

        await this.SynchronizeCategoriesTags(categories);

        // A host already placed under a cluster by the earlier pass keeps that parent, because no
        // cluster id is passed on this path.
        foreach (var h in hosts)
        {
            await this.SynchronizeHostWithVMs(h, virtualizationType);
        }
    }

    /// <summary>
    /// Saves the host and then each of its VMs with the host's element id as parent.
    /// SynchronizeHost returns an id on both of its branches, so hostId.Value has a value here.
    /// </summary>
    private async Task SynchronizeHostWithVMs(VMHost h, VirtualizationType virtualizationType, Guid? clusterId = null)
    {
        var hostId = await this.SynchronizeHost(h, virtualizationType, clusterId);

        foreach (var m in h.Machines)
        {
            await this.SynchronizeVMMachine(m, hostId.Value, virtualizationType);
        }
    }

    /// <summary>
    /// Finds the cluster element by its source identification key. An existing element is edited in
    /// place; a new one is added with IsCluster set. Either way the change is committed at once,
    /// and the element id is returned for the cluster's hosts.
    /// </summary>
    private async Task<Guid?> SynchronizeCluster(Cluster c, VirtualizationType virtualizationType)
    {
        var clusterId = await context.VInfrastructureElementRepository.GetVInfrastructureElementIdByIdentificationKey(c.Id);
        if (clusterId != null)
        {
            var infrastructureCluster = (await context.VInfrastructureElementRepository.GetAsync(clusterId.Value)).Data.FirstOrDefault();

            this.EditCluster(infrastructureCluster, c, virtualizationType);
        }
        else
        {
            var newCluster = this.GetNewCluster(c, virtualizationType);

            await context.VInfrastructureElementRepository.AddAsync(newCluster);

            clusterId = newCluster.Id;
        }

        await context.CommitAsync();

        return clusterId;
    }

    /// <summary>
    /// The element's children are synchronized and committed together. clusterId is applied
    /// whenever it is given.
    /// </summary>
    private async Task<Guid?> SynchronizeHost(VMHost h, VirtualizationType virtualizationType, Guid? clusterId = null)
    {
        // The host is found by its source key, so a host that reappears under another cluster
        // updates the same element.
        var hostId = await context.VInfrastructureElementRepository.GetVInfrastructureElementIdByIdentificationKey(h.Id);
        if (hostId != null)
        {
            var infrastructureHost = (await context.VInfrastructureElementRepository.GetAsync(hostId.Value)).Data.FirstOrDefault();

            this.EditHost(infrastructureHost, h, virtualizationType);
            if (clusterId != null)
            {
                infrastructureHost.ParentId = clusterId;
            }

            await context.VInfrastructureElementRepository.EditAsync(infrastructureHost);
        }
        else
        {
            var newHost = this.GetNewHost(h, virtualizationType, clusterId);

            await context.VInfrastructureElementRepository.AddAsync(newHost);

            hostId = newHost.Id;
        }

        // Child rows are synchronized once the element exists, so they can reference hostId.
        // SynchronizeVMOrHostCustomAttributes commits on its own, so the final commit covers the
        // tag changes staged after it.
        await this.SynchronizeVMOrHostResourcesUsage(hostId.Value, h.HostResourcesUsage);
        await this.SynchronizeVMOrHostDataStores(hostId.Value, h.DataStores, virtualizationType);
        await this.SynchronizeVMOrHostNetworks(hostId.Value, h.Networks, virtualizationType);
        await this.SynchronizeVMOrHostCustomAttributes(hostId.Value, h.CustomAttributes);
        await this.SynchronizeVMOrHostTags(hostId.Value, h.Id, h.Tags);
        await context.CommitAsync();

        return hostId;
    }

    /// <summary>
    /// Creates or updates one VM element under hostId, then its resources usage, datastores,
    /// networks, custom attributes and tags, in the same order as for a host. EditVirtualMachine
    /// overwrites ParentId, so a VM that moved to another host follows it.
    /// </summary>
    private async Task SynchronizeVMMachine(VirtualMachine m, Guid hostId, VirtualizationType virtualizationType)
    {
        var virtualMachineId = await context.VInfrastructureElementRepository.GetVInfrastructureElementIdByIdentificationKey(m.Id);
        if (virtualMachineId != null)
        {
            var infrastructureVM = (await context.VInfrastructureElementRepository.GetAsync(virtualMachineId.Value)).Data.FirstOrDefault();

            this.EditVirtualMachine(infrastructureVM, m, hostId, virtualizationType);

            await context.VInfrastructureElementRepository.EditAsync(infrastructureVM);
        }
        else
        {
            var newVM = this.GetNewVirtualMachine(m, hostId, virtualizationType);

            await context.VInfrastructureElementRepository.AddAsync(newVM);

            virtualMachineId = newVM.Id;
        }

        await this.SynchronizeVMOrHostResourcesUsage(virtualMachineId.Value, m.VMResourcesUsage);
        await this.SynchronizeVMOrHostDataStores(virtualMachineId.Value, m.DataStores, virtualizationType);
        await this.SynchronizeVMOrHostNetworks(virtualMachineId.Value, m.Networks, virtualizationType);
        await this.SynchronizeVMOrHostCustomAttributes(virtualMachineId.Value, m.CustomAttributes);
        await this.SynchronizeVMOrHostTags(virtualMachineId.Value, m.Id, m.Tags);
        await context.CommitAsync();
    }

    /// <summary>
    /// Each element has a single usage row. A missing row is created, with -1 in the nullable
    /// counters when the source reports nothing; an existing row is edited. With a null source
    /// usage, the existing row is saved unchanged.
    /// </summary>
    private async Task SynchronizeVMOrHostResourcesUsage(Guid vmOrHostId, ResourcesUsage resourcesUsage)
    {
        var existingResourcesUsage = await context.VInfrastructureElementResourcesUsageRepository.GetByVIElementId(vmOrHostId);
        if (existingResourcesUsage == null)
        {
            var newUsage = this.GetNewResourcesUsage(vmOrHostId, resourcesUsage);

            await context.VInfrastructureElementResourcesUsageRepository.AddAsync(newUsage);
        }
        else
        {
            this.EditResourcesUsage(existingResourcesUsage, resourcesUsage);

            await context.VInfrastructureElementResourcesUsageRepository.EditAsync(existingResourcesUsage);
        }
    }

    /// <summary>
    /// Creates or updates each reported datastore and its device backings, links newly seen
    /// datastores to the element, and then removes links to datastores no longer reported. Example:
    /// stored links to D1 and D2, source reports D2 and D3; D3 is linked, D2 stays, and D1's link
    /// is removed. A null list removes every link. Removals are staged without a commit.
    /// </summary>
    private async Task SynchronizeVMOrHostDataStores(Guid vmOrHostId, List<DataStore> datastores, VirtualizationType virtualizationType)
    {
        // The element's current links are read once, before any change in this method.
        var vmOrHostDatastoreRelations = await context.VInfrastructureElementDataStoreRepository.GetAllForVIElement(vmOrHostId, null);


        var datastoreIds = new List<Guid>();
        if (datastores != null)
        {
            foreach (var d in datastores)
            {


                var datastoreId = await this.EditOrAddVDataStore(d, virtualizationType);

                // Device backings are keyed per datastore by Uuid, so the same Uuid under another
                // datastore is a separate row.
                if (datastoreId != null && d.DeviceBacking != null && d.DeviceBacking.Count > 0)
                {
                    foreach (var b in d.DeviceBacking)
                    {
                        await this.EditOrAddVDataStoreDeviceBacking(b, datastoreId.Value, virtualizationType);
                    }
                }

                // Only a missing link is added. An existing link carries no other data, so it
                // needs no edit.
                if (!vmOrHostDatastoreRelations.Any(x => x.VDataStoreId == datastoreId))
                {
                    await context.VInfrastructureElementDataStoreRepository.AddAsync(new Domain.Entities.CMDB.VM.VInfrastructureElementDataStore
                    {
                        VInfrastructureElementId = vmOrHostId,
                        VDataStoreId = datastoreId.Value
                    });
                }

                datastoreIds.Add(datastoreId.Value);
            }
        }

        var relationIdsToRemove = new List<Guid>();
        foreach (var r in vmOrHostDatastoreRelations)
        {
            // Any stored link whose datastore id was not collected in the loop above is stale and
            // is queued for removal.
            if (!datastoreIds.Any(x => x == r.VDataStoreId))
            {
                relationIdsToRemove.Add(r.Id);
            }
        }


        foreach (var r in relationIdsToRemove)
        {
            await context.VInfrastructureElementDataStoreRepository.RemoveWithoutCommit(r);
        }
    }

    /// <summary>
    /// Follows the same pattern as datastores, but the link row also carries the VLAN id, so an
    /// existing link is edited to the reported VlanId. The network record is found by
    /// identification key and gets the current virtualization source on every pass.
    /// </summary>
    private async Task SynchronizeVMOrHostNetworks(Guid vmOrHostId, List<Network> networks, VirtualizationType virtualizationType)
    {
        var vmOrHostNetworkRelations = await context.VInfrastructureElementNetworkRepository.GetAllForVIElement(vmOrHostId, null);

        var networkIds = new List<Guid>();
        if (networks != null)
        {
            foreach (var n in networks)
            {
                Guid? networkId = null;
                // The identification key decides whether the network is new. A new record gets the
                // virtualization source before it is added.
                if (!await context.VNetworkRepository.ExistsByIdentificationKey(n.Id))
                {
                    var newNetwork = this.GetNewVNetwork(n);
                    newNetwork.VirtualizationSource = (int)virtualizationType;
                    await context.VNetworkRepository.AddAsync(newNetwork);

                    networkId = newNetwork.Id;
                }
                else
                {
                    var existingNetwork = await context.VNetworkRepository.GetAsyncByKey(n.Id);
                    existingNetwork.VirtualizationSource = (int)virtualizationType;
                    this.EditVNetwork(existingNetwork, n);

                    await context.VNetworkRepository.EditAsync(existingNetwork);

                    networkId = existingNetwork.Id;
                }

                // The link is looked up in the rows read at the start, matched by the network's
                // stored id.
                var vmRelation = vmOrHostNetworkRelations.Where(x => x.VNetworkId == networkId).FirstOrDefault();
                if (vmRelation == null)
                {
                    await context.VInfrastructureElementNetworkRepository.AddAsync(new Domain.Entities.CMDB.VM.VInfrastructureElementNetwork
                    {
                        VInfrastructureElementId = vmOrHostId,
                        VNetworkId = networkId.Value,
                        VlanId = n.VlanId
                    });
                }
                else
                {
                    vmRelation.VlanId = n.VlanId;

                    await context.VInfrastructureElementNetworkRepository.EditAsync(vmRelation);
                }

                networkIds.Add(networkId.Value);
            }
        }

        var relationIdsToRemove = new List<Guid>();
        foreach (var r in vmOrHostNetworkRelations)
        {
            // Links to networks the source no longer reports are removed. A null network list
            // removes them all.
            if (!networkIds.Any(x => x == r.VNetworkId))
            {
                relationIdsToRemove.Add(r.Id);
            }
        }


        foreach (var r in relationIdsToRemove)
        {
            await context.VInfrastructureElementNetworkRepository.RemoveWithoutCommit(r);
        }
    }

    /// <summary>
    /// Resolves a text value to a person id, ignoring case: first by FullName, then by a contact's
    /// e-mail, then by a contact's mobile phone, taking the first linked PersonId. The Guid
    /// projection yields Guid.Empty when no person matches, so each step checks for both null and
    /// Guid.Empty. Returns null when nothing matches.
    /// </summary>
    private Guid? GetPersonId(string propertyValue)
    {
        Guid? personId = null;

        personId = this.persons.Where(x => x.FullName != null && x.FullName.ToUpper() == propertyValue.ToUpper()).Select(p => p.Id).FirstOrDefault();
        if (personId == null || personId == Guid.Empty)
        {
            // getting person id by contact values

            var contact = this.contacts.Where(x => x.EmailAddress != null && x.EmailAddress.ToUpper() == propertyValue.ToUpper() && x.ContactRelation.Any(cr => cr.PersonId != null)).FirstOrDefault();

            if (contact != null)
                personId = contact.ContactRelation.Where(cr => cr.PersonId != null).Select(cr => cr.PersonId).FirstOrDefault();
        }
        if (personId == null || personId == Guid.Empty)
        {
            // getting person id by contact values

            var contact = this.contacts.Where(x => x.MobilePhone != null && x.MobilePhone.ToUpper() == propertyValue.ToUpper() && x.ContactRelation.Any(cr => cr.PersonId != null)).FirstOrDefault();

            if (contact != null)
                personId = contact.ContactRelation.Where(cr => cr.PersonId != null).Select(cr => cr.PersonId).FirstOrDefault();
        }

        if (personId == null || personId == Guid.Empty)
        {
            return null;
        }

        return personId;
    }

    /// <summary>
    /// Tries Number, then Barcode, then ReferenceNumber, each compared upper-cased, and the first
    /// match wins. A Guid.Empty from an unmatched projection is turned into null.
    /// </summary>
    private Guid? GetDocumentId(string propertyValue)
    {
        Guid? documentId = null;

        documentId = this.documents.Where(x => x.Number != null && x.Number.ToUpper() == propertyValue.ToUpper()).Select(d => d.Id).FirstOrDefault();
        if (documentId == null || documentId == Guid.Empty)
        {
            documentId = this.documents.Where(x => x.Barcode != null && x.Barcode.ToUpper() == propertyValue.ToUpper()).Select(d => d.Id).FirstOrDefault();
        }
        if (documentId == null || documentId == Guid.Empty)
        {
            documentId = this.documents.Where(x => x.ReferenceNumber != null && x.ReferenceNumber.ToUpper() == propertyValue.ToUpper()).Select(d => d.Id).FirstOrDefault();
        }


        if (documentId == null || documentId == Guid.Empty)
        {
            return null;
        }

        return documentId;
    }

    /// <summary>
    /// Matches organization Name first and NIP second, ignoring case. Returns null when neither
    /// matches.
    /// </summary>
    private Guid? GetOrganizationId(string propertyValue)
    {
        Guid? organizationId = null;

        organizationId = this.organizations.Where(x => x.Name != null && x.Name.ToUpper() == propertyValue.ToUpper()).Select(o => o.Id).FirstOrDefault();
        if (organizationId == null || organizationId == Guid.Empty)
        {
            organizationId = this.organizations.Where(x => x.NIP != null && x.NIP.ToUpper() == propertyValue.ToUpper()).Select(o => o.Id).FirstOrDefault();
        }


        if (organizationId == null || organizationId == Guid.Empty)
        {
            return null;
        }

        return organizationId;
    }

    /// <summary>
    /// Checks Name, then DisplayValue, then DisplayName. The first user group found wins, and no
    /// match gives null.
    /// </summary>
    private Guid? GetUserGroupId(string propertyValue)
    {
        Guid? groupId = null;

        groupId = this.userGroups.Where(x => x.Name != null && x.Name.ToUpper() == propertyValue.ToUpper()).Select(o => o.Id).FirstOrDefault();
        if (groupId == null || groupId == Guid.Empty)
        {
            groupId = this.userGroups.Where(x => x.DisplayValue != null && x.DisplayValue.ToUpper() == propertyValue.ToUpper()).Select(o => o.Id).FirstOrDefault();
        }
        if (groupId == null || groupId == Guid.Empty)
        {
            groupId = this.userGroups.Where(x => x.DisplayName != null && x.DisplayName.ToUpper() == propertyValue.ToUpper()).Select(o => o.Id).FirstOrDefault();
        }


        if (groupId == null || groupId == Guid.Empty)
        {
            return null;
        }

        return groupId;
    }

    /// <summary>
    /// Returns the boxed location structure id for an exact full path name, or null for a blank
    /// value. An unknown path makes the dictionary indexer throw KeyNotFoundException; the
    /// exception is swallowed, so the result stays null. The match is case-sensitive, unlike the
    /// person and document lookups.
    /// </summary>
    private object GetLocationId(string propertyValue)
    {

        object result = null;
        if (string.IsNullOrWhiteSpace(propertyValue))
        {
            return null;
        }

        try
        {
            result = this.ciLocationStructures[propertyValue];
        }
        catch (Exception ex)
        {

        }

        return result;
    }

    /// <summary>
    /// Same exact, case-sensitive path lookup against the organizational structures. An unknown or
    /// blank path gives null.
    /// </summary>
    private object GetOrganizationStructureId(string propertyValue)
    {

        object result = null;
        if (string.IsNullOrWhiteSpace(propertyValue))
        {
            return null;
        }

        try
        {
            result = this.ciOrganizationStructures[propertyValue];
        }
        catch (Exception ex)
        {

        }

        return result;
    }

    /// <summary>
    /// Same lookup against the asset CI type paths, but a missing path is logged as an error before
    /// null is returned.
    /// </summary>
    private object GetCITypeId(string propertyValue)
    {

        object result = null;

        if (string.IsNullOrWhiteSpace(propertyValue))
        {
            return null;
        }

        try
        {
            result = this.assetCITypes[propertyValue];
        }
        catch (Exception ex)
        {
            logger.LogError("GetCITypeId " + ex.ToString(), ex);
        }

        return result;
    }

    /// <summary>
    /// Returns null for every value, so a mapped CIAsset attribute receives no id.
    /// </summary>
    private object GetAssetId(string propertyValue)
    {

        object result = null;

        return result;
    }

    /// <summary>
    /// Converts the source text into what the system attribute expects, then stores it through
    /// MapCustomAttributeValue. Reference system attributes receive a looked-up id, boxed as a
    /// Guid, or null. Example: a CIPerson value equal to a person's full name yields that person's
    /// id. An unmatched value yields null, becomes empty text in PrepareAttributeValue, and leaves
    /// IdValue unset.
    /// </summary>
    private async Task<bool> MapAttributeValue(AttributeDefinition destinationAttribute, ConfigurationItem destinationObject, object propertyValue)
    {

        // The value is trimmed before every lookup, so ' Server ' and 'Server' resolve alike.
        var stringValue = (propertyValue?.ToString() ?? "").Trim();
        if (destinationAttribute.SystemAttributeCode == Shared.SystemAttributeCode.CIType)
        {
            propertyValue = this.GetCITypeId(stringValue);
        }
        else if (destinationAttribute.SystemAttributeCode == Shared.SystemAttributeCode.CIAsset)
        {
            propertyValue = this.GetAssetId(stringValue);
        }
        else if (destinationAttribute.SystemAttributeCode == Shared.SystemAttributeCode.CIPerson)
        {
            propertyValue = this.GetPersonId(stringValue);
        }
        else if (destinationAttribute.SystemAttributeCode == Shared.SystemAttributeCode.CIDocument)
        {
            propertyValue = this.GetDocumentId(stringValue);
        }
        else if (destinationAttribute.SystemAttributeCode == Shared.SystemAttributeCode.CIOrganization)
        {
            propertyValue = GetOrganizationId(stringValue);
        }
        else if (destinationAttribute.SystemAttributeCode == Shared.SystemAttributeCode.CIOrganizationalStructure)
        {
            propertyValue = GetOrganizationStructureId(stringValue);
        }
        else if (destinationAttribute.SystemAttributeCode == Shared.SystemAttributeCode.CILocationStructure)
        {
            propertyValue = GetLocationId(stringValue);
        }
        else if (destinationAttribute.SystemAttributeCode == Shared.SystemAttributeCode.CIUserGroup)
        {
            propertyValue = GetUserGroupId(stringValue);
        }
        else
        {
            propertyValue = stringValue;
        }



        return await this.MapCustomAttributeValue(destinationAttribute, destinationObject, propertyValue);
    }

    /// <summary>
    /// Builds the value DTO for the attribute. For a unique attribute, it asks
    /// AttributeService.CheckUnique whether other items already hold the value; any conflict
    /// returns false and leaves the item unchanged. Otherwise the value is applied to the item in
    /// memory and true is returned, and saving is left to the caller.
    /// </summary>
    private async Task<bool> MapCustomAttributeValue(AttributeDefinition destinationAttribute, ConfigurationItem destinationObject, object propertyValue)
    {
        var attributeValue = await this.PrepareAttributeValue(destinationAttribute, propertyValue);

        if (destinationAttribute.Unique)
        {
            var valueList = new List<AttributeValueForManipulationDto>();
            valueList.Add(attributeValue);

            var service = new AttributeService(context, (MHModule)destinationAttribute.Module, (BusinessObjectType)destinationAttribute.BusinessObject);

            var conflictingLowerCi = await service.CheckUnique(destinationObject, valueList);

            if (conflictingLowerCi.Count() > 0)
            {
                return false;
            }
        }

        destinationObject.UpdateAttributeValue(destinationAttribute, attributeValue);

        return true;
    }

    private async Task<bool> DeleteCustomAttributeValue(AttributeDefinition destinationAttribute, ConfigurationItem destinationObject, object propertyValue)
    {
        bool result = false;

        // Matches are copied with ToList before removal, so AttributeValues is not modified while
        // it is still being filtered.
        var attributeValuesToRemove = destinationObject.AttributeValues.Where(x => x.AttributeId == destinationAttribute.Id && x.GetValue() == propertyValue).ToList();

        foreach (var v in attributeValuesToRemove)
        {
            destinationObject.AttributeValues.Remove(v);
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Removes every value of the attribute from the item in memory and returns true if there was
    /// at least one. The caller persists the change.
    /// </summary>
    private async Task<bool> ClearCustomAttributeValue(AttributeDefinition destinationAttribute, ConfigurationItem destinationObject)
    {
        bool result = false;

        // ToList takes a copy first, so removing from AttributeValues in the loop does not disturb
        // the enumeration.
        var attributeValuesToRemove = destinationObject.AttributeValues.Where(x => x.AttributeId == destinationAttribute.Id).ToList();

        foreach (var v in attributeValuesToRemove)
        {
            destinationObject.AttributeValues.Remove(v);
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Blanks a system attribute by setting the item property named after the attribute to an empty
    /// string through reflection. propertyValue is not used, and true is returned even when the
    /// property could not be set.
    /// </summary>
    private async Task<bool> DeleteAttributeValue(AttributeDefinition destinationAttribute, ConfigurationItem destinationObject, object propertyValue)
    {

        string empty = "";

        TrySetPropertyValue(destinationObject, destinationAttribute.Name, empty);

        return true;
    }

    /// <summary>
    /// bool.TryParse accepts 'true' or 'false' in any case. Anything else, including empty text,
    /// gives false rather than null, so a Bit attribute always receives a value.
    /// </summary>
    protected object? GetBoolean(string? propertyValue)
    {
        bool result = false;
        bool.TryParse(propertyValue ?? "", out result);
        return result;
    }

    /// <summary>
    /// Parses with the current culture. Unparsable or empty text returns null.
    /// </summary>
    protected object? GetDateTime(string? propertyValue)
    {
        DateTime result;
        if (DateTime.TryParse(propertyValue ?? "", out result))
        {
            return result;
        }

        return null;
    }

    /// <summary>
    /// Parses a float under the current culture. For example, '2.5' can fail where the decimal
    /// separator is a comma, which leaves NumericValue null.
    /// </summary>
    protected object? GetNumeric(string? propertyValue)
    {
        float result;
        if (float.TryParse(propertyValue ?? "", out result))
        {
            return result;
        }

        return null;
    }

    /// <summary>
    /// Decimal parse under the current culture. Failure gives null.
    /// </summary>
    protected object? GetDecimal(string? propertyValue)
    {
        decimal result;
        if (decimal.TryParse(propertyValue ?? "", out result))
        {
            return result;
        }

        return null;
    }



    /// <summary>
    /// Creates a value DTO with the attribute's id and data type and fills only the field that
    /// matches that type; other fields keep their defaults. Bit always gets a value. DateTime,
    /// Numeric and Decimal get null when parsing fails. Reference is set only for non-empty text
    /// and uses Guid.Parse, which throws on text that is not a Guid. A data type not listed here
    /// yields a DTO with no value set.
    /// </summary>
    private async Task<AttributeValueForManipulationDto> PrepareAttributeValue(AttributeDefinition destinationAttribute, object? propertyValue)
    {
        var attributeValue = new AttributeValueForManipulationDto();
        attributeValue.AttributeId = destinationAttribute.Id;
        attributeValue.DataType = (int)destinationAttribute.DataType;

        var stringValue = (propertyValue?.ToString() ?? "").Trim();
        if (destinationAttribute.DataType == AttributeDataType.Bit)
        {
            attributeValue.BitValue = (bool?)GetBoolean(stringValue);
        }
        else if (destinationAttribute.DataType == AttributeDataType.DateTime)
        {
            attributeValue.DateTimeValue = (DateTime?)GetDateTime(stringValue);
        }
        else if (destinationAttribute.DataType == AttributeDataType.Numeric)
        {
            attributeValue.NumericValue = (float?)GetNumeric(stringValue);
        }
        else if (destinationAttribute.DataType == AttributeDataType.Decimal)
        {
            attributeValue.DecimalValue = (decimal?)GetDecimal(stringValue);
        }
        else if (destinationAttribute.DataType == AttributeDataType.String)
        {
            attributeValue.StringValue = stringValue;
        }
        else if (destinationAttribute.DataType == AttributeDataType.String)
        {
            attributeValue.StringValue = stringValue;
        }
        else if (destinationAttribute.DataType == AttributeDataType.Reference)
        {
            // Lookup results arrive as boxed Guids whose ToString form parses back. A failed
            // lookup has become empty text and leaves IdValue unset.
            if (!string.IsNullOrEmpty(stringValue))
            {
                attributeValue.IdValue = Guid.Parse(stringValue);
            }
        }

        return attributeValue;
    }

    /// <summary>
    /// Sets a public property by name through reflection. A missing property or setter surfaces as
    /// a NullReferenceException, and a wrong value type as an exception from Invoke. Both are
    /// caught and logged, so the caller carries on.
    /// </summary>
    protected void TrySetPropertyValue(Object o, string propertyName, object propertyValue)
    {
        try
        {
            o.GetType()
             .GetProperty(propertyName)
             .GetSetMethod()
             .Invoke(o, new[] { propertyValue });
        }
        catch (Exception exc)
        {
            logger.LogError("DataSinchronizationService 449 " + exc.ToString(), exc);
        }
    }

    /// <summary>
    /// Finds the configuration item that a relation should point at. For person, document,
    /// organization and user group CI types, the value is first resolved to that entity and then to
    /// the item linked to it. If that gives nothing, the item is looked up by name, ignoring case,
    /// within the given CI type id. Returns null for blank text and Guid.Empty when nothing matches
    /// at all.
    /// </summary>
    private async Task<Guid?> FindCIIdByValue(string value, Guid? typeCode, Guid typeId)
    {
        Guid? result = null;

        if (string.IsNullOrWhiteSpace(value))
        {
            return null;
        }

        // Example: with the user group type code, 'Finance' matches a group named Finance and
        // returns the item linked to that group. If no item links the group, the name fallback
        // below looks for an item named Finance of typeId.
        if (typeCode == SystemAssetCITypeCode.Person)
        {
            var personId = this.GetPersonId(value);
            if (personId != null && personId != Guid.Empty)
            {
                result = this.configurationItems.Where(x => x.PersonId == personId).Select(ci => ci.Id).FirstOrDefault();
            }
        }
        else if (typeCode == SystemAssetCITypeCode.Document)
        {
            var documentId = this.GetDocumentId(value);
            if (documentId != null && documentId != Guid.Empty)
            {
                result = this.configurationItems.Where(x => x.DocumentId == documentId).Select(ci => ci.Id).FirstOrDefault();
            }
        }
        else if (typeCode == SystemAssetCITypeCode.Organization)
        {
            var organizationId = this.GetOrganizationId(value);
            if (organizationId != null && organizationId != Guid.Empty)
            {
                result = this.configurationItems.Where(x => x.OrganizationId == organizationId).Select(ci => ci.Id).FirstOrDefault();
            }
        }
        else if (typeCode == SystemAssetCITypeCode.UserGroup)
        {
            var groupId = this.GetUserGroupId(value);
            if (groupId != null && groupId != Guid.Empty)
            {
                result = this.configurationItems.Where(x => x.UserGroupId == groupId).Select(ci => ci.Id).FirstOrDefault();
            }
        }
      
        // The projections above give Guid.Empty on no match, so the name fallback runs in that
        // case as well as for other type codes.
        if (result != null && result != Guid.Empty)
        {

        }
        else
        {
            result = this.configurationItems.Where(x => string.Equals(x.Name, value, StringComparison.OrdinalIgnoreCase) && x.CITypeId == typeId).Select(ci => ci.Id).FirstOrDefault();
        }


        return result;
    }

    /// <summary>
    /// Splits a mapped value into the individual values to relate. 'Enter' means line breaks:
    /// '\r\n' and '\n\r' become '\r' before splitting, so 'a\r\nb\n\rc' gives a, b, c, while a lone
    /// '\n' is not a split point. Any other separator splits on that text, so ';' turns 'x;;y' into
    /// x, y because empty parts are dropped. No separator returns the whole value, and null or
    /// empty text returns an empty list.
    /// </summary>
    private List<string> PrepareValueList(string separatorCharacter, string value)
    {
        List<string> result = new List<string>();
        if (!string.IsNullOrEmpty(value))
        {
            if (!string.IsNullOrEmpty(separatorCharacter))
            {
                if (separatorCharacter == "Enter")
                {
                    result = value.Replace("\r\n", "\r").Replace("\n\r", "\r").Split('\r', StringSplitOptions.RemoveEmptyEntries).ToList();
                }
                else
                {
                    result = value.Split(separatorCharacter, StringSplitOptions.RemoveEmptyEntries).ToList();
                }
            }
            else
            {
                result.Add(value);
            }
        }

        return result;
    }

    /// <summary>
    /// Applies the configured mappings to one element's configuration item. Attribute values and
    /// tag values are walked as one sequence by index: with 2 attribute values and 3 tags, i = 0..1
    /// reads attributeValues[i] and i = 2..4 reads tagValues[i - 2]. An attribute is identified by
    /// its AttributeId, which by now holds the stored attribute Guid, and a tag by its category Id.
    /// Mapping entries whose SourceAttribute.Id equals that text apply. The item is loaded lazily,
    /// only once, and only when a mapping needs it.
    /// </summary>
    private async Task CustomAttributeAndTagMapping(Guid vmOrHostId, List<CustomAttributeValue> attributeValues, List<VTagValue> tagValues)
    {
        bool changed = false;
        ConfigurationItem configurationItem = null;

        // A null list counts as zero items, so the method also serves callers that pass only
        // attributes or only tags.
        int attributeValuesCount = attributeValues == null ? 0 : attributeValues.Count;
        int tagValuesCount = tagValues == null ? 0 : tagValues.Count;
        int totalCount = attributeValuesCount + tagValuesCount;
        for (int i = 0; i < totalCount; i++)
        {
            string sourceId;
            string sourceValue;

            if (i < attributeValuesCount)
            {
                sourceId = attributeValues[i].AttributeId;
                sourceValue = attributeValues[i].Value;
            }
            else
            {
                // Category.Id holds the stored category Guid written by SynchronizeCategoriesTags,
                // and the tag's Description is the value that gets mapped.
                var id = tagValues[i - attributeValuesCount].Category.Id;
                sourceId = id.ToString();
                sourceValue = tagValues[i - attributeValuesCount].Description;
            }



            var mapAttributeAttributes = this.config.FieldMapping.Mappings.Where(x => x.SourceAttribute != null && x.SourceAttribute.Id == sourceId).ToList();
            foreach (var mapAttributeAttribute in mapAttributeAttributes)
            {
                // An empty source value is mapped only when the mapping's AdditionalAttribute id
                // is '0'. Otherwise empty values are skipped and do not overwrite the destination.
                if (mapAttributeAttribute.AdditionalAttribute.Id == 0.ToString() || !string.IsNullOrEmpty(sourceValue))
                {
                    if (!string.IsNullOrEmpty(mapAttributeAttribute.DestinationAttribute.Id))
                    {
                        if (configurationItem == null)
                        {
                            configurationItem = await context.ConfigurationItemRepository.GetConfigurationItemByVIElementIdWithAttributes(vmOrHostId);
                        }

                            if (configurationItem != null)
                            {
                                var destinationAttributes = (await context.AttributeDefinitionDAORepository.GetAsync(Guid.Parse(mapAttributeAttribute.DestinationAttribute.Id))).Data;
                                // The destination id must resolve to exactly one definition.
                                // System attributes go through the value conversion in
                                // MapAttributeValue, and others are stored as given. A failure is
                                // logged and the loop carries on.
                                if (destinationAttributes.Count == 1)
                                {
                                    AttributeDefinition destinationAttribute = (AttributeDefinition)destinationAttributes[0];


                                    if (destinationAttribute != null)
                                    {
                                        if (destinationAttribute.SystemAttributeCode != null)
                                        {
                                            try
                                            {
                                                await this.MapAttributeValue(destinationAttribute, configurationItem, sourceValue);
                                            }
                                            catch (Exception ex)
                                            {
                                                logger.LogError("DataSynchronizationService 342 " + ex.ToString(), ex);
                                            }

                                        }
                                        else
                                        {
                                            try
                                            {
                                            await this.MapCustomAttributeValue(destinationAttribute, configurationItem, sourceValue);
                                            }
                                            catch (Exception ex)
                                            {
                                                logger.LogError("DataSynchronizationService 353 " + ex.ToString(), ex);
                                            }
                                        }

                                        changed = true;
                                    }
                                }

                            }
                        }

                    }
                }
            

            // changed is never reset inside the loop. Once one item has mapped a field, every
            // later item also saves the configuration item through
            // ConfigurationItemRepositoryService.EditAsync.
            if (changed)
            {
                var attributeService = new ConfigurationItemRepositoryService(context, configurationItem);
                await attributeService.EditAsync();
            }

            var mapAttributeRelations = this.config.AttributeRelationMapping.Mappings.Where(x => x.SourceAttribute != null && x.SourceAttribute.Id == sourceId).ToList();
            foreach (var mapAttributeRelation in mapAttributeRelations)
            {

                // Each part of a split value is related separately. A relation needs both a
                // relation type and a target CI type on the mapping.
                var valueList = this.PrepareValueList(mapAttributeRelation.SeparatorCharacter.Id, sourceValue);
                foreach (var val in valueList)
                {
                    if (mapAttributeRelation.TypeOfRelation.Id != null && mapAttributeRelation.TypeOfCI.Id != null && !string.IsNullOrEmpty(val))
                    {
                        if (configurationItem == null)
                        {
                            configurationItem = await context.ConfigurationItemRepository.GetConfigurationItemByVIElementIdWithAttributes(vmOrHostId);
                        }

                        if (configurationItem != null)
                        {
                            // The target CI type's system type code selects the lookup that
                            // FindCIIdByValue uses.
                            var assetCIType = (await context.AssetCITypesRepository.GetAsync(Guid.Parse(mapAttributeRelation.TypeOfCI.Id))).Data.FirstOrDefault();
                            if (assetCIType != null)
                            {
                                var relationCIId = await this.FindCIIdByValue(val, assetCIType.SystemTypeCode, Guid.Parse(mapAttributeRelation.TypeOfCI.Id));
                                if (relationCIId != null && relationCIId != Guid.Empty)
                                {
                                    Guid childCIId;
                                    Guid parentCIId;
                                    Guid typeOfRelationId;
                                    // A relation type id that carries the inverted marker puts
                                    // this item on the child side and the found item on the parent
                                    // side; without the marker, the found item is the child.
                                    // Example: '<guid>_INVERTED_' makes this item the child of the
                                    // found one under relation type <guid>.
                                    if (this.InvertedTest(mapAttributeRelation.TypeOfRelation.Id))
                                    {
                                        typeOfRelationId = Guid.Parse(this.DeteteInvertedWord(mapAttributeRelation.TypeOfRelation.Id));
                                        childCIId = configurationItem.Id;
                                        parentCIId = relationCIId.Value;
                                    }
                                    else
                                    {
                                        typeOfRelationId = Guid.Parse(mapAttributeRelation.TypeOfRelation.Id);
                                        childCIId = relationCIId.Value;
                                        parentCIId = configurationItem.Id;
                                    }

                                    var ciRelation = this.cIRelations.Where(x => x.ChildCIId == childCIId && x.ParentCIId == parentCIId && x.RelationTypeId == typeOfRelationId).ToList();
                                    // The in-memory list is checked first, then the database. The
                                    // new relation is added to the list either way, so later
                                    // values and elements in this run treat it as present.
                                    if (ciRelation == null || ciRelation.Count == 0)
                                    {
                                        var newRelation = new CIRelation()
                                        {
                                            Id = System.Guid.NewGuid(),
                                            DralaDexId = context.DralaDexId,
                                            ChildCIId = childCIId,
                                            ParentCIId = parentCIId,
                                            RelationTypeId = typeOfRelationId
                                        };


                                        if (!await context.CIRelationRepository.ExistsCIRelation(childCIId, parentCIId, typeOfRelationId))
                                        {
                                            await context.CIRelationRepository.AddAsync(newRelation);
                                        }

                                        cIRelations.Add(newRelation);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Undoes mappings for values that disappeared or changed. Keys of deletedAttributeValues have
    /// the form 'rowId,attributeOrCategoryId', and the second part is matched against mapping
    /// source ids. Field mappings are cleared only when their AdditionalAttribute id is '0': system
    /// attributes are blanked by property name, and custom attributes lose every value. Relations
    /// are then disabled for old values that no longer appear in the new value.
    /// </summary>
    private async Task DeleteCustomAttributeAndTagMapping(Guid vmOrHostId, Dictionary<string, string> deletedAttributeValues, List<CustomAttributeValuesChanges> valueChangeslist)
    {
        bool changed = false;
        ConfigurationItem configurationItem = null;


        foreach (var value in deletedAttributeValues)
        {
            List<string> ids = value.Key.Split(',').ToList();
            // Keys that do not have exactly two parts are skipped.
            if (ids.Count == 2)
            {


                var mapAttributeAttributes = this.config.FieldMapping.Mappings.Where(x => x.SourceAttribute != null && x.SourceAttribute.Id == ids[1]).ToList();
                foreach (var mapAttributeAttribute in mapAttributeAttributes)
                {
                    if (mapAttributeAttribute.AdditionalAttribute.Id == 0.ToString() && !string.IsNullOrEmpty(mapAttributeAttribute.DestinationAttribute.Id))
                    {
                        if (configurationItem == null)
                        {
                            configurationItem = await context.ConfigurationItemRepository.GetConfigurationItemByVIElementIdWithAttributes(vmOrHostId);
                        }

                        {
                            if (configurationItem != null)
                            {
                                var destinationAttributes = (await context.AttributeDefinitionDAORepository.GetAsync(Guid.Parse(mapAttributeAttribute.DestinationAttribute.Id))).Data;
                                if (destinationAttributes.Count == 1)
                                {
                                    AttributeDefinition destinationAttribute = (AttributeDefinition)destinationAttributes[0];


                                    if (destinationAttribute != null)
                                    {
                                        if (destinationAttribute.SystemAttributeCode != null)
                                        {
                                            try
                                            {
                                                await this.DeleteAttributeValue(destinationAttribute, configurationItem, value.Value);
                                            }
                                            catch (Exception ex)
                                            {
                                                logger.LogError("DataSynchronizationService 442 " + ex.ToString(), ex);
                                            }

                                        }
                                        else
                                        {
                                            try
                                            {
                                                await this.ClearCustomAttributeValue(destinationAttribute, configurationItem);
                                            }
                                            catch (Exception ex)
                                            {
                                                logger.LogError("DataSynchronizationService 453 " + ex.ToString(), ex);
                                            }
                                        }

                                        changed = true;
                                    }
                                }

                            }
                        }

                    }
                }
            }


        }

        // Unlike the add path, the item is saved once, after all deleted values have been handled.
        if (changed)
        {
            var attributeService = new ConfigurationItemRepositoryService(context, configurationItem);
            await attributeService.EditAsync();
        }

        foreach (var value in deletedAttributeValues)
        {
            List<string> ids = value.Key.Split(',').ToList();
            if (ids.Count == 2)
            {

                var mapAttributeRelations = this.config.AttributeRelationMapping.Mappings.Where(x => x.SourceAttribute != null && x.SourceAttribute.Id == ids[1]).ToList();
                // A deleted value counts as a change to empty text, unless the same attribute
                // already has a recorded change; that change then decides which relations to
                // disable.
                if (mapAttributeRelations.Count > 0 && !valueChangeslist.Any(x => x.AttributeId == ids[1]))
                {
                    valueChangeslist.Add(new CustomAttributeValuesChanges()
                    {
                        AttributeId = ids[1],
                        OldValue = value.Value,
                        NewValue = ""
                    });
                }
            }
        }

        foreach (var c in valueChangeslist)
        {

            var mapAttributeRelations = this.config.AttributeRelationMapping.Mappings.Where(x => x.SourceAttribute != null && x.SourceAttribute.Id == c.AttributeId).ToList();
            foreach (var mapAttributeRelation in mapAttributeRelations)
            {

                var oldValueList = this.PrepareValueList(mapAttributeRelation.SeparatorCharacter.Id, c.OldValue);
                var valueList = this.PrepareValueList(mapAttributeRelation.SeparatorCharacter.Id, c.NewValue);

                // Only values dropped from the old list are disabled. Example: old 'a;b;c' and new
                // 'b;d' with ';' as separator disable the relations for a and c. b stays, and d
                // was added by the mapping step.
                var oldValueToDisableList = new List<string>();

                foreach (var oldValue in oldValueList)
                {
                    if (!valueList.Any(x => x == oldValue))
                    {
                        oldValueToDisableList.Add(oldValue);
                    }
                }

                foreach (var val in oldValueToDisableList)
                {
                    if (mapAttributeRelation.TypeOfRelation.Id != null && mapAttributeRelation.TypeOfCI.Id != null && !string.IsNullOrEmpty(val))
                    {
                        if (configurationItem == null)
                        {
                            configurationItem = await context.ConfigurationItemRepository.GetConfigurationItemByVIElementIdWithAttributes(vmOrHostId);
                        }

                        if (configurationItem != null)
                        {
                            var assetCIType = (await context.AssetCITypesRepository.GetAsync(Guid.Parse(mapAttributeRelation.TypeOfCI.Id))).Data.FirstOrDefault();
                            if (assetCIType != null)
                            {
                                var relationCIId = await this.FindCIIdByValue(val, assetCIType.SystemTypeCode, Guid.Parse(mapAttributeRelation.TypeOfCI.Id));
                                if (relationCIId != null && relationCIId != Guid.Empty)
                                {
                                    Guid childCIId;
                                    Guid parentCIId;
                                    Guid typeOfRelationId;
                                    if (this.InvertedTest(mapAttributeRelation.TypeOfRelation.Id))
                                    {
                                        typeOfRelationId = Guid.Parse(this.DeteteInvertedWord(mapAttributeRelation.TypeOfRelation.Id));
                                        childCIId = configurationItem.Id;
                                        parentCIId = relationCIId.Value;
                                    }
                                    else
                                    {
                                        typeOfRelationId = Guid.Parse(mapAttributeRelation.TypeOfRelation.Id);
                                        childCIId = relationCIId.Value;
                                        parentCIId = configurationItem.Id;
                                    }

                                    // Each matching live relation is disabled without a commit and
                                    // removed from the cache, so it is not disabled a second time
                                    // in this run.
                                    var ciRelations = this.cIRelations.Where(x => x.ChildCIId == childCIId && x.ParentCIId == parentCIId && x.RelationTypeId == typeOfRelationId).ToList();
                                    foreach (var rel in ciRelations) {
                                        await context.CIRelationRepository.DisableAsyncWithoutCommit(rel.Id, "Synchronizing virtual machines");

                                        cIRelations.Remove(rel);

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Synchronizes the element's custom attribute values, then updates the mapped item fields and
    /// relations. Attribute definitions are created or updated by their source key, values are
    /// added or edited, and each changed value is recorded as an old/new pair. Stored values that
    /// are no longer reported, or are reported empty, are removed and passed to the delete mapping.
    /// Commits at the end.
    /// </summary>
    private async Task SynchronizeVMOrHostCustomAttributes(Guid vmOrHostId, List<CustomAttributeValue> values)
    {
        var vmOrHostAttributeValues = await context.VInfrastructureElementCustomAttributeValueRepository.GetAllForVIElement(vmOrHostId);

        var _values = new List<VInfrastructureElementCustomAttributeValue>();
        var valueChangeslist = new List<CustomAttributeValuesChanges>();

        if (values != null)
        {
            foreach (var v in values)
            {
                Guid? attributeId;
                // Whether an attribute definition is new is decided by its source identification
                // key, so the definition is shared by all elements that report that attribute.
                if (!await context.VCustomAttributeRepository.ExistsByIdentificationKey(v.AttributeId))
                {
                    var newAttribute = this.GetNewVCustomAttribute(v);
                    await context.VCustomAttributeRepository.AddAsync(newAttribute);

                    attributeId = newAttribute.Id;
                }
                else
                {
                    var existingAttribute = await context.VCustomAttributeRepository.GetAsyncByKey(v.AttributeId);
                    this.EditCustomAttribute(existingAttribute, v);

                    await context.VCustomAttributeRepository.EditAsync(existingAttribute);

                    attributeId = existingAttribute.Id;
                }

                if (!string.IsNullOrEmpty(v.Value))
                {
                    // An empty source value stores no row, so an existing row for that attribute
                    // ends up in the removal list below.
                    if (!await context.VInfrastructureElementCustomAttributeValueRepository.Exists(vmOrHostId, attributeId.Value))
                    {
                        var newValue = this.GetVMOrHostCustomAttributeValue(vmOrHostId, attributeId.Value, v.Value);

                        await context.VInfrastructureElementCustomAttributeValueRepository.AddAsync(newValue);

                        _values.Add(newValue);
                    }
                    else
                    {
                        var existingValue = await context.VInfrastructureElementCustomAttributeValueRepository.GetAsync(vmOrHostId, attributeId.Value);

                        // Only a real change is recorded, keyed by the stored attribute Guid, so
                        // unchanged values never disable relations.
                        if (existingValue.Value != v.Value)
                        {
                            valueChangeslist.Add(new CustomAttributeValuesChanges()
                            {
                                AttributeId = attributeId.ToString(),
                                OldValue = existingValue.Value,
                                NewValue = v.Value
                            });

                            this.EditVMOrHostCustomAttributeValue(existingValue, v.Value);

                            await context.VInfrastructureElementCustomAttributeValueRepository.EditAsync(existingValue);
                        }


                        _values.Add(existingValue);
                    }
                }


                if (attributeId != null)
                {
                    // The caller's AttributeId is replaced with the stored attribute Guid text, so
                    // that CustomAttributeAndTagMapping, which runs next, matches mapping source
                    // ids against the stored Guid.
                    v.AttributeId = attributeId.ToString();
                }
            }
        }

        var valueIdsToRemove = new List<Guid>();
        var deletedAttributeValues = new Dictionary<string, string>();
        foreach (var vv in vmOrHostAttributeValues)
        {
            // A stored value survives only if this pass kept a row for the same element and
            // attribute.
            if (!_values.Any(x => x.VInfrastructureElementId == vv.VInfrastructureElementId && x.VCustomAttributeId == vv.VCustomAttributeId))
            {
                valueIdsToRemove.Add(vv.Id);

                // The key joins the value row id and the attribute id with a comma, the form that
                // DeleteCustomAttributeAndTagMapping splits.
                deletedAttributeValues.Add(vv.Id.ToString() + "," + vv.VCustomAttributeId.ToString(), vv.Value);
            }
        }
        foreach (var r in valueIdsToRemove)
        {
            await context.VInfrastructureElementCustomAttributeValueRepository.RemoveWithoutCommit(r);
        }



        // Mapping runs after the removals are staged. The delete step receives both the removed
        // values and the changed ones.
        await this.CustomAttributeAndTagMapping(vmOrHostId, values, null);
        await this.DeleteCustomAttributeAndTagMapping(vmOrHostId, deletedAttributeValues, valueChangeslist);
        await context.CommitAsync();
    }

    /// <summary>
    /// Links the element to its reported tags, matched by VIdUrn. A tag already linked to the
    /// element is edited. An unlinked tag is looked up globally and either created or edited, then
    /// linked. Description changes are recorded per category id, links to tags no longer reported
    /// are removed, and the mapping steps run with the tags as values. No commit happens here; the
    /// caller commits.
    /// </summary>
    private async Task SynchronizeVMOrHostTags(Guid infrastructureElementId, string identificationKey,  List<VTagValue> values)
    {
        var valueChangeslist = new List<CustomAttributeValuesChanges>();
        var vmOrHostTags = await context.VInfrastructureElementTagRepository.GetAllForVIElement(infrastructureElementId);
        if (values != null)
        {
            foreach (var v in values)
            {
                var existing = vmOrHostTags.Where(t => t.VIdUrn == v.VIdUrn).FirstOrDefault();

                if (existing == null) {
                    // A tag not yet linked to this element may already exist through another
                    // element. In that case it is reused and only a new link row is added.
                    var existingTag = await context.VInfrastructureElementTagRepository.GetByTagIdUrn(v.VIdUrn);
                    if (existingTag == null)
                    {
                        var newTag = this.GetNewVTag(v);

                        await context.VInfrastructureElementTagRepository.AddAsync(newTag);

                        var newTagRelation = new VInfrastructureElementTagRelation(infrastructureElementId, newTag.Id);
                        await context.VInfrastructureElementTagRelationRepository.AddAsync(newTagRelation);
                    }
                    else
                    {
                        // A description change counts as a value change for the tag's category,
                        // which drives relation disabling in the delete mapping.
                        if (existingTag.Description != v.Description)
                        {
                            valueChangeslist.Add(new CustomAttributeValuesChanges()
                            {
                                AttributeId = existingTag.VCategory.Id.ToString(),
                                OldValue = existingTag.Description,
                                NewValue = v.Description
                            });
                        }

                        this.EditTag(existingTag, v);

                        await context.VInfrastructureElementTagRepository.EditAsync(existingTag);

                        var tagRelation = new VInfrastructureElementTagRelation(infrastructureElementId, existingTag.Id);
                        await context.VInfrastructureElementTagRelationRepository.AddAsync(tagRelation);
                    }
                } else
                {
                    if (existing.Description != v.Description)
                    {
                        valueChangeslist.Add(new CustomAttributeValuesChanges()
                        {
                            AttributeId = existing.VCategory.Id.ToString(),
                            OldValue = existing.Description,
                            NewValue = v.Description
                        });
                    }

                    this.EditTag(existing, v);

                    await context.VInfrastructureElementTagRepository.EditAsync(existing);
                }
            }
        }

        var relationIdsToRemove = new List<Guid>();
        var deletedTagValues = new Dictionary<string, string>();
        foreach (var vv in vmOrHostTags)
        {
            // A null tag list removes every link of the element.
            if (values == null || !values.Any(x => x.VIdUrn == vv.VIdUrn))
            {
                relationIdsToRemove.Add(vv.Id);

                // The key has the form 'tagId,categoryId', which the delete mapping expects, and
                // the tag's description is the old value.
                deletedTagValues.Add(vv.Id.ToString() + "," + vv.VCategoryId.ToString(), vv.Description);
            }
        }
        foreach (var r in relationIdsToRemove)
        {
            await context.VInfrastructureElementTagRelationRepository.RemoveWithoutCommit(infrastructureElementId, r);
        }

        await this.CustomAttributeAndTagMapping(infrastructureElementId, null, values);
        await this.DeleteCustomAttributeAndTagMapping(infrastructureElementId, deletedTagValues, valueChangeslist);
    }

    /// <summary>
    /// Creates or updates tag categories by VIdUrn against all stored categories, and sets each
    /// stored id on the source object. Both callers pass categories that are already distinct by
    /// VIdUrn. Nothing is committed here; a later commit saves new and edited categories.
    /// </summary>
    private async Task SynchronizeCategoriesTags(List<VCategoryTagValue> values)
    {
        var existingCategories = await context.VInfrastructureElementTagCategoryRepository.GetAllAsync();

        var categories = existingCategories.Data.ToList();
        foreach (var v in values)
        {
            Guid? categoryId = null;

            // Matching uses only the categories loaded at the start, so categories added in this
            // loop are not matched again.
            var existing = categories.Where(t => t.VIdUrn == v.VIdUrn).FirstOrDefault();
            if (existing == null)
            {


                var newCategory = this.GetNewVTagCategory(v);

                await context.VInfrastructureElementTagCategoryRepository.AddAsync(newCategory);

                categoryId = newCategory.Id;
            }
            else
            {
                this.EditTagCategory(existing, v);

                await context.VInfrastructureElementTagCategoryRepository.EditAsync(existing);

                categoryId = existing.Id;
            }

            v.Id = categoryId.Value;
        }
    }

    /// <summary>
    /// Rebuilds CMDB relations from stored elements, always reading them with the VMware
    /// virtualization type. Each cluster is related to the hosts whose ParentId is the cluster,
    /// each host to its VMs, datastores and networks, and each VM to its datastores and networks.
    /// UpdateCIRelations synchronizes each relation type separately.
    /// </summary>
    private async Task SynchronizeCIRelations()
    {
        var clusters = await this.GetVSynchronizationDataItemList((int)VirtualizationType.VMWare, (int)VirtualizationSourceObjectType.VMWareCluster);
        var hosts = await this.GetVSynchronizationDataItemList((int)VirtualizationType.VMWare, (int)VirtualizationSourceObjectType.VMWareHost);
        var vms = await this.GetVSynchronizationDataItemList((int)VirtualizationType.VMWare, (int)VirtualizationSourceObjectType.VMWareVirtualMachine);
        foreach (var cluster in clusters)
        {
            // Hosts are assigned to a cluster through ParentId, which the cluster pass set to the
            // cluster element id.
            var clusterHosts = hosts.Where(x => x.ParentId == cluster.VIElementId).ToList();
            await this.UpdateCIRelations(cluster, clusterHosts, clusterHostCIRelationTypeId.Value);
        }

        foreach (var host in hosts)
        {
            var hostVMs = vms.Where(x => x.ParentId == host.VIElementId).ToList();
            var hostDatastores = await GetVDatastoreDataItemList(host.VIElementId.Value);
            var hostNetworks = await GetVNetworkDataItemList(host.VIElementId.Value);

            await this.UpdateCIRelations(host, hostVMs, hostVMCIRelationTypeId.Value);
            await this.UpdateCIRelations(host, hostDatastores, vmOrHostDatastoreCIRelationTypeId.Value);
            await this.UpdateCIRelations(host, hostNetworks, vmOrHostNetworkCIRelationTypeId.Value);
        }

        foreach (var vm in vms)
        {
            // The first list holds the VM's datastores and is paired with the datastore relation
            // type; the second holds its networks and goes with the network relation type.
            var hostNetworks = await GetVDatastoreDataItemList(vm.VIElementId.Value);
            var hostDatastores = await GetVNetworkDataItemList(vm.VIElementId.Value);

            await this.UpdateCIRelations(vm, hostNetworks, vmOrHostDatastoreCIRelationTypeId.Value);
            await this.UpdateCIRelations(vm, hostDatastores, vmOrHostNetworkCIRelationTypeId.Value);
        }
    }

    /// <summary>
    /// Makes the stored relations of one parent item and one relation type match the current child
    /// set. Parent and children are resolved to items by identification key or element id. Without
    /// a parent item nothing happens, and children without an item are left out. Missing relations
    /// are added, and existing ones whose child is not in the set are disabled. Commits once at the
    /// end.
    /// </summary>
    private async Task UpdateCIRelations(VSynchronizationDataItem parent, List<VSynchronizationDataItem> childs, Guid ciRelationTypeId)
    {
        var parentCIId = await context.ConfigurationItemRepository.GetConfigurationItemIdByObjectIdOrVIElementId(parent.IdentificationKey, parent.VIElementId);

        if (parentCIId == null)
        {
            return;
        }

        // Example: stored children A and B, current children B and C. C is added, A is disabled,
        // and B is kept.
        var relations = new List<CIRelation>();
        foreach (var host in childs)
        {
            var relationCIId = await context.ConfigurationItemRepository.GetConfigurationItemIdByObjectIdOrVIElementId(host.IdentificationKey, host.VIElementId);

            if (relationCIId != null)
            {
                relations.Add(this.GetNewCIRelation(parentCIId.Value, relationCIId.Value, ciRelationTypeId));
            }
        }

        foreach (var r in relations)
        {
            // Existence is checked in the store for each candidate, so rerunning the sync does not
            // duplicate relations.
            if (!await context.CIRelationRepository.ExistsCIRelation(r.ChildCIId, r.ParentCIId, ciRelationTypeId)) 
            {
                await context.CIRelationRepository.AddAsync(r);
            }
        }

        var existingRelations = await context.CIRelationRepository.GetAllForParentConfigurationItem(parentCIId.Value, ciRelationTypeId);
        var relationToDisableIds = new List<Guid>();
        foreach (var r in existingRelations)
        {
            if (!relations.Any(x => x.ChildCIId == r.ChildCIId))
            {
                relationToDisableIds.Add(r.Id);
            }
        }

        foreach (var r in relationToDisableIds)
        {
            // The disable is attributed to the system calling user set in Synchronize.
            await context.CIRelationRepository.DisableAsyncWithoutCommit(r, this.callingUserService.UserId, this.callingUserService.IdentityId);
        }

        await context.CommitAsync();
    }

    #region Mapper

    /// <summary>
    /// Source attributes are not offered by this service, so calling this throws
    /// NotSupportedException.
    /// </summary>
    protected override List<AttributeDefinition> GetSourceAttributes()
    {
        throw new NotSupportedException();
    }

    #endregion

    #region Processing data

    /// <summary>
    /// Creates a configuration item of the destination CI type for a record that has none yet,
    /// found by identification key or element id. The item is committed right away so later lookups
    /// by the same key find it. Existing items are not changed here.
    /// </summary>
    private async Task ProcessObject(VSynchronizationDataItem i, Guid ciTypeId)
    {
        var ciId = await context.ConfigurationItemRepository.GetConfigurationItemIdByObjectIdOrVIElementId(i.IdentificationKey, i.VIElementId);
        if (ciId == null)
        {
            var newCi = this.GetNewConfigurationItem(i, ciTypeId);

            var ciService = new ConfigurationItemRepositoryService(context, newCi);
            await ciService.AddAsync();

            await context.CommitAsync();

            ciId = newCi.Id;
        }
    }

    #endregion

    #region Data retrieving


    /// <summary>
    /// Chooses the inventory reader by platform. Any other value gives an empty list.
    /// </summary>
    private List<Cluster> GetClusters(VirtualizationType virtualizationType)
    {
        if (virtualizationType == VirtualizationType.VMWare)
        {
            return this.GetClustersVMWare();
        }
        else if (virtualizationType == VirtualizationType.HyperV)
        {
            return this.GetClustersHyperV();
        }

        return new List<Cluster>();
    }

    /// <summary>
    /// Same platform dispatch for hosts. An unlisted platform yields no hosts.
    /// </summary>
    private List<VMHost> GetHosts(VirtualizationType virtualizationType)
    {
        if (virtualizationType == VirtualizationType.VMWare)
        {
            return this.GetHostsVMWare();
        }
        else if (virtualizationType == VirtualizationType.HyperV)
        {
            return this.GetHostsHyperV();
        }

        return new List<VMHost>();
    }

    /// <summary>
    /// The client secret is decrypted on each call and a new inventory client is created per call,
    /// so clusters and hosts come from two separate remote reads.
    /// </summary>
    private List<Cluster> GetClustersVMWare()
    {
        var url = config.SynchronizationOptions.Url;
        var clientKey = config.SynchronizationOptions.ClientId;
        var clientSecret = SecretCryptography.Decrypt(config.SynchronizationOptions.ClientSecret);

        var vmInventoryService = new VMWareInventoryService(clientKey, clientSecret, url, logger);

        return vmInventoryService.TryGetClusters();
    }

    private List<VMHost> GetHostsVMWare()
    {
        var url = config.SynchronizationOptions.Url;
        var clientKey = config.SynchronizationOptions.ClientId;
        var clientSecret = SecretCryptography.Decrypt(config.SynchronizationOptions.ClientSecret);

        var vmInventoryService = new VMWareInventoryService(clientKey, clientSecret, url, logger);

        return vmInventoryService.TryGetHosts();
    }

    /// <summary>
    /// Hyper-V uses a host name or address instead of a URL, and its inventory client is built
    /// without the logger.
    /// </summary>
    private List<Cluster> GetClustersHyperV()
    {
        var hostNameOrAddress = config.SynchronizationOptions.HostNameOrAddress;
        var clientKey = config.SynchronizationOptions.ClientId;
        var clientSecret = SecretCryptography.Decrypt(config.SynchronizationOptions.ClientSecret);

        var vmInventoryService = new HyperVInventoryService(clientKey, clientSecret, hostNameOrAddress);

        return vmInventoryService.TryGetClusters();
    }

    private List<VMHost> GetHostsHyperV()
    {
        var hostNameOrAddress = config.SynchronizationOptions.HostNameOrAddress;
        var clientKey = config.SynchronizationOptions.ClientId;
        var clientSecret = SecretCryptography.Decrypt(config.SynchronizationOptions.ClientSecret);

        var vmInventoryService = new HyperVInventoryService(clientKey, clientSecret, hostNameOrAddress);

        return vmInventoryService.TryGetHosts();
    }

    /// <summary>
    /// Maps a source object type to its platform. VMware host, VM and cluster give VMWare; Hyper-V
    /// host and VM give HyperV; any other value, such as the network or datastore types, falls back
    /// to VMWare.
    /// </summary>
    public VirtualizationType GetVirtualizationType(int sourceObjectType)
    {
        if (sourceObjectType == (int)VirtualizationSourceObjectType.VMWareHost ||
            sourceObjectType == (int)VirtualizationSourceObjectType.VMWareVirtualMachine ||
            sourceObjectType == (int)VirtualizationSourceObjectType.VMWareCluster)
        {
            return VirtualizationType.VMWare;
        }
        else if (sourceObjectType == (int)VirtualizationSourceObjectType.HyperVHost ||
            sourceObjectType == (int)VirtualizationSourceObjectType.HyperVVirtualMachine)
        {
            return VirtualizationType.HyperV;
        }

        return VirtualizationType.VMWare;
    }

    /// <summary>
    /// Creates or updates a datastore by its source key and returns its stored id, which has a
    /// value on both branches. The virtualization source is overwritten on each pass, so a
    /// datastore carries the platform of the last element that reported it.
    /// </summary>
    public async Task<Guid?> EditOrAddVDataStore(DataStore d, VirtualizationType virtualizationType)
    {
        Guid? datastoreId;
        if (!await context.VDataStoreRepository.ExistsByIdentificationKey(d.Id))
        {
            var newDataStore = this.GetNewVDataStore(d);
            newDataStore.VirtualizationSource = (int)virtualizationType;
            await context.VDataStoreRepository.AddAsync(newDataStore);

            datastoreId = newDataStore.Id;
        }
        else
        {
            var existingStorage = await context.VDataStoreRepository.GetAsyncByKey(d.Id);
            existingStorage.VirtualizationSource = (int)virtualizationType;
            this.EditVDataStore(existingStorage, d);

            await context.VDataStoreRepository.EditAsync(existingStorage);

            datastoreId = existingStorage.Id;
        }

        return datastoreId;
    }

    /// <summary>
    /// Creates or updates a device backing identified by the datastore id plus the backing Uuid.
    /// Only the display name and capacity are updated on an existing row.
    /// </summary>
    public async Task<Guid?> EditOrAddVDataStoreDeviceBacking(DataStoreDeviceBacking b, Guid dataStoreId, VirtualizationType virtualizationType)
    {
        Guid? DataStoreDeviceBackingId;
        if (!await context.VDataStoreDeviceBackingRepository.ExistsByDataStoreUuid(dataStoreId, b.Uuid))
        {
            var newDataStoreDeviceBacking = this.GetNewVDataStoreDeviceBacking(b, dataStoreId);
            await context.VDataStoreDeviceBackingRepository.AddAsync(newDataStoreDeviceBacking);

            DataStoreDeviceBackingId = newDataStoreDeviceBacking.Id;
        }
        else
        {
            var existingStorageDeviceBacking = await context.VDataStoreDeviceBackingRepository.GetAsyncByDataStoreUuid(dataStoreId, b.Uuid);
            this.EditVDataStoreDeviceBacking(existingStorageDeviceBacking, b);

            await context.VDataStoreDeviceBackingRepository.EditAsync(existingStorageDeviceBacking);

            DataStoreDeviceBackingId = existingStorageDeviceBacking.Id;
        }

        return DataStoreDeviceBackingId;
    }

    #endregion

    #region Data mapping

    /// <summary>
    /// The new item takes the record's key as ObjectId and links to the element, so later lookups
    /// by key or element id find it.
    /// </summary>
    private ConfigurationItem GetNewConfigurationItem(VSynchronizationDataItem i, Guid ciTypeId)
    {
        return new ConfigurationItem()
        {
            Id = System.Guid.NewGuid(),
            ObjectId = i.IdentificationKey,
            Name = i.Name,
            VInfrastructureElementId = i.VIElementId,
            CITypeId = ciTypeId
        };
    }

    /// <summary>
    /// Only the ids and the relation type are set. UpdateCIRelations adds the relation only when no
    /// equal one exists.
    /// </summary>
    private CIRelation GetNewCIRelation(Guid parentId, Guid childId, Guid relationTypeId)
    {
        return new CIRelation()
        {
            Id = System.Guid.NewGuid(),
            ParentCIId = parentId,
            ChildCIId = childId,
            RelationTypeId = relationTypeId
        };
    }

    /// <summary>
    /// A new cluster element is flagged IsCluster and keyed by the source cluster id.
    /// </summary>
    private VInfrastructureElement GetNewCluster(Cluster c, VirtualizationType virtualizationType)
    {
        return new VInfrastructureElement()
        {
            Id = System.Guid.NewGuid(),
            Name = c.Name,
            IsCluster = true,
            VirtualizationSource = (int)virtualizationType,
            IdentificationKey = c.Id
        };
    }

    /// <summary>
    /// A missing uptime is stored as -1, and the VM count comes from the reported machine list.
    /// ParentId is the cluster id, or null when the host is saved outside a cluster.
    /// </summary>
    private VInfrastructureElement GetNewHost(VMHost h, VirtualizationType virtualizationType, Guid? clusterId = null)
    {
        var result = new VInfrastructureElement()
        {
            Id = System.Guid.NewGuid(),
            Name = h.Name,
            IsHost = true,
            State = h.State,
            Vendor = h.Vendor,
            Model = h.Model,
            CPUMhz = h.CPUMhz,
            CPUModel = h.CPUModel,
            CPUCoresNumber = h.CPUCoresNumber,
            UptimeInSeconds = h.Uptime != null ? h.Uptime.Value : -1,
            VirtualMachinesCount = h.Machines.Count,
            VirtualizationSource = (int)virtualizationType,
            IdentificationKey = h.Id,
            ParentId = clusterId
        };

        return result;
    }

    /// <summary>
    /// A missing core count is stored as -1, and the VM is placed under hostId.
    /// </summary>
    private VInfrastructureElement GetNewVirtualMachine(VirtualMachine vm, Guid hostId, VirtualizationType virtualizationType)
    {
        var result = new VInfrastructureElement()
        {
            Id = System.Guid.NewGuid(),
            Name = vm.Name,
            Status = vm.Status,
            DNSName = vm.DNSName,
            IPv4Address = vm.IPv4Address,
            OperatingSystem = vm.OperatingSystem,
            CPUCoresNumber = vm.CPUCoresNumber != null ? vm.CPUCoresNumber.Value : -1,
            IdentificationKey = vm.Id,
            VirtualizationSource = (int)virtualizationType,
            Notes = vm.Notes,
            ParentId = hostId
        };

        return result;
    }

    /// <summary>
    /// Nullable counters fall back to -1 so a stored row always has values, while TotalCPUInMhz and
    /// the storage figures are copied as reported. A null source yields a row with -1 in the four
    /// counters and defaults everywhere else.
    /// </summary>
    private VInfrastructureElementResourcesUsage GetNewResourcesUsage(Guid vmOrHostId, ResourcesUsage u)
    {
        if (u != null)
        {
            var result = new VInfrastructureElementResourcesUsage()
            {
                TotalCPUInMhz = u.TotalCPUInMhz,
                CPUCoresNumber = u.CPUCoresNumber != null ? u.CPUCoresNumber.Value : -1,
                CPUUsageInMhz = u.CPUUsageInMhz != null ? u.CPUUsageInMhz.Value : -1,
                MemorySizeInMegabytes = u.MemorySizeInMegabytes != null ? u.MemorySizeInMegabytes.Value : -1,
                MemoryUsageInMegabytes = u.MemoryUsageInMegabytes != null ? u.MemoryUsageInMegabytes.Value : -1,
                TotalStorageInMegabytes = u.TotalStorageInMegabytes,
                StorageUsageInMegabytes = u.StorageUsageInMegabytes,
                VInfrastructureElementId = vmOrHostId
            };

            return result;
        }

        return new VInfrastructureElementResourcesUsage
        {
            CPUCoresNumber = -1,
            CPUUsageInMhz = -1,
            MemorySizeInMegabytes = -1,
            MemoryUsageInMegabytes = -1,
            VInfrastructureElementId = vmOrHostId
        };
    }

    /// <summary>
    /// Capacity and free space are copied from the source in megabytes. The caller sets the
    /// virtualization source.
    /// </summary>
    private VDataStore GetNewVDataStore(DataStore s)
    {
        var result = new VDataStore()
        {
            Name = s.Name,
            IdentificationKey = s.Id,
            CapacityInMegabytes = s.CapacityInMegabytes,
            FreeSpaceInMegabytes = s.FreeSpaceInMegabytes
        };

        return result;
    }

    private VDataStoreDeviceBacking GetNewVDataStoreDeviceBacking(DataStoreDeviceBacking b, Guid dataStoreId)
    {
        var result = new VDataStoreDeviceBacking()
        {
            DeviceDisplayName = b.DeviceDisplayName,
            CapacityInMegabytes = b.CapacityInMegabytes,
            Uuid = b.Uuid,
            VDataStoreId = dataStoreId
        };

        return result;
    }

    private VNetwork GetNewVNetwork(Network n)
    {
        var result = new VNetwork()
        {
            Name = n.Name,
            IdentificationKey = n.Id
        };

        return result;
    }

    private VCustomAttribute GetNewVCustomAttribute(CustomAttributeValue v)
    {
        var result = new VCustomAttribute()
        {
            Name = v.AttributeName,
            DataType = v.DataType,
            ObjectType = v.ObjectType,
            IdentificationKey = v.AttributeId
        };

        return result;
    }

    /// <summary>
    /// VCategoryId depends on the category id written earlier by SynchronizeCategoriesTags.
    /// </summary>
    private VInfrastructureElementTag GetNewVTag(VTagValue v)
    {
        var result = new VInfrastructureElementTag()
        {
            VCategoryId = v.Category.Id,
            VIdUrn = v.VIdUrn,
            Name = v.Name,
            Description = v.Description
        };

        return result;
    }

    /// <summary>
    /// Cardinality is copied from the source category as is.
    /// </summary>
    private VInfrastructureElementTagCategory GetNewVTagCategory(VCategoryTagValue v)
    {
        var result = new VInfrastructureElementTagCategory()
        {
            VIdUrn = v.VIdUrn,
            Name = v.Name,
            Description = v.Description,
            Cardinality = v.Cardinality
        };

        return result;
    }

    private VInfrastructureElementCustomAttributeValue GetVMOrHostCustomAttributeValue(Guid vmOrHostId, Guid attributeId, string v)
    {
        var result = new VInfrastructureElementCustomAttributeValue()
        {
            VInfrastructureElementId = vmOrHostId,
            VCustomAttributeId = attributeId,
            Value = v
        };

        return result;
    }

    /// <summary>
    /// Overwrites all reported host fields. ParentId is left to SynchronizeHost, which sets it only
    /// when a cluster id is given.
    /// </summary>
    private void EditHost(VInfrastructureElement existingVM, VMHost h, VirtualizationType virtualizationType)
    {
        existingVM.Name = h.Name;
        existingVM.VirtualizationSource = (int)virtualizationType;
        existingVM.State = h.State;
        existingVM.Vendor = h.Vendor;
        existingVM.Model = h.Model;
        existingVM.CPUMhz = h.CPUMhz;
        existingVM.CPUModel = h.CPUModel;
        existingVM.CPUCoresNumber = h.CPUCoresNumber;
        existingVM.UptimeInSeconds = h.Uptime != null ? h.Uptime.Value : -1;
        existingVM.VirtualMachinesCount = h.Machines.Count;
        existingVM.VirtualizationSource = (int)virtualizationType;
        existingVM.IdentificationKey = h.Id;
    }

    /// <summary>
    /// Only the name, virtualization source and key are refreshed for a cluster.
    /// </summary>
    private void EditCluster(VInfrastructureElement existingVM, Cluster c, VirtualizationType virtualizationType)
    {
        existingVM.Name = c.Name;
        existingVM.VirtualizationSource = (int)virtualizationType;
        existingVM.VirtualizationSource = (int)virtualizationType;
        existingVM.IdentificationKey = c.Id;
    }

    /// <summary>
    /// The parent is always reset to the given host. IdentificationKey is not changed.
    /// </summary>
    private void EditVirtualMachine(VInfrastructureElement existingVM, VirtualMachine vm, Guid hostId, VirtualizationType virtualizationType)
    {
        existingVM.Name = vm.Name;
        existingVM.Status = vm.Status;
        existingVM.Notes = vm.Notes;
        existingVM.DNSName = vm.DNSName;
        existingVM.IPv4Address = vm.IPv4Address;
        existingVM.OperatingSystem = vm.OperatingSystem;
        existingVM.CPUCoresNumber = vm.CPUCoresNumber != null ? vm.CPUCoresNumber.Value : -1;
        existingVM.VirtualizationSource = (int)virtualizationType;
        existingVM.ParentId = hostId;
    }

    /// <summary>
    /// A null source usage leaves the row as it was, unlike GetNewResourcesUsage, which stores -1
    /// counters.
    /// </summary>
    private void EditResourcesUsage(VInfrastructureElementResourcesUsage existing, ResourcesUsage u)
    {
        if (u != null)
        {
            existing.TotalCPUInMhz = u.TotalCPUInMhz;
            existing.CPUCoresNumber = u.CPUCoresNumber != null ? u.CPUCoresNumber.Value : -1;
            existing.CPUUsageInMhz = u.CPUUsageInMhz != null ? u.CPUUsageInMhz.Value : -1;
            existing.MemorySizeInMegabytes = u.MemorySizeInMegabytes != null ? u.MemorySizeInMegabytes.Value : -1;
            existing.MemoryUsageInMegabytes = u.MemoryUsageInMegabytes != null ? u.MemoryUsageInMegabytes.Value : -1;
            existing.TotalStorageInMegabytes = u.TotalStorageInMegabytes;
            existing.StorageUsageInMegabytes = u.StorageUsageInMegabytes;
        }
    }

    /// <summary>
    /// Name, capacity and free space are refreshed, while the key stays the match criterion.
    /// </summary>
    private void EditVDataStore(VDataStore existing, DataStore s)
    {
        existing.Name = s.Name;
        existing.CapacityInMegabytes = s.CapacityInMegabytes;
        existing.FreeSpaceInMegabytes = s.FreeSpaceInMegabytes;
    }

    private void EditVDataStoreDeviceBacking(VDataStoreDeviceBacking existing, DataStoreDeviceBacking b)
    {
        existing.DeviceDisplayName = b.DeviceDisplayName;
        existing.CapacityInMegabytes = b.CapacityInMegabytes;
    }

    /// <summary>
    /// Only the name of a network is refreshed. Its key stays the match criterion.
    /// </summary>
    private void EditVNetwork(VNetwork existing, Network n)
    {
        existing.Name = n.Name;
    }

    private void EditCustomAttribute(VCustomAttribute existing, CustomAttributeValue v)
    {
        existing.Name = v.AttributeName;
        existing.DataType = v.DataType;
        existing.ObjectType = v.ObjectType;
    }

    /// <summary>
    /// The category is overwritten too, so a tag moved to another category follows it.
    /// </summary>
    private void EditTag(VInfrastructureElementTag existing, VTagValue v)
    {
        existing.VIdUrn = v.VIdUrn;
        existing.VCategoryId = v.Category.Id;
        existing.Name = v.Name;
        existing.Description = v.Description;
    }

    /// <summary>
    /// Refreshes every category field, including VIdUrn, the value it was matched on.
    /// </summary>
    private void EditTagCategory(VInfrastructureElementTagCategory existing, VCategoryTagValue v)
    {
        existing.VIdUrn = v.VIdUrn;
        existing.Name = v.Name;
        existing.Description = v.Description;
        existing.Cardinality = v.Cardinality;
    }

    private void EditVMOrHostCustomAttributeValue(VInfrastructureElementCustomAttributeValue existing, string v)
    {
        existing.Value = v;
    }

    /// <summary>
    /// True when the relation type id text contains the inverted marker anywhere.
    /// </summary>
    private bool InvertedTest(string id)
    {
        if (id.Contains(invertedText))
        {

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Removes the first occurrence of the marker, so 'abc_INVERTED_' becomes 'abc'. Text without
    /// the marker is returned as is.
    /// </summary>
    private string DeteteInvertedWord(string id)
    {
        if (id.Contains(invertedText))
        {
            return id.Remove(id.IndexOf(invertedText), invertedText.Length);
        }
        else
        {
            return id;
        }
    }

    /// <summary>
    /// Prefixes every debug message with the service name, so the steps of a run can be picked out
    /// in shared logs.
    /// </summary>
    private void LogDebug(string log)
    {
        this.logger.LogDebug("[VirtualizationDataSynchronizationService] " + log);
    }
    #endregion
}
