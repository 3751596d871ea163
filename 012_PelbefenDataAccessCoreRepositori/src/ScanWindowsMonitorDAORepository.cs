using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.HardwareScans;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.HardwareScans;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Repository für den Zugriff auf Windows-Monitor-Scan-Daten.
/// Erbt von der CRUD-DAO-Basisklasse und stellt spezialisierte Methoden
/// für Windows-Bildschirm-Scans bereit.
/// </summary>
public class ScanWindowsMonitorDAORepository : CRUDDAORepository<ScanWindowsMonitor, ScanWindowsMonitorEF>
{
  /// <summary>
  /// Initialisiert eine neue Instanz des <see cref="ScanWindowsMonitorDAORepository"/>.
  /// </summary>
  /// <param name="context">Der Datenbankkontext.</param>
  /// <param name="mapper">Der AutoMapper für die Domäne-Konvertierung.</param>
  public ScanWindowsMonitorDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
  {
  }

  /// <inheritdoc/>
  protected override Microsoft.EntityFrameworkCore.DbSet<ScanWindowsMonitorEF> GetEntityRepository()
  {
    return _context.ScanWindowsMonitor;
  }

  /// <summary>
  /// Ruft den letzten Windows-Bildschirm-Scan für einen bestimmten Agenten ab.
  /// Sortiert nach Scandatum absteigend und holt den ersten Eintrag.
  /// </summary>
  /// <param name="dataQuery">Die Abfrageparameter.</param>
  /// <param name="agentId">Der eindeutige Identifikator des Agenten.</param>
  /// <returns>Ein <see cref="DataAccessResult{ScanWindowsMonitor}"/> mit dem letzten Windows-Monitor-Scan.</returns>
  public Task<DataAccessResult<ScanWindowsMonitor>> GetLastOfAgent(DataQuery dataQuery, Guid agentId)
  {
    // The subquery picks the Id of the agent's newest hardware scan and compares it with
    // ScanWindowsId. If the agent has no scan, FirstOrDefault gives no Id, so nothing matches and
    // the result is empty.
    var query = _context.ScanWindowsMonitor.Where(x => x.ScanWindowsId == _context.ScanHardware.Where(e => e.AgentId == agentId).OrderByDescending(oe => oe.ScanDate).Select(oeId => oeId.Id).FirstOrDefault());
    return base.GetAllAsync(query, dataQuery);
  }

  /// <summary>
  /// Ruft Windows-Bildschirm-Scans basierend auf ihrer Scan-IDs ab.
  /// </summary>
  /// <param name="dataQuery">Die Abfrageparameter.</param>
  /// <param name="scanId">Die eindeutige Scan-ID.</param>
  /// <returns>Ein <see cref="DataAccessResult{ScanWindowsMonitor}"/> mit den passenden Windows-Monitor-Scans.</returns>
  public Task<DataAccessResult<ScanWindowsMonitor>> GetByScanId(DataQuery dataQuery, Guid scanId)
  {
    // Returns the monitors of exactly this scan, whether it is the newest or not; an unknown Id
    // yields an empty result.
    var query = _context.ScanWindowsMonitor.Where(x => x.ScanWindowsId == scanId);
    return base.GetAllAsync(query, dataQuery);
  }

  /// <summary>
  /// Ruft die Windows-Bildschirm-Scans für mehrere Organisationsstrukturen ab.
  /// Nutzt Gruppierung und Join zum Abrufen der neuesten Scans pro Agent.
  /// </summary>
  /// <param name="dataQuery">Die Abfrageparameter.</param>
  /// <param name="filterOrganizationalStructures">Liste der Organisationsstruktur-IDs.</param>
  /// <returns>Ein <see cref="DataAccessResult{ScanWindowsMonitor}"/> mit den passenden Windows-Monitor-Scans.</returns>
  public Task<DataAccessResult<ScanWindowsMonitor>> GetByOrganizationStructures(DataQuery dataQuery, List<Guid> filterOrganizationalStructures)
  {
    // Agents whose OrganizationalStructureId is null never match the filter. The grouping yields
    // one row per agent with its newest scan date, for example scans at 08:00 and 10:00 give
    // 10:00.
    var latestScans = _context.ScanHardware
        .Where(s => filterOrganizationalStructures.Contains(s.Agent.OrganizationalStructureId.Value))
        .GroupBy(s => s.AgentId)
        .Select(g => new
        {
          AgentId = g.Key,
          ScanDate = g.Max(x => x.ScanDate)
        });

    // Rejoins ScanHardware on agent and exact scan date to recover the scan Id, which the grouping
    // cannot carry. If two scans of one agent share the newest date, both Ids pass and monitors of
    // both scans are returned.
    var fullScans = _context.ScanHardware
        .Join(latestScans,
            s => new
            {
              s.AgentId,
              ScanTime = s.ScanDate
            },
            scan => new
            {
              scan.AgentId,
              ScanTime = scan.ScanDate
            },
            (s, scan) => new
            {
              s.Id
            });


    // Each monitor row is joined to a hardware scan Id from fullScans, so only monitors of the
    // newest scan of each agent in the given units are returned. An empty filter list matches no
    // scans and yields an empty result.
    var query = _context.ScanWindowsMonitor
        .Join(fullScans,
            s => s.ScanWindowsId,
            scan => scan.Id,
            (s, scan) => s);


    return base.GetAllAsync(query, dataQuery);
  }

  /// <summary>
  /// Überschreibt die Basismethode, um nur die letzten Scans zurückzugeben
  /// (der neueste Hardware-Scan pro Agent).
  /// </summary>
  /// <param name="dataQuery">Die Abfrageparameter.</param>
  /// <returns>Ein <see cref="DataAccessResult{ScanWindowsMonitor}"/> mit den letzten Monitor-Scans.</returns>
  public override Task<DataAccessResult<ScanWindowsMonitor>> GetAllAsync(DataQuery dataQuery)
  {
    var latestScans = _context.ScanHardware
        .GroupBy(s => s.AgentId)
        .Select(g => new
        {
          AgentId = g.Key,
          ScanDate = g.Max(p => p.ScanDate)
        });

    // Ties on the newest scan date of one agent let several scan Ids through, as in
    // GetByOrganizationStructures.
    var fullScans = _context.ScanHardware
        .Join(latestScans,
            s => new
            {
              s.AgentId,
              ScanTime = s.ScanDate
            },
            scan => new
            {
              scan.AgentId,
              ScanTime = scan.ScanDate
            },
            (s, scan) => new
            {
              s.Id
            });


    // Same newest-scan-per-agent restriction as GetByOrganizationStructures but across all agents,
    // so monitors of older scans are never returned by this override.
    var query = _context.ScanWindowsMonitor
        .Join(fullScans,
            s => s.ScanWindowsId,
            scan => scan.Id,
            (s, scan) => s);


    return base.GetAllAsync(query, dataQuery);
  }

  /// <summary>
  /// Prüft, ob ein Windows-Monitor-Scan mit der angegebenen ID existiert.
  /// </summary>
  /// <param name="id">Die eindeutige ID des Windows-Monitor-Scans.</param>
  /// <returns>True, wenn der Scan existiert; false sonst.</returns>
  public override Task<bool> Exists(Guid id)
  {
    // Checks the monitor table itself and ignores the newest-scan restriction of GetAllAsync, so a
    // monitor of an older scan still counts as existing.
    return GetEntityRepository().AnyAsync(x => x.Id == id);
  }
}
