/*
 * Reads agent task scheduled log rows for a grid and returns them with a total count. Each row is
 * turned into a flat inline DTO that carries the agent's network name in place of the agent
 * entity. The other CRUD work comes from the shared base, which is bound to the
 * AgentTaskScheduledLog set.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Specifications;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog;


namespace Pelbefen.DataAccess.Core.Repositories
{
    public class AgentTaskScheduledLogDAORepository : CRUDDAORepository<AgentTaskScheduledLog, AgentTaskScheduledLogEF>
    {
        public AgentTaskScheduledLogDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<AgentTaskScheduledLogEF> GetEntityRepository()
        {
            return _context.AgentTaskScheduledLog;
        }
        /// <summary>
        /// The DbSet in query is used for two separate database round trips: one reads the rows and
        /// one counts them.
        /// </summary>
        public async Task<DataAccessResult<GetAgentTaskScheduledLogInlineDto>> GetAllForGrid(DataQuery dataQuery)
        {
            var query = GetEntityRepository();
            // ApplyDataQuery shapes the query from the grid request. AsNoTracking keeps these
            // read-only rows out of the change tracker. The Select runs as part of the query, so
            // only the listed columns and the joined Agent.NetworkName are read.
            var result = new DataAccessResult<GetAgentTaskScheduledLogInlineDto>(await query.ApplyDataQuery(dataQuery)
                .AsNoTracking()
                .Select(x => new GetAgentTaskScheduledLogInlineDto()
                {
                    Id = x.Id,
                    AgentId = x.AgentId,
                    AgentTaskScheduledId = x.AgentTaskScheduledId,

                    AgentName = x.Agent.NetworkName,
                    Status = x.Status
                }).ToListAsync());

            // The count uses only the request's filters, not the full data query, so it covers all
            // rows that match those filters even if ApplyDataQuery narrows the list. When
            // DataSourceRequest is null, null filters are passed to ApplyFilter.
            result.SetTotalCount(await query.ApplyFilter(dataQuery.DataSourceRequest?.Filters).CountAsync());

            return result;
        }
    }
}
