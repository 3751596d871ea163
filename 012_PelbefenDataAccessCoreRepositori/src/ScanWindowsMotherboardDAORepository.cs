/*
 * Reads the motherboard rows of Windows hardware scans, mostly narrowed to each agent's most
 * recent scan. Each query method only composes an IQueryable over the context's
 * ScanWindowsMotherboard and ScanHardware sets and passes it to the base GetAllAsync overload with
 * the DataQuery, where it runs. The most recent scan is found by ScanDate, either by taking the
 * top scan id of one agent or by joining scans back to each agent's maximum date.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.HardwareScans;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.HardwareScans;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class ScanWindowsMotherboardDAORepository : CRUDDAORepository<ScanWindowsMotherboard, ScanWindowsMotherboardEF>
    {
        public ScanWindowsMotherboardDAORepository(EntityContext context, IMapper mapper)
            : base(context, mapper) { }

        /// <summary>
        /// Returns the Motherboard entries of the Latest Hardware Scan of the Agent
        /// </summary>
        public Task<DataAccessResult<ScanWindowsMotherboard>> GetLastOfAgent(DataQuery dataQuery, Guid agentId)
        {

            // The inner subquery orders the agent's scans by ScanDate descending and keeps the
            // first id, so only rows whose ScanWindowsId equals that one scan id are returned.
            var query = _context.ScanWindowsMotherboard.Where(x => x.ScanWindowsId == _context.ScanHardware.Where(e => e.AgentId == agentId).OrderByDescending(oe => oe.ScanDate).Select(oeId => oeId.Id).FirstOrDefault());

            return base.GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// Returns Windows Motherboard Scans By Scan Id
        /// </summary>
        public Task<DataAccessResult<ScanWindowsMotherboard>> GetByScanId(DataQuery dataQuery, Guid scanId)
        {
            var query = _context.ScanWindowsMotherboard.Where(x => x.ScanWindowsId == scanId);
            return base.GetAllAsync(query, dataQuery);
        }



        /// <summary>
        /// Returns Latest Windows Motherboard Scans By Organizational Structure Ids
        /// </summary>
        public Task<DataAccessResult<ScanWindowsMotherboard>> GetByOrganizationStructures(DataQuery dataQuery, List<Guid> filterOrganizationalStructures)
        {
            // Finds the latest ScanDate per agent, but only for scans whose agent's organizational
            // structure id is in the given list.
            var latestScanDates = _context.ScanHardware
                .Where(s => filterOrganizationalStructures.Contains(s.Agent.OrganizationalStructureId.Value))
                .GroupBy(s => s.AgentId)
                .Select(g => new
                {
                    AgentId = g.Key,
                    ScanDate = g.Max(x => x.ScanDate)
                });
            // Joining on both agent and date turns each maximum back into scan ids; an agent with
            // scans at times 10 and 12 keeps only the scan at 12, while two scans sharing the
            // maximum time both survive.
            var latestScans = _context.ScanHardware
                .Join(latestScanDates,
                    s => new { s.AgentId, ScanTime = s.ScanDate },
                    scan => new { scan.AgentId, ScanTime = scan.ScanDate },
                    (s, scan) => new { s.Id });
            // The inner join keeps only motherboard rows that belong to one of those latest scan
            // ids.
            var query = _context.ScanWindowsMotherboard
                .Join(latestScans,
                    s => s.ScanWindowsId,
                    scan => scan.Id,
                    (s, scan) => s);

            return base.GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// Returns Latest Windows Motherboard Scans
        /// </summary>
        public override Task<DataAccessResult<ScanWindowsMotherboard>> GetAllAsync(DataQuery dataQuery)
        {
            // Same three-step latest-scan query as the organizational-structure lookup, but over
            // every agent's scans.
            var latestScanDates = _context.ScanHardware
                .GroupBy(s => s.AgentId)
                .Select(g => new
                {
                    AgentId = g.Key,
                    ScanDate = g.Max(x => x.ScanDate)
                });
            var latestScans = _context.ScanHardware
                .Join(latestScanDates,
                    s => new { s.AgentId, ScanTime = s.ScanDate },
                    scan => new { scan.AgentId, ScanTime = scan.ScanDate },
                    (s, scan) => new { s.Id });
            var query = _context.ScanWindowsMotherboard
                .Join(latestScans,
                    s => s.ScanWindowsId,
                    scan => scan.Id,
                    (s, scan) => s);

            return base.GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// Supplies the set that the inherited CRUD operations read and write.
        /// </summary>
        protected override DbSet<ScanWindowsMotherboardEF> GetEntityRepository()
        {
            return _context.ScanWindowsMotherboard;
        }

        public override Task<bool> Exists(Guid id)
        {
            var query = GetEntityRepository();
            // Resolved in the database as a single existence check on the primary key, without
            // loading the entity.
            return query.AnyAsync(x => x.Id == id);
        }
    }
}
