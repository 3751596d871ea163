using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.HardwareScans;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace Pelbefen.DataAccess.Core.Repositories
{


    /// <summary>
    /// implements ScanWindowsPhysicalMemory specific DAO functions
    /// </summary>
    public class ScanWindowsPhysicalMemoryDAORepository
        : CRUDDAORepository<ScanWindowsPhysicalMemory, ScanWindowsPhysicalMemoryEF>
        
    {
        // constructor

        /// <summary>
        ///     initializes the <see cref="ScanWindowsPhysicalMemoryDAORepository" /> instance
        /// </summary>
        /// <param name="context">data context instance</param>
        /// <param name="mapper">object mapper instance</param>
        public ScanWindowsPhysicalMemoryDAORepository(EntityContext context, IMapper mapper) 
            : base(context, mapper)
        {
        }
        
        /// <summary>
        /// returns the entity repository
        /// </summary>
        /// <returns>returns the physical memory scan entity set</returns>
        protected override DbSet<ScanWindowsPhysicalMemoryEF> GetEntityRepository()
        {
            // The base class works on this set for its shared operations.
            return _context.ScanWindowsPhysicalMemory;
        }
        
        /// <summary>
        /// returns the last scan of an agent
        /// </summary>
        /// <param name="dataQuery">additional data query information</param>
        /// <param name="agentId">id of the agent</param>
        /// <returns>returns a data access result containing the physical memory entries of the last scan</returns>
        public Task<DataAccessResult<ScanWindowsPhysicalMemory>> GetLastOfAgent(DataQuery dataQuery, Guid agentId)
        {
            // The subquery picks the id of the agent's newest hardware scan and keeps only memory
            // entries linked to it. An agent without scans gives the default id, which is expected
            // to match no entry, so the result is then empty.
            var query = _context.ScanWindowsPhysicalMemory.Where(x => _context.ScanHardware.Where(e => e.AgentId == agentId).OrderByDescending(oe => oe.ScanDate).Select(oeId => oeId.Id).FirstOrDefault() == x.ScanWindowsId);
            return GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// returns all physical memory entries for a well known scan id
        /// </summary>
        /// <param name="dataQuery">additional data query information</param>
        /// <returns>returns a data access result containing the physical memory entries</returns>
        public Task<DataAccessResult<ScanWindowsPhysicalMemory>> GetByScanId(DataQuery dataQuery, Guid scanId)
        {
            // Every memory entry of the given scan is returned; an unknown scan id gives an empty
            // result rather than an error.
            var query = _context.ScanWindowsPhysicalMemory.Where(x => x.ScanWindowsId == scanId);
            return GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// returns ScanWindowsPhysicalMemory by organizational structures
        /// </summary>
        /// <param name="dataQuery">additional query options</param>
        /// <param name="filterOrganizationalStructures">all filtered organizational structures</param>
        /// <returns>returns a data access result containing the physical memory entries</returns>
        public Task<DataAccessResult<ScanWindowsPhysicalMemory>> GetByOrganizationStructures(DataQuery dataQuery, List<Guid> filterOrganizationalStructures)
        {
            // Only agents whose organisational structure id is in the filter list take part; an
            // agent with no structure id never matches. An empty list yields no rows.
            var lastScansOfAgent = _context.ScanHardware.Where(s => filterOrganizationalStructures.Contains(s.Agent.OrganizationalStructureId.Value)).GroupBy(s => s.AgentId).
                 Select(g => new { AgentId = g.Key, ScanDate = g.Max(x => x.ScanDate) });

            // A scan is treated as an agent's latest when its date equals that agent's maximum
            // date. Two scans of one agent sharing that date both match, so the memory entries of
            // both are returned.
            var query =
                _context.ScanHardware
                        .Join(lastScansOfAgent,
                              s => new { s.AgentId, ScanTime = s.ScanDate },
                              scan => new { scan.AgentId, ScanTime = scan.ScanDate },
                              (s, scan) => new { s.Id })
                              .Join(_context.ScanWindowsPhysicalMemory,
                              scan => scan.Id,
                              s => s.ScanWindowsId,
                                  (scan, s) => s
                              );

            return GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// returns the physical memory entries of the last scan of every agent
        /// </summary>
        /// <param name="dataQuery">additional data query information</param>
        /// <returns>returns a data access result containing the physical memory entries</returns>
        public override Task<DataAccessResult<ScanWindowsPhysicalMemory>> GetAllAsync(DataQuery dataQuery)
        {
            // last hardware scan of each agent

            var lastScansOfAgent = _context.ScanHardware.GroupBy(s => s.AgentId).
                Select(g => new { AgentId = g.Key, ScanDate = g.Max(x => x.ScanDate) });

         // Same latest-scan rule as the organisational query but over every agent: join scans to
         // each agent's maximum date, then join the matching scan ids to their memory entries.
         // Ties on the maximum date return the entries of every tied scan.
         var query =
                _context.ScanHardware
                        .Join(lastScansOfAgent,
                              s => new { s.AgentId, ScanTime = s.ScanDate },
                              scan => new { scan.AgentId, ScanTime = scan.ScanDate },
                              (s, scan) => new { s.Id })
                              .Join(_context.ScanWindowsPhysicalMemory,
                              scan => scan.Id,
                              s => s.ScanWindowsId,
                                  (scan, s) => s
                              );
            
            
            // Passing the built query to the base overload lets it apply the data query options;
            // calling the single-argument overload here would recurse.
            return GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// returns if a corresponding entity exists for the well known id
        /// </summary>
        /// <param name="id">id to filter</param>
        /// <returns>returns if a corresponding entity exists for the well known id</returns>
        public override Task<bool> Exists(Guid id)
        {
            // Only checks for presence in the database, without loading or mapping the entity.
            return GetEntityRepository().AnyAsync(x => x.Id == id);
        }


    }
}
