/*
 * Repository for UniqueFile domain objects stored as UniqueFileEF rows. It adds no queries of its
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

public class UniqueFileDAORepository : CRUDDAORepository<UniqueFile, UniqueFileEF>
{
    public UniqueFileDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

    protected override DbSet<UniqueFileEF> GetEntityRepository()
    {        
        return _context.UniqueFile;
    }
    
}
