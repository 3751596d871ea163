/*
 * Gives the shared CRUD base its contract-party rows and adds RemoveAll, which loads every party
 * of one contract and marks them all for deletion together.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;

public class CRUContractPartyDAORepository : CRUDDAORepository<CRUContractParty, CRUContractPartyEF>
{
    public CRUContractPartyDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

    protected override DbSet<CRUContractPartyEF> GetEntityRepository()
    {
        return _context.CRUContractParty;
    }

    public async Task RemoveAll(Guid contractId)
    {
        // Rows are only marked for removal on the context here and go when its changes are saved;
        // a contract with no parties marks nothing.
        var items = await GetEntityRepository().Where(x => x.CRUContractId == contractId).ToListAsync();
        GetEntityRepository().RemoveRange(items);
    }
}
