/*
 * Lists file detail rows, with their path and file loaded, either for one scan or for the latest
 * scan of each agent. It hands the resulting query and the data query to the base GetAllAsync.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class ScanFileDetailDAORepository : CRUDDAORepository<ScanFileDetail, ScanFileDetailEF>
    {
        public ScanFileDetailDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        protected override DbSet<ScanFileDetailEF> GetEntityRepository()
        {
            return _context.ScanFileDetail;
        }

        /// <summary>
        /// Files of one scan (scanId), else of the latest scan of each agent (only agentId's when
        /// given; only agents in the given organizational structures when the list holds any).
        /// </summary>
        public Task<DataAccessResult<ScanFileDetail>> GetAll(DataQuery dataQuery, Guid? agentId, Guid? scanId, List<Guid>? filterOrganizationalStructures)
        {
            var scans = _context.ScanFile.Where(s => agentId == null || s.AgentId == agentId);
            // A null or empty list applies no organizational filter.
            if (filterOrganizationalStructures is { Count: > 0 })
                scans = scans.Where(s => _context.Agent.Any(a => a.Id == s.AgentId && filterOrganizationalStructures.Contains(a.OrganizationalStructureId.Value)));
            // A scan counts as the latest when its date equals the newest date among its agent's
            // scans; two scans of one agent with the same newest date both count.
            var lastScanIds = scans.Where(s => s.ScanDate == _context.ScanFile.Where(x => x.AgentId == s.AgentId).Max(x => x.ScanDate)).Select(s => s.Id);
            var query = _context.ScanFileDetail.Include(x => x.UniquePath).Include(x => x.UniqueFile)
                .Where(x => scanId.HasValue ? x.ScanFileId == scanId : lastScanIds.Contains(x.ScanFileId));
            return base.GetAllAsync(query, dataQuery);
        }
    }
}
