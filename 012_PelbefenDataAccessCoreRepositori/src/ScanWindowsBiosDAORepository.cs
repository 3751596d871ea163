/*
 * Repository reading and checking stored Windows BIOS scan rows. Each BIOS row points to a
 * hardware scan through ScanWindowsId. The lookups build a query over that link: by one scan id,
 * by the newest scan of one agent, or by the newest scan of every agent, optionally limited to
 * organizational structures. Each query is composed without running it and is passed with the
 * caller's DataQuery to the base GetAllAsync overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.HardwareScans;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Storage uses ScanWindowsBiosEF rows and callers get ScanWindowsBios results, with the
    /// injected mapper passed to the base class.
    /// </summary>
    public class ScanWindowsBiosDAORepository : CRUDDAORepository<ScanWindowsBios, ScanWindowsBiosEF>
    {

        public ScanWindowsBiosDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The base CRUD methods, and Exists below, work on the ScanWindowsBios set this returns.
        /// </summary>
        protected override DbSet<ScanWindowsBiosEF> GetEntityRepository()
        {
            return _context.ScanWindowsBios;
        }

        public Task<DataAccessResult<ScanWindowsBios>> GetLastOfAgent (DataQuery dataQuery, Guid agentId)
        {

            // The subquery sorts the agent's hardware scans by ScanDate, newest first, and keeps
            // the Id of the first one, so only that single scan's BIOS rows match; if two scans
            // share the newest date, only one of them is used.
            var query = _context.ScanWindowsBios.Where(x =>
            x.ScanWindowsId == _context.ScanHardware.Where(e => e.AgentId == agentId).OrderByDescending(oe => oe.ScanDate).Select(oeId => oeId.Id).FirstOrDefault());


            return base.GetAllAsync(query, dataQuery);
        }
        public Task<DataAccessResult<ScanWindowsBios>> GetByScanId (DataQuery dataQuery, Guid scanId)
        {

            var query = _context.ScanWindowsBios.Where(x => x.ScanWindowsId == scanId);


            return base.GetAllAsync(query, dataQuery);
        }
        public Task<DataAccessResult<ScanWindowsBios>> GetByOrganizationStructures (DataQuery dataQuery, List<Guid> filterOrganizationalStructures)
        {

            // EF translates Contains on the list into an IN filter; rows whose agent has a null
            // OrganizationalStructureId hit .Value inside that expression.
            var lastScans = _context.ScanHardware.Where(s => filterOrganizationalStructures.Contains(s.Agent.OrganizationalStructureId.Value))
            .GroupBy(s => s.AgentId)
            .Select(g => new { AgentId = g.Key, ScanDate = g.Max(x => x.ScanDate) });

            // Get each agent's most recent scan based on agentId and its time.
            var recentScans = _context.ScanHardware
                .Join(lastScans,
                    s => new { s.AgentId, ScanTime = s.ScanDate },
                    scan => new { scan.AgentId, ScanTime = scan.ScanDate },
                    (s, scan) => new { s.Id });

            // Join with ScanWindowsBios to keep only the BIOS rows of those scans
            var query = _context.ScanWindowsBios
                .Join(recentScans,
                    s => s.ScanWindowsId,
                    scan => scan.Id,
                    (s, scan) => s);

            // If an agent has two scans with the same maximum ScanDate, both match the join, so
            // BIOS rows from both scans are returned.
            return base.GetAllAsync(query, dataQuery);
        }


        /// <summary>
        /// Same newest-scan-per-agent query as GetByOrganizationStructures but over all agents, so
        /// the plain GetAllAsync never returns BIOS rows from an agent's older scans.
        /// </summary>
        public override Task<DataAccessResult<ScanWindowsBios>> GetAllAsync(DataQuery dataQuery)
        {

            var lastScans = _context.ScanHardware
            .GroupBy(s => s.AgentId)
            .Select(g => new { AgentId = g.Key, ScanDate = g.Max(x => x.ScanDate) });

            // Get each agent's most recent scan based on agentId and its time.
            var recentScans = _context.ScanHardware
                .Join(lastScans,
                    s => new { s.AgentId, ScanTime = s.ScanDate },
                    scan => new { scan.AgentId, ScanTime = scan.ScanDate },
                    (s, scan) => new { s.Id });

            // Join with ScanWindowsBios to keep only the BIOS rows of those scans
            var query = _context.ScanWindowsBios
                .Join(recentScans,
                    s => s.ScanWindowsId,
                    scan => scan.Id,
                    (s, scan) => s);



            return base.GetAllAsync(query, dataQuery);
        }


        public override Task<bool> Exists(Guid id)
        {
            // Checks the BIOS row's own Id, not ScanWindowsId.
            return GetEntityRepository().AnyAsync(x => x.Id == id);
        }

    }
}
