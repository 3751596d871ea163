/*
 * Reads dashboards and widgets through the shared CRUD base: each lookup narrows the context's
 * Dashboard set with Where clauses and passes the query with a DataQuery to the base GetAllAsync
 * or GetAsync, which build the DataAccessResult. A UserIdentityId marks a dashboard owned by one
 * user, while rows without one are shared and split further by the IsUser and IsAgent flags. Most
 * filters add the module only when it has a value, but always compare SystemTypeCode or
 * DefaultCode, null included.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Dashboards;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Threading.Tasks;


namespace Pelbefen.DataAccess.Core.Repositories
{
    public class DashboardDAORepository : CRUDDAORepository<Dashboard, DashboardEF>
    {
        public DashboardDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        protected override DbSet<DashboardEF> GetEntityRepository()
        {
            return _context.Dashboard;
        }

        /// <summary>
        /// Starts from a no-tracking query so the context does not track the loaded row, then
        /// passes it with id and dataQuery to the base GetAsync.
        /// </summary>
        public Task<DataAccessResult<Dashboard>> GetAsyncAsNoTracking(Guid id, DataQuery dataQuery)
        {
            var query = _context.Dashboard.AsNoTracking<DashboardEF>();
            return base.GetAsync(query, id, dataQuery);
        }

        public async Task<DataAccessResult<DashboardWidget>> GetWidgetAsync(Guid id)
        {
            // Include loads the widget's Definition in the same query so the mapped
            // DashboardWidget carries it.
            var item = await _context.DashboardWidget.Include(c => c.Definition).FirstOrDefaultAsync(c => c.Id == id);
            var result = item != null ? mapper.Map<DashboardWidget>(item) : null;
            // When no widget matches, the list still holds one element, which is null, so a miss
            // shows in the element and not in the count.
            return new DataAccessResult<DashboardWidget>(new[] { result }.ToList());
        }

        public Task<DataAccessResult<Dashboard>> GetAllForUserIdentity(Guid userIdentityId, MHModule? module, Guid? systemTypeCode, DataQuery dataQuery)
        {
            // Only dashboards owned by this user; module narrows them only when set, while
            // systemTypeCode is compared even when null, so a null argument matches rows whose
            // code is null.
            var query = _context.Dashboard.Where(c => c.UserIdentityId == userIdentityId);
            if (module.HasValue)
                query = query.Where(c => c.Module == module);
            query = query.Where(c => c.SystemTypeCode == systemTypeCode);
            return GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// The module filter is applied even when module is null, which then selects dashboards
        /// with no module.
        /// </summary>
        public Task<DataAccessResult<Dashboard>> GetAllForModule(MHModule? module, DataQuery dataQuery)
        {
            var query = _context.Dashboard.Where(c => c.Module == module);
            return GetAllAsync(query, dataQuery);
        }

        public Task<DataAccessResult<Dashboard>> GetAllDefaultAndForUserIdentity(Guid userIdentityId, MHModule? module, Guid? systemTypeCode, DataQuery dataQuery)
        {
            // The user's own dashboards plus every unowned one: for user A this returns A's rows
            // and shared rows but none owned by user B.
            var query = _context.Dashboard.Where(c => c.UserIdentityId == userIdentityId || c.UserIdentityId == null);
            if (module.HasValue)
                query = query.Where(c => c.Module == module);
            query = query.Where(c => c.SystemTypeCode == systemTypeCode);
            return GetAllAsync(query, dataQuery);
        }

        public Task<DataAccessResult<Dashboard>> GetAllPublic(MHModule? module, Guid? systemTypeCode, DataQuery dataQuery)
        {
            // Every unowned dashboard, whatever its IsUser or IsAgent flags.
            var query = _context.Dashboard.Where(c => c.UserIdentityId == null);
            if (module.HasValue)
                query = query.Where(c => c.Module == module);
            query = query.Where(c => c.SystemTypeCode == systemTypeCode);
            return GetAllAsync(query, dataQuery);
        }

        public Task<DataAccessResult<Dashboard>> GetAllForUser(MHModule? module, Guid? systemTypeCode, DataQuery dataQuery)
        {
            // Shared dashboards flagged IsUser; owned rows are left out even when flagged.
            var query = _context.Dashboard.Where(c => c.IsUser && !c.UserIdentityId.HasValue);
            if (module.HasValue)
                query = query.Where(c => c.Module == module);
            query = query.Where(c => c.SystemTypeCode == systemTypeCode);
            return GetAllAsync(query, dataQuery);
        }

        public Task<DataAccessResult<Dashboard>> GetTemplateByDefaultCode(Guid? defaultCode, bool isAgent)
        {
            // isAgent must match exactly, so false selects only non-agent rows, and a new default
            // DataQuery is used because the caller supplies none.
            var query = _context.Dashboard.Where(c => !c.UserIdentityId.HasValue && c.DefaultCode == defaultCode && c.IsAgent == isAgent);
            return GetAllAsync(query, new DataQuery());
        }

        public Task<DataAccessResult<Dashboard>> GetAllForUserByDefaultCode(MHModule? module, Guid? defaultCode, DataQuery dataQuery)
        {
            var query = _context.Dashboard.Where(c => c.IsUser && !c.UserIdentityId.HasValue);
            if (module.HasValue)
                query = query.Where(c => c.Module == module);
            query = query.Where(c => c.DefaultCode == defaultCode);
            return GetAllAsync(query, dataQuery);
        }

        public Task<DataAccessResult<Dashboard>> GetAllByDefaultCode(MHModule? module, Guid? defaultCode, DataQuery dataQuery)
        {
            // Shared rows flagged neither agent nor user, the counterpart of the user and agent
            // lookups by default code.
            var query = _context.Dashboard.Where(c => c.IsAgent == false && c.IsUser == false && !c.UserIdentityId.HasValue);
            if (module.HasValue)
                query = query.Where(c => c.Module == module);
            query = query.Where(c => c.DefaultCode == defaultCode);
            return GetAllAsync(query, dataQuery);
        }

        public Task<DataAccessResult<Dashboard>> GetAllForAgent(MHModule? module, Guid? systemTypeCode, DataQuery dataQuery)
        {
            var query = _context.Dashboard.Where(c => c.IsAgent && !c.UserIdentityId.HasValue);
            if (module.HasValue)
                query = query.Where(c => c.Module == module);
            query = query.Where(c => c.SystemTypeCode == systemTypeCode);
            return GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// defaultCode is non-nullable here, so this lookup never selects rows whose DefaultCode is
        /// null.
        /// </summary>
        public Task<DataAccessResult<Dashboard>> GetAllForAgentByDefaultCode(MHModule? module, Guid defaultCode, DataQuery dataQuery)
        {
            var query = _context.Dashboard.Where(c => c.IsAgent && !c.UserIdentityId.HasValue);
            if (module.HasValue)
                query = query.Where(c => c.Module == module);
            query = query.Where(c => c.DefaultCode == defaultCode);
            return GetAllAsync(query, dataQuery);
        }

        public Task<DataAccessResult<Dashboard>> GetAllWithUserByDefaultCode(Guid? defaultCode, DataQuery dataQuery)
        {
            // Only owned rows with this DefaultCode, the opposite of the shared-row filters above.
            var query = _context.Dashboard.Where(c => c.DefaultCode == defaultCode && c.UserIdentityId != null);
            return GetAllAsync(query, dataQuery);
        }

        public Task<DataAccessResult<Dashboard>> GetAllWithUserBySystemTypeCode(Guid? systemTypeCode, DataQuery dataQuery)
        {
            // Same as above, keyed on SystemTypeCode.
            var query = _context.Dashboard.Where(c => c.SystemTypeCode == systemTypeCode && c.UserIdentityId != null);
            return GetAllAsync(query, dataQuery);
        }
    }
}
