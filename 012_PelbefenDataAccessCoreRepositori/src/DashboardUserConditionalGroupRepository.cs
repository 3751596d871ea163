/*
 * Repository for dashboard conditional groups on the shared CRUD base, adding one lookup that
 * fetches all groups of a single dashboard as an untracked query passed to the base GetAllAsync.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Dashboards;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class DashboardUserConditionalGroupRepository : CRUDDAORepository<DashboardUserConditionalGroup, DashboardUserConditionalGroupEF>
    {
        public DashboardUserConditionalGroupRepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        protected override DbSet<DashboardUserConditionalGroupEF> GetEntityRepository()
        {
            return _context.DashboardUserConditionalGroups;
        }

        public Task<DataAccessResult<DashboardUserConditionalGroup>> GetAllForDashboardAsync(Guid dashboardId)
        {
            // AsNoTracking keeps the loaded groups out of the change tracker, and a new default
            // DataQuery is used because the method takes none from its caller.
            var query = GetEntityRepository().Where(d => d.DashboardId == dashboardId).AsNoTracking();
            return base.GetAllAsync(query, new DataQuery());
        }
    }
}
