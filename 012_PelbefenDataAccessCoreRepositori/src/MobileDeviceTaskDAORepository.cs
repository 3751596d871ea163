/*
 * Reads and stores mobile device tasks through the shared CRUD base, which gets its EF set from
 * GetEntityRepository. The list method builds a filtered, newest-first task query and hands it
 * with the request to the base GetAllAsync.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class MobileDeviceTaskDAORepository : CRUDDAORepository<MobileDeviceTask, MobileDeviceTaskEF>
    {
        public MobileDeviceTaskDAORepository(EntityContext context, IMapper mapper)
            : base(context, mapper) { }

        protected override DbSet<MobileDeviceTaskEF> GetEntityRepository() =>
            _context.MobileDeviceTask;

        public async Task<DataAccessResult<MobileDeviceTask>> GetAllAsync
            (GetMobileDeviceTaskListQuery dataQuery)
        {
            // RequestedBy is loaded with each task. AsQueryable types the variable as a plain
            // IQueryable so the Where results below can be assigned back to it.
            var query = _context.MobileDeviceTask
                .Include(x => x.RequestedBy).AsQueryable();

            // Each filter applies only when its value is set, so a query with neither returns
            // tasks of every agent and status.
            if (dataQuery.AgentId.HasValue)
                query = query.Where(x => x.AgentId == dataQuery.AgentId);

            if (dataQuery.Status.HasValue)
                query = query.Where(x => x.Status == dataQuery.Status);

            query = query.OrderByDescending(x => x.CreatedDate);

            return await base.GetAllAsync(query, dataQuery);
        }
    }
}
