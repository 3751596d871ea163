/*
 * Registers AutoMapper maps between the Entity Framework models and the domain entities for
 * licenses, AI prompt definitions, virtual infrastructure, Jira projects and agent task paths and
 * definitions. Each private method adds its group of maps to this profile when it runs. Most pairs
 * use ReverseMap, so one call maps both ways with default member matching. Where writing back to
 * the Entity Framework side must leave some properties alone, the two directions are declared as
 * separate maps, and the domain-to-EF map marks those properties as ignored.
 */
using AutoMapper;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Utilities;
using Pelbefen.Domain.Entities.AI;
using System.Text.Json;
using Pelbefen.Web.DTO;
using Pelbefen.Domain.Entities.HelpDesk;


namespace Pelbefen.DataAccess.Core.Helpers;

public partial class AutoMapProfile : Profile
{
    #region Licenses

    private void MapLicenseObjects()
    {
        // ReverseMap builds the EF-from-domain direction by name matching with no ignores, so any
        // navigation property that matches by name is copied in both directions.
        CreateMap<Pelbefen.DataAccess.Entities.Models.Licenses.LicenseEF, License>()
            .ReverseMap();

        CreateMap<Pelbefen.DataAccess.Entities.Models.Licenses.LicenseTypeEF, LicenseType>()
            .ReverseMap();

        // Reading is a plain map. Writing back is declared separately below so that it can add
        // collection handling and ignores that the read direction does not need.
        CreateMap<Pelbefen.DataAccess.Entities.Models.Licenses.LicenseInventoryEF, LicenseInventory>();

        // The ignored navigation properties are not assigned on the EF object. A new destination
        // leaves them at their defaults, and an existing tracked one keeps its current references.
        CreateMap<LicenseInventory, Pelbefen.DataAccess.Entities.Models.Licenses.LicenseInventoryEF>()
            // Map Keys collection: Domain.Keys -> EF.Keys
            .AddCollectionMap(x => x.Keys, x => x.Keys, null)

            // Ignore EF navigation properties
            .ForMember(x => x.LicenseType, y => y.Ignore())
            .ForMember(x => x.SoftwareProduct, y => y.Ignore())
            .ForMember(x => x.Organization, y => y.Ignore())
            .ForMember(x => x.OrganizationalStructure, y => y.Ignore())
            .ForMember(x => x.LocationStructure, y => y.Ignore())
            .ForMember(x => x.DistributorOrganization, y => y.Ignore());

        // This map is used for each element when a loaded inventory's Keys are read into the
        // domain model.
        CreateMap<Pelbefen.DataAccess.Entities.Models.Licenses.LicenseInventoryKeyEF, LicenseInventoryKey>();

        // The back-reference to the owning inventory is ignored so that mapping a key never
        // assigns a parent object. The inventory that owns the collection supplies that link.
        CreateMap<LicenseInventoryKey, Pelbefen.DataAccess.Entities.Models.Licenses.LicenseInventoryKeyEF>()
            .ForMember(x => x.LicenseInventory, x => x.Ignore());

        CreateMap<Pelbefen.DataAccess.Entities.Models.Licenses.SoftwareProductEF, SoftwareProduct>()
            .ReverseMap();
    }

    #endregion

    #region AI


    private void MapAIObjects()
    {
        CreateMap<Pelbefen.DataAccess.Entities.Models.AI.AIPromptDefinitionEF, AIPromptDefinition>()
            .ReverseMap();
    }
    #endregion
   
    #region VM

    private void MapVMObjects()
    {
        CreateMap<Pelbefen.DataAccess.Entities.Models.VMOrHost.VInfrastructureElementEF, VInfrastructureElement>();

        // ForPath with Ignore leaves Parent unassigned on the EF element. Mapping an element
        // therefore does not also map the element's parent from the domain object.
        CreateMap<VInfrastructureElement, DataAccess.Entities.Models.VMOrHost.VInfrastructureElementEF>()
            .ForPath(x => x.Parent, y => y.Ignore());
        CreateMap<Pelbefen.DataAccess.Entities.Models.VMOrHost.VInfrastructureElementResourcesUsageEF, VInfrastructureElementResourcesUsage>();

        // The usage record's navigation to its element is not filled in, so mapping usage data
        // never builds an element object.
        CreateMap<VInfrastructureElementResourcesUsage, Pelbefen.DataAccess.Entities.Models.VMOrHost.VInfrastructureElementResourcesUsageEF>()
            .ForPath(x => x.VInfrastructureElement, y => y.Ignore());

        CreateMap<Pelbefen.DataAccess.Entities.Models.Virtualization.VDataStoreEF, VDataStore>()
            .ReverseMap();

        CreateMap<Pelbefen.DataAccess.Entities.Models.Virtualization.VDataStoreDeviceBackingEF, VDataStoreDeviceBacking>()
            .ReverseMap();

        CreateMap<Pelbefen.DataAccess.Entities.Models.Virtualization.VNetworkEF, VNetwork>()
            .ReverseMap();

        CreateMap<Pelbefen.DataAccess.Entities.Models.Virtualization.VInfrastructureElementDataStoreEF, VInfrastructureElementDataStore>();

        // Only the link row is mapped here, and the referenced data store navigation stays unset.
        CreateMap<VInfrastructureElementDataStore, Pelbefen.DataAccess.Entities.Models.Virtualization.VInfrastructureElementDataStoreEF>()
            .ForPath(x => x.VDataStore, y => y.Ignore());

        CreateMap<Pelbefen.DataAccess.Entities.Models.Virtualization.VInfrastructureElementNetworkEF, VInfrastructureElementNetwork>();

        // As with data stores, the network navigation on the link row is ignored and only the
        // link's own members are mapped.
        CreateMap<VInfrastructureElementNetwork, Pelbefen.DataAccess.Entities.Models.Virtualization.VInfrastructureElementNetworkEF>()
            .ForPath(x => x.VNetwork, y => y.Ignore());

        CreateMap<Pelbefen.DataAccess.Entities.Models.Virtualization.VCustomAttributeEF, VCustomAttribute>()
            .ReverseMap();

        CreateMap<Pelbefen.DataAccess.Entities.Models.Virtualization.VInfrastructureElementCustomAttributeValueEF, VInfrastructureElementCustomAttributeValue>()
            .ReverseMap();

        CreateMap<Pelbefen.DataAccess.Entities.Models.Virtualization.VInfrastructureElementTagEF, VInfrastructureElementTag>()
            .ReverseMap();

        CreateMap<Pelbefen.DataAccess.Entities.Models.Virtualization.VInfrastructureElementTagRelationEF, VInfrastructureElementTagRelation>()
            .ReverseMap();

        CreateMap<Pelbefen.DataAccess.Entities.Models.Virtualization.VInfrastructureElementTagCategoryEF, VInfrastructureElementTagCategory>()
            .ReverseMap();
    }

    #endregion

    #region Jira object

    private void MapJiraObjects()
    {
        // Here the domain type is the source and ReverseMap supplies the EF-to-domain map. The
        // result is the same pair of maps as the other declarations, with the order reversed.
        CreateMap<JiraProject, Pelbefen.DataAccess.Entities.Models.JiraProjectEF>()
            .ReverseMap();
    }

    #endregion

    #region Agents

    private void MapAgentTaskPath()
    {
        // The path, node and connection types are mapped in both directions with defaults, so
        // nested nodes and connections are carried through whenever member names match.
        CreateMap<AgentTaskPath, DataAccess.Entities.Models.AgentsInventory.AgentTaskPathEF>()
            .ReverseMap();

        CreateMap<AgentTaskPathNode, DataAccess.Entities.Models.AgentsInventory.AgentTaskPathNodeEF>()
            .ReverseMap();

        CreateMap<AgentTaskPathNodeConnection, DataAccess.Entities.Models.AgentsInventory.AgentTaskPathNodeConnectionEF>()
            .ReverseMap();
    }

        private void MapAgentTaskDefinition()
    {
        // The definition and its targets are mapped both ways with no ignores. Every name-matched
        // member, including any navigation, is copied in both directions.
        CreateMap<AgentTaskDefinition, DataAccess.Entities.Models.AgentsInventory.AgentTaskDefinitionEF>()
            .ReverseMap();

        CreateMap<AgentTaskDefinitionTarget, DataAccess.Entities.Models.AgentsInventory.AgentTaskDefinitionTargetEF>()
            .ReverseMap();
    }
    #endregion
}
