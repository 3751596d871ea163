/*
 * Binds the generic CRUD repository base to the battery-state table. Apart from the context and
 * mapper passed to the base constructor, the only thing this subclass supplies is the DbSet that
 * GetEntityRepository hands to the base.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;

namespace Pelbefen.DataAccess.Core.Repositories;

public class MobileDeviceBatteryStateDAORepository(EntityContext context, IMapper mapper)
    : CRUDDAORepository<MobileDeviceBatteryState, MobileDeviceBatteryStateEF>(context, mapper)
{
    protected override DbSet<MobileDeviceBatteryStateEF> GetEntityRepository()
    {
        return _context.MobileDeviceBatteryState;
    }
}
