/*
 * Repository for UniqueArp records in the UniqueARP DbSet, with one bulk operation that resets the
 * vulnerability score and count on every row through entities tracked by the context.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;

namespace Pelbefen.DataAccess.Core.Repositories;

public class UniqueArpDAORepository : CRUDDAORepository<UniqueArp, UniqueArpEF>
{
    public UniqueArpDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

    protected override DbSet<UniqueArpEF> GetEntityRepository()
    {        
        return _context.UniqueARP;
    }
    
    /// <summary>
    /// Clears vulnerability information for all unique ARP entities.
    /// </summary>   
    /// <returns>A <see cref="Task"/> representing the asynchronous operation.</returns>
    public async Task ClearVulnerabilityInfoForAllAsync() 
    {
        // Loads every row with change tracking on, so the edits below are recorded by the context.
        // No SaveChanges call is made here, so the zeroes reach the database only when the shared
        // context is saved afterwards.
        var allEntities = await GetEntityRepository().ToListAsync();
        
        foreach (var e in allEntities)
        {
            e.VulnerabilityMaxScore = 0;
            e.VulnerabilityCount = 0;
        }
    }
}
