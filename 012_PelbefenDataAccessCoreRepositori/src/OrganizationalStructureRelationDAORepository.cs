using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Organizations;
using Microsoft.EntityFrameworkCore;
using AutoMapper;
using System;
using Pelbefen.Utilities.DataQueries;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// OrganizationalStructureRelationDAORepository
/// </summary>
/// <seealso cref="CRUDDAORepository&lt;OrganizationalStructureRelation, OrganizationalStructureRelationEF&gt;" />
public class OrganizationalStructureRelationDAORepository : CRUDDAORepository<OrganizationalStructureRelation, OrganizationalStructureRelationEF>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="OrganizationalStructureRelationDAORepository"/> class.
    /// </summary>
    /// <param name="context">Database Context</param>
    /// <param name="mapper">Mapper</param>
    public OrganizationalStructureRelationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Gets the entity repository.
    /// </summary>
    /// <returns>Repository</returns>
    protected override DbSet<OrganizationalStructureRelationEF> GetEntityRepository()
    {
        // The base class runs its generic CRUD queries against this set, so every inherited
        // operation in this repository touches only organizational structure relations.
        return _context.OrganizationalStructureRelation;
    }

    /// <summary>
    /// Gets all groups that are currently assigned to a specified organizational structure.
    /// </summary>
    /// <param name="osId">The organizational structure identifier.</param>
    public Task<DataAccess.Core.Helpers.DataAccessResult<OrganizationalStructureRelation>> GetAllUserGroupsForOSAsync(Guid osId)
    {
       // Relations whose UserGroupId is null are skipped, so only group links are returned. An
       // empty DataQuery is passed, so the result carries no caller-supplied paging or filtering.
       return GetAllAsync(_context.OrganizationalStructureRelation.Where(x => x.OrganizationalStructureId == osId && x.UserGroupId.HasValue), new DataQuery());
    }


    /// <summary>
    /// Gets a list of ids of user groups that are currently assigned to a specified organizational structure.
    /// </summary>
    /// <param name="osId">The organizational structure identifier.</param>
    public async Task<List<Guid>> GetAllUserGroupIdsForOSAsync(Guid osId)
    {
        // Queries the same filter as the method above but returns only the ids. The HasValue test
        // in the filter is what makes reading .Value here safe, so keep the two together. A unit
        // with no group links yields an empty list.
        return await _context.OrganizationalStructureRelation
            .Where(x => x.OrganizationalStructureId == osId && x.UserGroupId.HasValue)
            .Select(x => x.UserGroupId.Value)
            .ToListAsync();
    }
}
