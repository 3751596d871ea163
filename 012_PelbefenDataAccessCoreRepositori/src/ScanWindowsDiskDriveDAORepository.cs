/*
 * Reads Windows disk drive records tied to hardware scans, with EF entities mapped to the domain
 * type through the base CRUD repository. Each query method builds a filter over the disk drive set
 * and hands it, with the caller's DataQuery, to the base GetAllAsync. Most of the query methods
 * narrow results to drives from each agent's newest hardware scan, chosen by ScanDate.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.HardwareScans;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.HardwareScans;
using Pelbefen.Utilities.DataQueries;
using PelbefenDomain = Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

namespace Pelbefen.DataAccess.Core.Repositories;

public class ScanWindowsDiskDriveDAORepository(EntityContext context, IMapper mapper) :
    CRUDDAORepository<PelbefenDomain.ScanWindowsDiskDrive, ScanWindowsDiskDriveEF>(context, mapper)
{
    /// <summary>
    /// Supplies the disk drive set that the base repository and Exists query.
    /// </summary>
    protected override DbSet<ScanWindowsDiskDriveEF> GetEntityRepository() => _context.ScanWindowsDiskDrive;

    public Task<DataAccessResult<PelbefenDomain.ScanWindowsDiskDrive>> GetLastOfAgent(DataQuery dataQuery, Guid agentId)
    {
        // The subquery orders the agent's hardware scans newest first and takes the first Id, so
        // only drives of that one scan match.
        var lastScansOfAgents = _context.ScanWindowsDiskDrive.Where(x =>
                x.ScanWindowsId == _context.ScanHardware.Where(e => e.AgentId == agentId)
                    .OrderByDescending(oe => oe.ScanDate).Select(oeId => oeId.Id)
                    .FirstOrDefault());

        return base.GetAllAsync(lastScansOfAgents, dataQuery);
    }

    public Task<DataAccessResult<PelbefenDomain.ScanWindowsDiskDrive>> GetByScanId(DataQuery dataQuery, Guid scanId)
    {
        // Unlike the other queries, this returns drives of the given scan whether or not it is the
        // agent's latest.
        var scans = _context.ScanWindowsDiskDrive.Where(x => x.ScanWindowsId == scanId);
        return base.GetAllAsync(scans, dataQuery);
    }

    public Task<DataAccessResult<PelbefenDomain.ScanWindowsDiskDrive>> GetByOrganizationStructures(DataQuery dataQuery,
        List<Guid> filterOrganizationalStructures)
    {
        // Keeps scans whose agent belongs to one of the listed structures and finds each agent's
        // newest ScanDate.
        var latestScansPerAgent = _context.ScanHardware
            .Where(s => filterOrganizationalStructures.Contains(s.Agent.OrganizationalStructureId.Value))
            .GroupBy(s => s.AgentId)
            .Select(g => new
            {
                AgentId = g.Key,
                ScanDate = g.Max(x => x.ScanDate)
            });

        // Joining back on agent and date recovers the scan Ids. The key is named ScanTime on both
        // sides because anonymous-type keys only compare equal when names and types match. If an
        // agent has two scans sharing the newest date, both match.
        var latestScans = _context.ScanHardware
            .Join(latestScansPerAgent,
                s => new { s.AgentId, ScanTime = s.ScanDate },
                scan => new { scan.AgentId, ScanTime = scan.ScanDate },
                (s, scan) => new { s.Id });

        // Keeps drives whose ScanWindowsId is one of those latest scan Ids.
        var softwareInventorys = _context.ScanWindowsDiskDrive
            .Join(latestScans,
                s => s.ScanWindowsId,
                scan => scan.Id,
                (s, scan) => s);

        return base.GetAllAsync(softwareInventorys, dataQuery);
    }

    public override Task<DataAccessResult<PelbefenDomain.ScanWindowsDiskDrive>> GetAllAsync(DataQuery dataQuery)
    {
        // Uses the same latest-scan selection as GetByOrganizationStructures, but over every
        // agent, so the inherited unfiltered listing is not used.
        var latestScansPerAgent = _context.ScanHardware
            .GroupBy(s => s.AgentId)
            .Select(g => new
            {
                AgentId = g.Key,
                ScanDate = g.Max(x => x.ScanDate)
            });

        var latestScans = _context.ScanHardware
            .Join(latestScansPerAgent,
                s => new { s.AgentId, ScanTime = s.ScanDate },
                scan => new { scan.AgentId, ScanTime = scan.ScanDate },
                (s, scan) => new { s.Id });

        var softwareInventories = _context.ScanWindowsDiskDrive
            .Join(latestScans,
                s => s.ScanWindowsId,
                scan => scan.Id,
                (s, scan) => s);

        return base.GetAllAsync(softwareInventories, dataQuery);
    }

    public override Task<bool> Exists(Guid id)
    {
        return GetEntityRepository().AnyAsync(x => x.Id == id);
    }
}
