/*
 * Reads video-controller rows of Windows hardware scans through a generic CRUD base that pairs the
 * domain type with its Entity Framework row type. Each query method builds an IQueryable over the
 * context and passes it, with the DataQuery, to the inherited GetAllAsync(query, dataQuery)
 * overload. Most methods keep only controllers belonging to each agent's newest scan, found by
 * grouping ScanHardware by agent and joining back on agent and maximum scan date.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.HardwareScans;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class ScanWindowsVideoControllerDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<ScanWindowsVideoController, ScanWindowsVideoControllerEF>(context, mapper)
    {
        /// <summary>
        /// Supplies the DbSet the base class works against; Exists below also queries through it.
        /// </summary>
        protected override DbSet<ScanWindowsVideoControllerEF> GetEntityRepository()
        {
            return _context.ScanWindowsVideoController;
        }

        public Task<DataAccessResult<ScanWindowsVideoController>> GetLastOfAgent(DataQuery dataQuery, Guid agentId)
        {
            // The nested lookup runs inside the same query and picks the Id of the agent's latest
            // ScanHardware row; if two scans share the latest date, which one is taken is not
            // fixed by the ordering.
            var subquery = _context.ScanWindowsVideoController
                .Where(x => x.ScanWindowsId == _context.ScanHardware.Where(e => e.AgentId == agentId).OrderByDescending(oe => oe.ScanDate).Select(oeId => oeId.Id).FirstOrDefault());

            return GetAllAsync(subquery, dataQuery);


        }



        public Task<DataAccessResult<ScanWindowsVideoController>> GetByScanId(DataQuery dataQuery, Guid scanId)
        {
            var query = _context.ScanWindowsVideoController
                .Where(x => x.ScanWindowsId == scanId)
            ;

            return GetAllAsync(query, dataQuery);
        }

        public Task<DataAccessResult<ScanWindowsVideoController>> GetByOrganizationStructures(DataQuery dataQuery, List<Guid> filterOrganizationalStructures)
        {

            // Only scans of agents whose organizational structure is in the list count; for
            // example, agent A with scans on day 1 and day 3 yields the single pair (A, day 3).
            var newestScans = _context.ScanHardware
                            .Where(s => filterOrganizationalStructures.Contains(s.Agent.OrganizationalStructureId.Value))
                            .GroupBy(s => s.AgentId)
                            .Select(g => new
                            {
                                AgentId = g.Key,
                                ScanDate = g.Max(x => x.ScanDate)
                            });

            // Joining back on both agent and date turns those pairs into scan ids; two scans of
            // one agent with the same maximum date both pass, so controllers of both appear.
            var newestScansId = _context.ScanHardware
                .Join(newestScans,
                    s => new { s.AgentId, ScanTime = s.ScanDate },
                    scan => new { scan.AgentId, ScanTime = scan.ScanDate },
                    (s, scan) => new { s.Id })

            ;

            // The inner join drops controllers whose scan is not among the newest ones.
            var subquery = _context.ScanWindowsVideoController
                    .Join(newestScansId,
                        s => s.ScanWindowsId,
                        scan => scan.Id,
                        (s, scan) => s);

            return GetAllAsync(subquery, dataQuery);
        }

        /// <summary>
        /// Overrides the unfiltered listing so it returns controllers from each agent's newest scan
        /// only, across all agents.
        /// </summary>
        public override Task<DataAccessResult<ScanWindowsVideoController>> GetAllAsync(DataQuery dataQuery)
        {


            // Get newest scan per agent
            var newestScans = _context.ScanHardware
                .GroupBy(s => s.AgentId)
                .Select(g => new
                {
                    AgentId = g.Key,
                    ScanDate = g.Max(p => p.ScanDate)
                });

            var newestScansId = _context.ScanHardware
                .Join(newestScans,
                    s => new { s.AgentId, ScanTime = s.ScanDate },
                    scan => new { scan.AgentId, ScanTime = scan.ScanDate },
                    (s, scan) => new { s.Id })

            ;
            var subquery = _context.ScanWindowsVideoController
                    .Join(newestScansId,
                        s => s.ScanWindowsId,
                        scan => scan.Id,
                        (s, scan) => s);

            return GetAllAsync(subquery, dataQuery);
        }

        /// <summary>
        /// Checks the primary key directly on the DbSet without mapping any row.
        /// </summary>
        public override Task<bool> Exists(Guid id)
        {
            return GetEntityRepository().AnyAsync(x => x.Id == id);
        }
    }
}
