using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.HardwareScans;
using DomainEntities = Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// CRUD DAO Repository implementation for <see cref="ScanWindowsProcessorEF"/>.
/// </summary>
public class ScanWindowsProcessorDAORepository : CRUDDAORepository<DomainEntities.ScanWindowsProcessor, ScanWindowsProcessorEF>
{
    #region Constructor, Variables

    /// <summary>
    /// Constructor with DbContext injection for accessing the database.
    /// </summary>
    /// <param name="context">DbContext which will be injected.</param>
    /// <param name="mapper">Auto Mapper object, which will be used to map between the entities.</param>
    public ScanWindowsProcessorDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

    /// <inheritdoc cref="BaseDAORepository{TEntity, TEntityEF}.GetEntityRepository"/>
    protected override DbSet<ScanWindowsProcessorEF> GetEntityRepository() => _context.ScanWindowsProcessor;

    #endregion

    #region Custom member functions

    /// <summary>
    /// Retrieves the most recent ScanWindowsProcessor entry for a specific agent based on the latest scan time.
    /// </summary>
    /// <param name="dataQuery">The DataQuery object used for querying and filtering the data.</param>
    /// <param name="agentId">The unique identifier of the agent for which to retrieve the last ScanWindowsProcessor entry.</param>
    /// <returns>A DataAccessResult containing the most recent ScanWindowsProcessor entry for the specified agent.</returns>
    public Task<DataAccessResult<DomainEntities.ScanWindowsProcessor>> GetLastOfAgent(DataQuery dataQuery, Guid agentId)
    {
        // The subquery picks the id of the agent's newest scan. If the agent has no scans,
        // FirstOrDefault yields null in SQL, the comparison never holds and the result is empty
        // rather than an error.
        var queryable = _context.ScanWindowsProcessor
            .Where(x => x.ScanWindowsId == _context.ScanHardware
                .Where(e => e.AgentId == agentId)
                .OrderByDescending(oe => oe.ScanDate)
                .Select(oeId => oeId.Id)
                .FirstOrDefault());

        return base.GetAllAsync(queryable, dataQuery);
    }

    /// <summary>
    /// Retrieves a paginated list of ScanWindowsProcessor entries that match a specific Scan ID, based on the provided DataQuery.
    /// </summary>
    /// <param name="dataQuery">The DataQuery object used for querying and filtering the data.</param>
    /// <param name="scanId">The unique identifier of the Scan for which the ScanWindowsProcessor entries should be retrieved.</param>
    /// <returns>A DataAccessResult containing the paginated list of ScanWindowsProcessor entries that match the specified Scan ID.</returns>
    public Task<DataAccessResult<DomainEntities.ScanWindowsProcessor>> GetByScanId(DataQuery dataQuery, Guid scanId)
    {
        // Returns every entry of the given scan whether or not it is the agent's latest, unlike
        // the other queries here.
        var queryable = _context.ScanWindowsProcessor
            .Where(x => x.ScanWindowsId == scanId);

        return base.GetAllAsync(queryable, dataQuery);
    }

    #endregion

    #region Overrides

    /// <inheritdoc cref="CRUDDAORepository{TEntity, TEntityEF}.GetAllAsync(DataQuery)"/>
    public override Task<DataAccessResult<DomainEntities.ScanWindowsProcessor>> GetAllAsync(DataQuery dataQuery)
    {
        // Grouping by AgentId and taking Max(ScanDate) yields one row per agent, e.g. scans on the
        // 1st and 5th for one agent give only the 5th. These are still queries, so all three steps
        // run as one database statement.
        var latestScanPerAgentQuery = _context.ScanHardware
            .GroupBy(s => s.AgentId)
            .Select(g => new
            {
                AgentId = g.Key,
                ScanDate = g.Max(x => x.ScanDate)
            });

        // Rejoining ScanHardware on (AgentId, ScanDate) turns each agent's latest date back into
        // scan ids. If two scans of one agent share the maximum ScanDate, both ids match and
        // entries of both scans are returned.
        var latestScanIdsQuery = _context.ScanHardware
            .Join(
                latestScanPerAgentQuery,
                s => new { s.AgentId, ScanTime = s.ScanDate },
                scan => new { scan.AgentId, ScanTime = scan.ScanDate },
                (s, scan) => new { s.Id });

        // The inner join keeps only processor entries whose ScanWindowsId is one of the latest
        // scan ids; entries of older scans are dropped.
        var queryable = _context.ScanWindowsProcessor
            .Join(
                latestScanIdsQuery,
                s => s.ScanWindowsId,
                scan => scan.Id,
                (s, scan) => s);

        return base.GetAllAsync(queryable, dataQuery);
    }

    /// <summary>
    /// Retrieves all ScanWindowsProcessor entries filtered by organizational structures.
    /// Only returns entries from the latest scan per agent within the specified organizational structures.
    /// </summary>
    /// <param name="dataQuery">The DataQuery object used for querying and filtering the data.</param>
    /// <param name="filterOrganizationalStructures">List of organizational structure IDs to filter by.</param>
    /// <returns>A DataAccessResult containing all ScanWindowsProcessor entries matching the filter.</returns>
    public Task<DataAccessResult<DomainEntities.ScanWindowsProcessor>> GetByOrganizationStructures(DataQuery dataQuery, List<Guid> filterOrganizationalStructures)
    {
        // The organisational filter runs before grouping, so the latest scan is chosen only among
        // agents inside the listed structures. An empty list matches no scan, so the result is
        // empty. The null-forgiving Value is translated to SQL, where agents without a structure
        // fail the Contains test rather than throwing.
        var latestScanPerAgentQuery = _context.ScanHardware
            .Where(s => filterOrganizationalStructures.Contains(s.Agent.OrganizationalStructureId!.Value))
            .GroupBy(s => s.AgentId)
            .Select(g => new
            {
                AgentId = g.Key,
                ScanDate = g.Max(x => x.ScanDate)
            });

        var latestScanIdsQuery = _context.ScanHardware
            .Join(
                latestScanPerAgentQuery,
                s => new { s.AgentId, ScanTime = s.ScanDate },
                scan => new { scan.AgentId, ScanTime = scan.ScanDate },
                (s, scan) => new { s.Id });

        var queryable = _context.ScanWindowsProcessor
            .Join(
                latestScanIdsQuery,
                s => s.ScanWindowsId,
                scan => scan.Id,
                (s, scan) => s);

        return base.GetAllAsync(queryable, dataQuery);
    }

    /// <inheritdoc cref="CRUDDAORepository{TEntity, TEntityEF}.Exists(Guid)"/>
    public override async Task<bool> Exists(Guid id)
    {
        // Checks existence by Id directly in the database through AnyAsync without loading or
        // mapping the entity.
        return await GetEntityRepository().AnyAsync(x => x.Id == id);
    }

    #endregion
}
