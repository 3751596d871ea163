/*
 * Reads service accounts, either one by its external id or all of them sorted oldest first. The
 * single lookup goes through the inherited GetAllAsync, while the full list queries the set
 * directly and maps it with MapEntityList.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;

public class ServiceAccountDAORepository : CRUDDAORepository<ServiceAccount, ServiceAccountEF>
{
    public ServiceAccountDAORepository(EntityContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    protected override DbSet<ServiceAccountEF> GetEntityRepository()
    {
        return _context.ServiceAccounts;
    }

    public async Task<ServiceAccount?> GetByExternalIdAsync(Guid externalId)
    {
        var result = await GetAllAsync(GetEntityRepository()
            .Where(x => x.ExternalId == externalId), new DataQuery());

        // SingleOrDefault returns null when no account matches and throws
        // InvalidOperationException if more than one row shares the external id.
        return result.Data.SingleOrDefault();
    }

    public async Task<IReadOnlyList<ServiceAccount>> GetAllOrderedAsync()
    {
        // The rows are loaded untracked and ordered by CreatedAtUtc ascending.
        var entities = await GetEntityRepository()
            .AsNoTracking()
            .OrderBy(x => x.CreatedAtUtc)
            .ToListAsync();

        return MapEntityList(entities);
    }
}
