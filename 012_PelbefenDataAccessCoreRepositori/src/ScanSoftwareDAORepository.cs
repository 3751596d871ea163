/*
 * Reads and queries software scan records through the EF context, with GetEntityRepository
 * supplying the ScanSoftware set the inherited CRUD operations use. Agent queries filter by
 * AgentId and order by ScanDate descending, so the newest scan comes first.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;
using Pelbefen.Utilities.DataQueries;
using System.Linq.Expressions;
using System.Linq.Dynamic.Core;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class ScanSoftwareDAORepository : CRUDDAORepository<ScanSoftware, ScanSoftwareEF>
    {
        public ScanSoftwareDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<ScanSoftwareEF> GetEntityRepository()
        {
            return _context.ScanSoftware;
        }

        public async Task<DataAccessResult<Dictionary<Guid, string>>> GetAllNamesBySoftwareIdAsync(IList<Guid> ids)
        {
            // Flattens every scan's ARP rows and keeps those whose UniqueARPId is in ids. The
            // dictionary is keyed by each ARP row's own Id, not by the matched UniqueARPId.
            var allArps = await _context.ScanSoftware
                .Include(s => s.ScanARP)
                .ThenInclude(sa => sa.UniqueARP)
                .SelectMany(s => s.ScanARP)
                .Where(sa => ids.Contains(sa.UniqueARPId))
                .Select(arp => new { arp.Id, arp.UniqueARP.ARPName })
                .Distinct()
                .ToDictionaryAsync(arp => arp.Id, arp => arp.ARPName);
            return new DataAccessResult<Dictionary<Guid, string>>(allArps);
        }

        public Task<DataAccessResult<ScanSoftware>> GetAllForAgentAsync(Guid agentId, DataQuery dataQuery)
        {
            // The newest-first ordering is applied before base GetAllAsync handles dataQuery.
            return base.GetAllAsync(_context.ScanSoftware.Where(x => x.AgentId == agentId).OrderByDescending(oe => oe.ScanDate), dataQuery);
        }

        public async Task<Guid> GetLastScanByAgentId(Guid agentId)
        {
            // An agent with no scans yields Guid.Empty.
            return await _context.ScanSoftware.Where(x => x.AgentId == agentId).OrderByDescending(oe => oe.ScanDate).Select(x => x.Id).FirstOrDefaultAsync();
        }

        public async Task<List<Guid>> GetLastScanForAgents()
        {
            // Yields one id per agent: the scan with the latest ScanDate in that agent's group.
            return await _context.ScanSoftware
                .GroupBy(x => x.AgentId)
                .Select(g => g.OrderByDescending(x => x.ScanDate).First())
                .Select(s => s.Id)
                .ToListAsync();
        }
    }
}
