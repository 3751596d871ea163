/*
 * Binds the generic CRUD repository base to the connectivity table. Apart from the context and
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

public class MobileDeviceConnectivityDAORepository(EntityContext context, IMapper mapper)
    : CRUDDAORepository<MobileDeviceConnectivity, MobileDeviceConnectivityEF>(context, mapper)
{
    protected override DbSet<MobileDeviceConnectivityEF> GetEntityRepository()
    {
        return _context.MobileDeviceConnectivity;
    }
}
