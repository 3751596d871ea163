/*
 * Reads Windows network adapter rows recorded by hardware scans and maps them, through the base
 * CRUD repository, to domain objects. Each query method first builds a LINQ query that narrows the
 * adapters to particular scans, then passes it with the caller's DataQuery to the base GetAllAsync
 * overload. Most methods narrow to each agent's latest scan: they group ScanHardware by AgentId,
 * take the maximum ScanDate, and join back on agent and date to recover the scan Id.
 */
using AutoMapper;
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
using System.Linq.Dynamic.Core;
using System.Text.Json;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class ScanWindowsNetworkAdapterDAORepository : CRUDDAORepository<ScanWindowsNetworkAdapter, ScanWindowsNetworkAdapterEF>
    {
        public ScanWindowsNetworkAdapterDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Supplies the adapter table that the base class queries for its generic operations.
        /// </summary>
        protected override DbSet<ScanWindowsNetworkAdapterEF> GetEntityRepository() => _context.ScanWindowsNetworkAdapter;

        public Task<DataAccessResult<ScanWindowsNetworkAdapter>> GetLastOfAgent(DataQuery dataQuery, Guid agentId)
        {
            // The subquery orders this agent's scans newest first and takes the first Id, so only
            // adapters of the agent's most recent scan remain; it is evaluated inside the database
            // query for each adapter row.
            var oldestNetworkAdaptersOfAgent = GetEntityRepository().Where(x => _context.ScanHardware.Where(e => e.AgentId == agentId).OrderByDescending(oe => oe.ScanDate)
                                                                           .Select(oeId => oeId.Id).FirstOrDefault() == x.ScanWindowsId);

            return GetAllAsync(oldestNetworkAdaptersOfAgent, dataQuery);
        }

        public Task<DataAccessResult<ScanWindowsNetworkAdapter>> GetByScanId(DataQuery dataQuery, Guid scanId)
        {
            // Takes the adapters of one scan directly, with no check of which agent owns it or how
            // recent it is.
            var networkAdapterWithId = _context.ScanWindowsNetworkAdapter.Where(x => x.ScanWindowsId == scanId);
            return GetAllAsync(networkAdapterWithId, dataQuery);
        }

        public Task<DataAccessResult<ScanWindowsNetworkAdapter>> GetByOrganizationStructures(DataQuery dataQuery, List<Guid> filterOrganizationalStructures)
        {
            // Only agents in the given structures are grouped, and the join below matches against
            // these groups, so the filter reaches the result even though hardwares is unfiltered.
            var groupedHardware = _context.ScanHardware.Where(s => filterOrganizationalStructures.Contains(s.Agent.OrganizationalStructureId!.Value))
               .GroupBy(s => s.AgentId).Select(g => new
               {
                   AgentId = g.Key,
                   ScanTime = g.Max(x => x.ScanDate)
               });

            var hardwares = _context.ScanHardware.Select(s => new
            {
                Id = s.Id,
                AgentId = s.AgentId,
                ScanTime = s.ScanDate
            });

            // Example: an agent scanned at 10:00 and 12:00 yields the group (agent, 12:00), so
            // only the 12:00 scan's Id survives; two scans sharing the maximum date would both
            // survive.
            var latestScans = hardwares
               .Join(groupedHardware, s => new { s.AgentId, s.ScanTime }, scan => new { scan.AgentId, scan.ScanTime },
               (s, scan) => new { s.Id });

            var result = _context.ScanWindowsNetworkAdapter
                .Join(latestScans, s => s.ScanWindowsId, scan => scan.Id, (s, scan) => s);

            return GetAllAsync(result, dataQuery);
        }

        public override Task<DataAccessResult<ScanWindowsNetworkAdapter>> GetAllAsync(DataQuery dataQuery)
        {
            // The list query carries no agent filter here, so the newest scan of every agent is
            // used.
            var groupedHardware = _context.ScanHardware
                .GroupBy(s => s.AgentId).Select(g => new
                {
                    AgentId = g.Key,
                    ScanTime = g.Max(x => x.ScanDate)
                });

            var hardwares = _context.ScanHardware.Select(s => new
            {
                Id = s.Id,
                AgentId = s.AgentId,
                ScanTime = s.ScanDate
            });

            var latestScans = hardwares
                .Join(groupedHardware, s => new { s.AgentId, s.ScanTime }, scan => new { scan.AgentId, scan.ScanTime },
                (s, scan) => new { s.Id });

            var result = _context.ScanWindowsNetworkAdapter
                .Join(latestScans, s => s.ScanWindowsId, scan => scan.Id, (s, scan) => s);

            return GetAllAsync(result, dataQuery);
        }

        public override Task<bool> Exists(Guid id)
        {
            // Checks the adapter table directly by primary key.
            return GetEntityRepository().AnyAsync(x => x.Id == id);
        }
    }
}
