/*
 * Connects PhysicalInventoryTeamWorker domain objects to their PhysicalInventoryTeamWorkerEF rows;
 * the constructor hands the EntityContext and AutoMapper mapper to CRUDDAORepository, and the
 * override chooses the table.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.PhysicalInventory;
using Pelbefen.Domain.Entities.PhysicalInventory;
namespace Pelbefen.DataAccess.Core.Repositories.PhysicalInventory;

public class PhysicalInventoryTeamWorkerRepository : CRUDDAORepository<PhysicalInventoryTeamWorker, PhysicalInventoryTeamWorkerEF>
{
    public PhysicalInventoryTeamWorkerRepository(EntityContext context, IMapper mapper)
        : base(context, mapper) { }

    protected override DbSet<PhysicalInventoryTeamWorkerEF> GetEntityRepository()
    {
        // Returns the PhysicalInventoryTeamWorker set of the same injected context given to the
        // base class.
        return _context.PhysicalInventoryTeamWorker;
    }
}
