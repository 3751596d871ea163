/*
 * Gives CRUD access to the relation rows that tie a physical inventory to location structures. It
 * only points the shared base repository at the relation set and adds no queries of its own.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.PhysicalInventory;
using Pelbefen.Domain.Entities.PhysicalInventory;

namespace Pelbefen.DataAccess.Core.Repositories.PhysicalInventory
{
    public class PhysicalInventoryRelationRepository(EntityContext context, IMapper mapper) : CRUDDAORepository<PhysicalInventoryRelation, PhysicalInventoryRelationEF>(context, mapper)
    {
        protected override DbSet<PhysicalInventoryRelationEF> GetEntityRepository()
        {
            return _context.PhysicalInventoryRelation;
        }
    }
}
