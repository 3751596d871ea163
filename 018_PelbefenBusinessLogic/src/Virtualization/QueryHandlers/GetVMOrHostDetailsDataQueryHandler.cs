/*
 * Builds the detail view of one virtual infrastructure element by loading its base details and
 * then filling in custom attribute values, tags, its host and cluster, and connected networks and
 * data stores. Each part comes from separate, sequential repository calls on the shared context
 * and is written onto the same details object, which is then wrapped in a DataAccessResult. Host
 * and cluster are found by walking parent links: a VM's parent is taken as its host, and the
 * host's parent as its cluster.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Virtualization;
using Pelbefen.Web.DTO.Virtualization.Queries;

namespace Pelbefen.BusinessLogic.Virtualization.QueryHandlers;

public class GetVMOrHostDetailsDataQueryHandler(DAOContext context, IMapper mapper) 
    : GetQueryHandler<GetVInfrastructureElementDetailsDataQuery, VInfrastructureElement>(context, mapper)
{
    protected override IReadDAORepository<VInfrastructureElement> GetReadDAORepository() => _context.VInfrastructureElementRepository;
    
    public override async Task<ICommandResult> Handle(GetVInfrastructureElementDetailsDataQuery request, CancellationToken cancellationToken)
    {
        var infratructureElementData = await _context.VInfrastructureElementRepository.GetVInfrastructureElementDetailsData(request.Id);
        // The object type passed to this lookup is the host type when the element is a host, and the
        // VM type when it is not.
        var customAttributes = await _context.VCustomAttributeRepository.GetAllByObjectTypeOrNull(infratructureElementData.IsHost ? (int)VObjectType.VHost : (int)VObjectType.VMachine);
        var customAttributeValues = await _context.VInfrastructureElementCustomAttributeValueRepository.GetAllForVIElement(request.Id);
        var tagValues = await _context.VInfrastructureElementTagRepository.GetAllForVIElement(request.Id);

        #region CustomAttributesAndTagValues
        // One entry is produced per attribute definition of the element's object type, not per
        // stored value, so definitions without a value still appear with a null Value. Example:
        // definitions A and B with a stored value only for A give two entries, B's Value null; if
        // one definition has several values, the first one in the list is kept.
        infratructureElementData.CustomAttributeValues = [];
        foreach (var customAttr in customAttributes)
        {
            var attrValue = customAttributeValues.Where(x => x.VCustomAttributeId == customAttr.Id)?.FirstOrDefault()?.Value;
            infratructureElementData.CustomAttributeValues.Add(new VCustomAttributeValueDto
            {
                Name = customAttr.Name,
                Value = attrValue
            });
        }

        // Tags are copied one to one; each tag's VCategory supplies the category id, URN and name.
        infratructureElementData.TagValues = [];
        foreach (var tagValue in tagValues)
        {
            infratructureElementData.TagValues.Add(new VTagValueDto
            {
                Id = tagValue.Id,
                CategoryId = tagValue.VCategory.Id,
                InfrastructureElementId = request.Id,
                TagIdUrn = tagValue.VIdUrn,
                CategoryIdUrn = tagValue.VCategory.VIdUrn,
                Name = tagValue.Name,
                Description = tagValue.Description,
                Category = tagValue.VCategory.Name
            });
        }
        #endregion

        #region RelatedComponents
        Guid? hostId = null;
        // Only elements that are neither host nor cluster look up a parent, and that parent is
        // treated as their host.
        if (!infratructureElementData.IsHost && !infratructureElementData.IsCluster)
        {
            hostId = await _context.VInfrastructureElementRepository.GetVInfrastructureElementParentIdById(request.Id);
        }

        // Host
        if(hostId != null)
        {
            // Host name and configuration item id are filled in only when a parent was found.
            string hostName = await _context.VInfrastructureElementRepository.GetVInfrastructureElementNameById((Guid)hostId);
            infratructureElementData.Host = new(name: hostName);
            infratructureElementData.Host.ConfigurationItemId = await _context.ConfigurationItemRepository.GetConfigurationItemIdByVIElementId((Guid)hostId);
        }
        else if(infratructureElementData.IsHost)
        {
            // A host gets no Host entry of its own; its own id becomes hostId so that the cluster
            // step below looks up the host's parent.
            hostId = request.Id;
        }

        // Cluster
        Guid? clusterId = null;
        // For a cluster element hostId stays null, so no Cluster is set, and the same holds for a
        // VM whose parent lookup returned null. Example: a VM under host H under cluster C gets
        // Host H and Cluster C.
        if(hostId != null)
        {
            clusterId = await _context.VInfrastructureElementRepository.GetVInfrastructureElementParentIdById((Guid)hostId);
        }
        if(clusterId != null)
        {
            var clusterName = await _context.VInfrastructureElementRepository.GetVInfrastructureElementNameById((Guid)clusterId);
            infratructureElementData.Cluster = new(name: clusterName);
            infratructureElementData.Cluster.ConfigurationItemId = await _context.ConfigurationItemRepository.GetConfigurationItemIdByVIElementId((Guid)clusterId);
        }

        // Networks (connected)
        var networks = await _context.VNetworkRepository.GetAllForVIElementList(request.Id);
        infratructureElementData.RelatedNetworks = [];
        foreach (var network in networks)
        {
            var vnetDto = new VNetworkToDisplayDto(name: network.Name);
            // Configuration item ids are resolved one network at a time by IdentificationKey, so
            // the number of calls grows with the number of networks.
            vnetDto.ConfigurationItemId = await _context.ConfigurationItemRepository.GetConfigurationItemIdByObjectIdOrVIElementId(network.IdentificationKey);
            infratructureElementData.RelatedNetworks.Add(vnetDto);
        }

        // DataStores (connected)
        var dataStores = await _context.VDataStoreRepository.GetAllForVIElementList(request.Id);
        infratructureElementData.RelatedDataStores = [];
        foreach (var vds in dataStores)
        {
            var vnetDto = new VDataStoreToDisplayDto(name: vds.Name);
            // Data stores use the same per-item configuration item lookup as the networks above.
            vnetDto.ConfigurationItemId = await _context.ConfigurationItemRepository.GetConfigurationItemIdByObjectIdOrVIElementId(vds.IdentificationKey);
            infratructureElementData.RelatedDataStores.Add(vnetDto);
        }
        #endregion

        // Result
        var dao = new DataAccessResult<VInfrastructureElementDetailsDataDto>(infratructureElementData);
        return new CommandResult(dao); 
    }
}
