/*
 * Repository for user condition definitions, built on CRUDDAORepository with
 * UserConditionDefinition as the domain type and UserConditionDefinitionEF as the stored type.
 * GetEntityRepository tells the base class which DbSet to use. GetAllAssociatedWithGroup narrows
 * that set to one group and passes the filtered query, along with the DataQuery, to the inherited
 * GetAllAsync.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;

public class UserConditionDefinitionDAORepository : CRUDDAORepository<UserConditionDefinition, UserConditionDefinitionEF>
{
    public UserConditionDefinitionDAORepository(EntityContext context, IMapper mapper)
        : base(context, mapper)
    { }

    protected override DbSet<UserConditionDefinitionEF> GetEntityRepository()
    {
        return _context.UserConditionDefinition;
    }

    public Task<DataAccessResult<UserConditionDefinition>> GetAllAssociatedWithGroup(Guid conditionalGroupId, DataQuery request)
    {
        // Because the group filter is already part of the query passed in, GetAllAsync only sees
        // rows whose UserConditionalGroupId equals conditionalGroupId.
        return GetAllAsync(_context.UserConditionDefinition.Where(c => c.UserConditionalGroupId == conditionalGroupId), request);
    }

}
