/*
 * Repository for UniquePath domain objects stored as UniquePathEF rows. It adds no queries of its
 * own and only tells the CRUDDAORepository base which DbSet to use, through the
 * GetEntityRepository override.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;

namespace Pelbefen.DataAccess.Core.Repositories;

public class UniquePathDAORepository : CRUDDAORepository<UniquePath, UniquePathEF>
{
    public UniquePathDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

    protected override DbSet<UniquePathEF> GetEntityRepository()
    {        
        return _context.UniquePath;
    }
    
}
