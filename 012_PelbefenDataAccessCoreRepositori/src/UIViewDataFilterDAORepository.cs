/*
 * Reads the view data filters stored for a view definition, on top of the generic CRUD operations
 * bound to the context's UIViewDataFilter set.
 */
using Microsoft.EntityFrameworkCore;
using AutoMapper;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.DataAccess.Entities.Models.UserConfiguration;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Core.Repositories;

public class UIViewDataFilterDAORepository(EntityContext context, IMapper mapper)
    : CRUDDAORepository<UIViewDataFilter, UIViewDataFilterEF>(context, mapper)
{
    protected override DbSet<UIViewDataFilterEF> GetEntityRepository()
    {
        return _context.UIViewDataFilter;
    }

    /// <summary>
    /// Returns every filter of the view definition through the base GetAllAsync, using a new
    /// default DataQuery rather than one from the caller.
    /// </summary>
    public Task<DataAccessResult<UIViewDataFilter>> GetByViewDefinitionId(Guid viewDefinitionId)
    {
        return GetAllAsync(_context.UIViewDataFilter.Where(e => e.UIViewDefinitionId == viewDefinitionId), new DataQuery());
    }
    
    /// <summary>
    /// Selects only the Value column and gives null when the view definition has no filter; with
    /// several, no ordering picks which one comes first.
    /// </summary>
    public async Task<string?> GetValueByViewDefinitionId(Guid viewDefinitionId)
    {
        return await GetEntityRepository().Where(x => x.UIViewDefinitionId == viewDefinitionId)
            .Select(x => x.Value)
            .FirstOrDefaultAsync();
    }
}
