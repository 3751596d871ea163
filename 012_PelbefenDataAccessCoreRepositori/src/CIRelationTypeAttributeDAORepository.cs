/*
 * Reads the links between configuration-item relation types and relation attributes from the EF
 * context, building filtered LINQ queries and handing them to the inherited GetAllAsync for
 * execution.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class CIRelationTypeAttributeDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<CIRelationTypeAttribute, ConfigurationItemRelationTypeAttributeEF>(context, mapper)
{
    /// <summary>
    /// Supplies the set that the inherited CRUD operations work on.
    /// </summary>
    protected override DbSet<ConfigurationItemRelationTypeAttributeEF> GetEntityRepository()
    {
        return _context.ConfigurationItemRelationTypeAttribute;
    }

    /// <summary>
    /// Filters on both ids and passes a newly constructed DataQuery rather than one from the
    /// caller.
    /// </summary>
    public Task<DataAccessResult<CIRelationTypeAttribute>> GetAsync(Guid ciTypeId, Guid attributeId)
    {
        return GetAllAsync(GetEntityRepository().Where(x => x.ConfigurationItemRelationTypeId == ciTypeId && x.ConfigurationItemRelationAttributeId == attributeId), new());
    }

    /// <summary>
    /// Includes the attribute, its label and the label's entries so they are loaded together with
    /// each link.
    /// </summary>
    public Task<DataAccessResult<CIRelationTypeAttribute>> GetAllForCIRelationTypeAsync(Guid id, DataQuery dataQuery)
    {
        return GetAllAsync(
            _context.ConfigurationItemRelationTypeAttribute.Where(x => x.ConfigurationItemRelationTypeId == id)
            .Include(x => x.ConfigurationItemRelationAttribute)
            .ThenInclude(x => x.Label)
            .ThenInclude(x => x.Entries),
            dataQuery);
    }
}
