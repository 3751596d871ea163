/*
 * Looks up security tokens by their exact stored value through the shared CRUD repository base.
 * Both lookups filter the context's SecurityToken set the same way and differ only in change
 * tracking.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;

public class SecurityTokenDAORepository : CRUDDAORepository<SecurityToken, SecurityTokenEF>
{
    public SecurityTokenDAORepository(EntityContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    protected override DbSet<SecurityTokenEF> GetEntityRepository()
    {
        return _context.SecurityToken;
    }

    /// <summary>
    /// Returns null when no token matches. If several tokens share the value, which one comes back
    /// is not fixed, because the query has no ordering.
    /// </summary>
    public async Task<SecurityToken> GetTokeByValue(string v)
    {
        var item = (await GetAllAsync(_context.SecurityToken
             .Where(x => x.Value == v), new DataQuery()))
             .Data
             .FirstOrDefault();

        return item;
    }
    /// <summary>
    /// AsNoTracking leaves the loaded row detached from the context's change tracker.
    /// </summary>
    public async Task<SecurityToken> GetTokeByValueAsNoTracking(string v)
    {
        var item = (await GetAllAsync(_context.SecurityToken
             .Where(x => x.Value == v).AsNoTracking(), new DataQuery()))
             .Data
             .FirstOrDefault();

        return item;
    }
}
