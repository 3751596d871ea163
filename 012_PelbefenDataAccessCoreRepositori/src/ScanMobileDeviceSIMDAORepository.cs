/*
 * Binds the base repository for SIM slot scan entities to the ScanMobileDeviceSIM set of the
 * entity context; it adds no queries of its own.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.Mobile;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class ScanMobileDeviceSIMDAORepository : CRUDDAORepository<ScanMobileDeviceSIM, ScanMobileDeviceSIMEF>
    {
        public ScanMobileDeviceSIMDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        protected override DbSet<ScanMobileDeviceSIMEF> GetEntityRepository()
        {
            // Base methods that call GetEntityRepository work on this set.
            return _context.ScanMobileDeviceSIM;
        }
    }
}
