/*
 * Reads and checks configuration item relation permits, the type-level rules saying which relation
 * type may link a parent item type to a child item type. The list queries narrow the permit set
 * with a filter and pass it, with the DataQuery, to the base class's GetAllAsync. The existence
 * checks each run a single AnyAsync query, one against permits and one against actual item
 * relations.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class CIRelationPermitDAORepository : CRUDDAORepository<CIRelationPermit, ConfigurationItemRelationPermitEF>
{
    public CIRelationPermitDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Supplies the permit set that the base CRUD operations work on.
    /// </summary>
    protected override DbSet<ConfigurationItemRelationPermitEF> GetEntityRepository()
    {
        return _context.ConfigurationItemRelationPermit;
    }

    public Task<DataAccessResult<CIRelationPermit>> GetAllForCITypeAsync(Guid ciTypeId, DataQuery dataQuery)
    {
        return GetAllAsync(_context.ConfigurationItemRelationPermit.Where(x => x.ParentConfigurationItemTypeId == ciTypeId), dataQuery);
    }

    public Task<DataAccessResult<CIRelationPermit>> GetAllInverseForCITypeAsync(Guid ciTypeId, DataQuery dataQuery)
    {
        // Permits whose parent and child types are both ciTypeId are left out, so a
        // self-referencing permit appears only in GetAllForCITypeAsync and not in both lists.
        return GetAllAsync(_context.ConfigurationItemRelationPermit.Where(x => x.ChildConfigurationItemTypeId == ciTypeId && x.ParentConfigurationItemTypeId != ciTypeId), dataQuery);
    }

    public Task<DataAccessResult<CIRelationPermit>> GetAllForCIRelationTypeAsync(Guid ciRelationTypeId, DataQuery dataQuery)
    {
        return GetAllAsync(_context.ConfigurationItemRelationPermit.Where(x => x.ConfigurationItemRelationTypeId == ciRelationTypeId), dataQuery);
    }

    public Task<bool> ExistsCIRelationPermit(Guid parentConfigurationTypeId, Guid childConfigurationTypeId, Guid relationTypeId)
    {
        return _context.ConfigurationItemRelationPermit.AnyAsync(x => x.ParentConfigurationItemTypeId == parentConfigurationTypeId &&
                                                                      x.ChildConfigurationItemTypeId == childConfigurationTypeId &&
                                                                      x.ConfigurationItemRelationTypeId == relationTypeId);
    }

    /// <summary>
    /// Checks actual items, not types, and ignores disabled relations, so a disabled duplicate does
    /// not count as existing.
    /// </summary>
    public Task<bool> ExistsCIRelation(Guid parentId, Guid childId, Guid relationTypeId)
    {
        return _context.ConfigurationItemRelation.AnyAsync(x => x.ParentConfigurationItemId == parentId &&
                                                                x.ChildConfigurationItemId == childId &&
                                                                x.ConfigurationItemRelationTypeId == relationTypeId &&
                                                                x.Disabled == false);
    }

}
