/*
 * Reads virtual networks from the EF Core context, either as VNetwork models through the inherited
 * GetAllAsync or as VNetworkDto projections built in the query. Lookups go by identification key
 * or by a virtual infrastructure element. Link rows in VInfrastructureElementNetwork connect
 * networks to elements and carry the VLAN id, which the DTO methods copy into VlanId.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Virtualization;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Virtualization;

namespace Pelbefen.DataAccess.Core.Repositories.VM;

public class VNetworkRepository(EntityContext context, IMapper mapper) : CRUDDAORepository<VNetwork, VNetworkEF>(context, mapper)
{
    protected override DbSet<VNetworkEF> GetEntityRepository() => _context.VNetwork;

    /// <summary>
    /// Uses plain equality, so unlike the key lookups below, case handling is left to the database
    /// comparison.
    /// </summary>
    public async Task<bool> ExistsByIdentificationKey(string key) => await GetEntityRepository().AnyAsync(x => x.IdentificationKey == key);

    public async Task<VNetwork?> GetAsyncByKey(string key)
    {
        // Appending "" turns a null key column into an empty string before upper-casing. Both
        // sides are upper-cased, so key "net-a" matches stored "NET-A".
        var linqQuery = GetEntityRepository().Where(x => (x.IdentificationKey + "").ToUpper() == key.ToUpper());
        var data = await GetAllAsync(linqQuery, new DataQuery());
        return data.Data.FirstOrDefault();
    }

    public async Task<VNetworkDto?> GetAsyncByKeyWithDetails(string key)
    {
        var entity = await GetEntityRepository()
                                .Where(x => (x.IdentificationKey + "").ToUpper() == key.ToUpper())
                                .Select(x => new VNetworkDto
                                {
                                    Id = x.Id,
                                    Name = x.Name,
                                    VirtualizationSource = x.VirtualizationSource
                                }).FirstOrDefaultAsync();

        if (entity is not null)
        {
            // Runs only when a network matched. It takes the first link row for the network from
            // any element, so VlanId stays null when no link exists.
            var vlan = await _context.VInfrastructureElementNetwork.Where(x => x.VNetworkId == entity.Id).FirstOrDefaultAsync();
            entity.VlanId = vlan?.VlanId;
        }

        return entity;
    }

    public async Task<List<VNetworkDto>?> GetAllForVIElement(Guid vIElementId)
    {
        var queryable = GetEntityRepository().Where(x => x.VInfrastructureElementNetwork.Any(x => x.VInfrastructureElementId == vIElementId));
        return await queryable.Select(x => new VNetworkDto
        {
            Id = x.Id,
            Name = x.Name,
            VirtualizationSource = x.VirtualizationSource,
            VlanId = x.VInfrastructureElementNetwork.Where(x => x.VInfrastructureElementId == vIElementId).Select(x => x.VlanId).FirstOrDefault()
        }).ToListAsync();
    }

    public async Task<List<VNetwork>?> GetAllForVIElementList(Guid vIElementId)
    {
        var queryable = GetEntityRepository().Where(x => x.VInfrastructureElementNetwork.Any(x => x.VInfrastructureElementId == vIElementId));
        var list = await GetAllAsync(queryable, new DataQuery());
        return list.Data.ToList();
    }
}
