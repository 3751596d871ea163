/*
 * Reads Windows operating-system scan records by narrowing EF Core queries on
 * ScanWindowsOperatingSystem to one agent, one scan, a set of organizational structures, or each
 * agent's newest hardware scan. Each query is built without being run and is passed to the base
 * GetAllAsync together with the caller's DataQuery. Operating-system rows link to hardware scans
 * by matching ScanWindowsId against ScanHardware.Id.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.HardwareScans;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class ScanWindowsOperatingSystemDAORepository : CRUDDAORepository<
    ScanWindowsOperatingSystem,
    ScanWindowsOperatingSystemEF>
{
    public ScanWindowsOperatingSystemDAORepository(
        EntityContext context, IMapper mapper) : base(context, mapper) { }

    protected override DbSet<ScanWindowsOperatingSystemEF> GetEntityRepository() =>
        _context.ScanWindowsOperatingSystem;

    public Task<DataAccessResult<ScanWindowsOperatingSystem>>
        GetLastOfAgent(DataQuery dataQuery,
            Guid agentId)
    {
        // The subquery orders this agent's hardware scans newest first and takes the first Id, so
        // only operating-system rows from that one scan match; if two scans share the newest date,
        // just one of them is chosen.
        var lastScans = _context.ScanWindowsOperatingSystem
            .Where(x => x.ScanWindowsId ==
                        _context.ScanHardware
                            .Where(e => e.AgentId == agentId)
                            .OrderByDescending(oe => oe.ScanDate)
                            .Select(oeId => oeId.Id)
                            .FirstOrDefault());

        return base.GetAllAsync(lastScans, dataQuery);
    }

    public Task<DataAccessResult<ScanWindowsOperatingSystem>>
        GetByScanId(DataQuery dataQuery,
            Guid scanId)
    {
        // This returns every operating-system row of the given scan, without checking whether that
        // scan is the agent's latest.
        var lastScans = _context.ScanWindowsOperatingSystem
            .Where(x => x.ScanWindowsId == scanId);

        return base.GetAllAsync(lastScans, dataQuery);
    }

    /// <summary>
    /// If filterOrganizationalStructures is empty, Contains matches nothing and the result is
    /// empty.
    /// </summary>
    public Task<DataAccessResult<ScanWindowsOperatingSystem>>
        GetByOrganizationStructures(DataQuery dataQuery,
            List<Guid> filterOrganizationalStructures)
    {

        // 1. Find latest scans for each Agent based on the provided IDs
        var latestAgentScans = _context.ScanHardware
            .Where(s => filterOrganizationalStructures.Contains(s.Agent.OrganizationalStructureId.Value))
            .GroupBy(s => s.AgentId)
            .Select(g => new
            {
                AgentId = g.Key,
                LatestScanTime = g.Max(x => x.ScanDate)
            });

        // 2. Join with Hardware Scans on both AgentId and scan date
        var latestScans = _context.ScanHardware
            .Join(latestAgentScans,
                s => new { s.AgentId, ScanTime = s.ScanDate },
                scan => new { scan.AgentId, ScanTime = scan.LatestScanTime },
                (s, scan) => new { s.Id });

        // The join is on both AgentId and ScanDate, so two scans of one agent with the same newest
        // date both match, and their operating-system rows are all returned.
        var results = _context.ScanWindowsOperatingSystem
            .Join(latestScans, s => s.ScanWindowsId, scan => scan.Id, (s, scan) => s);

        return base.GetAllAsync(results, dataQuery);
    }

    /// <summary>
    /// This narrows the same latest-scan query as GetByOrganizationStructures to each agent's
    /// newest scan, with no structure filter.
    /// </summary>
    public override Task<DataAccessResult<ScanWindowsOperatingSystem>>
        GetAllAsync(DataQuery dataQuery)
    {
        // 1. Find the latest scan time per Agent
        var latestOSScan = _context.ScanHardware
            .GroupBy(s => s.AgentId)
            .Select(g => new
            {
                AgentId = g.Key,
                LatestScanTime = g.Max(x => x.ScanDate)
            });

        // 2. Join with Hardware Scans on both AgentId and scan date
        var latestScans = _context.ScanHardware
            .Join(latestOSScan,
                s => new { s.AgentId, ScanTime = s.ScanDate },
                scan => new { scan.AgentId, ScanTime = scan.LatestScanTime },
                (s, scan) => new { s.Id });

        var results = _context.ScanWindowsOperatingSystem
            .Join(latestScans, s => s.ScanWindowsId, scan => scan.Id, (s, scan) => s);

        return base.GetAllAsync(results, dataQuery);
    }

    /// <summary>
    /// This checks the operating-system record's own Id, not its ScanWindowsId.
    /// </summary>
    public async override Task<bool> Exists(Guid id)
        => await GetEntityRepository().AnyAsync(x => x.Id == id);
}
