/*
 * Queries ScanARP rows, the program entries recorded by ScanSoftware scans, for one scan, for one
 * agent's newest scan, or for the newest scan of each agent. Most methods find newest scans by
 * grouping ScanSoftware by AgentId with the maximum ScanDate. They then join back on agent and
 * date to recover scan ids, and join ScanARP on ScanSoftwareId. Row lists go to the base class's
 * GetAllAsync together with the caller's DataQuery. The grouped counts are materialized here and
 * wrapped in DataAccessResult directly, and they split names by a KB-number LIKE pattern into
 * applications and patches.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Repository for ScanArp domain objects stored as ScanArpEF rows; the base class receives the
    /// context and mapper, and this class adds read queries over scan results.
    /// </summary>
    public class ScanARPDAORepository : CRUDDAORepository<ScanArp, ScanArpEF>
    {
        public ScanARPDAORepository(EntityContext context, AutoMapper.IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Gives the base class the ScanARP set as this repository's entity set.
        /// </summary>
        protected override DbSet<ScanArpEF> GetEntityRepository()
        {
            return _context.ScanARP;
        }

        /// <summary>
        /// Returns the ARP rows of the given agent's newest scan, with UniqueARP and the CVE
        /// records behind ScanARPRelations loaded, and handles a client sort on Vulnerabilities
        /// itself.
        /// </summary>
        public Task<DataAccessResult<ScanArp>> GetLast(DataQuery dataQuery, Guid agentId)
        {
            // Runs at once as a separate database query before the main query is built; if two
            // scans share the newest ScanDate, only one is picked, and which one is not fixed by
            // the ordering.
            var lastScanSoftwareId = _context.ScanSoftware.Where(x => x.AgentId == agentId).OrderByDescending(x => x.ScanDate).Select(x => x.Id)
                .FirstOrDefault();
            // The program's name stands in UniqueARP, which the agent's grid shows.
            var query = _context.ScanARP.Include(x => x.UniqueARP).Include(x => x.ScanARPRelations)
                                           .ThenInclude(r => r.VulnerabilitiesCveRecord)
                                    .Where(x => x.ScanSoftwareId == lastScanSoftwareId);
            // A sort on Vulnerabilities becomes an ordering by the number of ScanARPRelations per
            // row, e.g. ascending puts a row with 3 relations before one with 5.
            if (dataQuery.DataSourceRequest?.Sorts != null)
            {
                if(dataQuery.DataSourceRequest.Sorts.Any(x=>x.Member == "Vulnerabilities"))
                {
                    // Only the first Vulnerabilities sort is used; any further one stays in the
                    // list.
                    var sort = dataQuery.DataSourceRequest.Sorts.Where(x => x.Member == "Vulnerabilities").FirstOrDefault();
                    if(sort.SortDirection == Kendo.Mvc.ListSortDirection.Ascending)
                    {
                        query = query.OrderBy(x => x.ScanARPRelations.Count());
                    }
                    else
                    {
                        query = query.OrderByDescending(x => x.ScanARPRelations.Count());
                    }
                    // Removing the handled sort changes the caller's DataQuery and leaves only the
                    // other sorts for GetAllAsync.
                    dataQuery.DataSourceRequest.Sorts.Remove(sort);
                }
            }

            return base.GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// Returns the ARP rows of the newest scan of each agent that has any scan, with no further
        /// restriction.
        /// </summary>
        public Task<DataAccessResult<ScanArp>> GetAllLast(DataQuery dataQuery)
        {
            // One row per agent with its newest ScanDate; grouping drops the scan id, so the next
            // step joins back to ScanSoftware to recover it.
            var lastScans = _context.ScanSoftware
                .GroupBy(s => s.AgentId)
                .Select(g => new { AgentId = g.Key, ScanDate = g.Max(x => x.ScanDate) });

            // The first join matches on an anonymous (AgentId, ScanDate) pair, and both key
            // selectors must produce the same property names and types for it to compile. An agent
            // with two scans on the same newest date matches both, so both scans' ARP rows are
            // returned. The second join turns the matched scans into their ScanARP rows.
            var query =  _context.ScanSoftware
                            .Join(lastScans, s => new { Id = s.AgentId, s.ScanDate }, scan => new { Id = scan.AgentId, scan.ScanDate }, (s, scan) => new { s })
                            .Join(
                                    _context.ScanARP,
                                    s => s.s.Id,
                                    scan => scan.ScanSoftwareId,
                                    (s, scan) => scan
                                 );
            return base.GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// Like the unfiltered GetAllLast, but limited to agents in the given organizational
        /// structures and to rows whose UniqueARP.ARPName equals groupingName.
        /// </summary>
        public Task<DataAccessResult<ScanArp>> GetAllLast(DataQuery dataQuery, string groupingName,List<Guid>? filterOrganizationalStructures)
        {
            // The structure filter runs before grouping, so the newest scan is chosen only among
            // agents in the list; an empty list yields no rows.
            var lastScans = _context.ScanSoftware.Where(s=>filterOrganizationalStructures.Contains(s.Agent.OrganizationalStructureId.Value))
                .GroupBy(s => s.AgentId)
                .Select(g => new { AgentId = g.Key, ScanDate = g.Max(x => x.ScanDate) });

            // The name test is a plain equality in the query, so whether case matters depends on
            // the database collation.
            var query = _context.ScanSoftware
                            .Join(lastScans, s => new { Id = s.AgentId, s.ScanDate }, scan => new { Id = scan.AgentId, scan.ScanDate }, (s, scan) => new { s })
                            .Join(
                                    _context.ScanARP,
                                    s => s.s.Id,
                                    scan => scan.ScanSoftwareId,
                                    (s, scan) => scan
                                 ).Where(x=>x.UniqueARP.ARPName== groupingName);
            return base.GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// Same as the previous overload without the name test: ARP rows of the newest scan of each
        /// agent in the given organizational structures.
        /// </summary>
        public Task<DataAccessResult<ScanArp>> GetAllLast(DataQuery dataQuery, List<Guid>? filterOrganizationalStructures)
        {
            var lastScans = _context.ScanSoftware.Where(s => filterOrganizationalStructures.Contains(s.Agent.OrganizationalStructureId.Value))
                .GroupBy(s => s.AgentId)
                .Select(g => new { AgentId = g.Key, ScanDate = g.Max(x => x.ScanDate) });

            var query = _context.ScanSoftware
                            .Join(lastScans, s => new { Id = s.AgentId, s.ScanDate }, scan => new { Id = scan.AgentId, scan.ScanDate }, (s, scan) => new { s })
                            .Join(
                                    _context.ScanARP,
                                    s => s.s.Id,
                                    scan => scan.ScanSoftwareId,
                                    (s, scan) => scan
                                 );
            return base.GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// ARP rows of one scan, with UniqueARP loaded so the program name is available.
        /// </summary>
        public Task<DataAccessResult<ScanArp>> GetByScanId(DataQuery dataQuery, Guid scanId)
        {
            return base.GetAllAsync(_context.ScanARP.Include(x => x.UniqueARP).Where(x => x.ScanSoftwareId == scanId), dataQuery);
        }
        /// <summary>
        /// Looks up ARP rows by their own id with CVE relations loaded; the result still goes
        /// through GetAllAsync and comes back as a list result.
        /// </summary>
        public Task<DataAccessResult<ScanArp>> GetByScanARPId(DataQuery dataQuery, Guid scanARPId)
        {
            return base.GetAllAsync(_context.ScanARP.Include(x => x.ScanARPRelations)
                                           .ThenInclude(r => r.VulnerabilitiesCveRecord)
                                    .Where(x => x.Id == scanARPId), dataQuery);
        }

        /// <summary>
        /// Same query as the name-filtered GetAllLast overload, without the organizational
        /// structure restriction.
        /// </summary>
        public Task<DataAccessResult<ScanArp>> GetAllLastAppNameGrouping(DataQuery dataQuery, string groupingName)
        {
            var lastScans = _context.ScanSoftware
                .GroupBy(s => s.AgentId)
                .Select(g => new { AgentId = g.Key, ScanDate = g.Max(x => x.ScanDate) });

            var query = _context.ScanSoftware
                .Join(lastScans, s => new { Id = s.AgentId, s.ScanDate }, scan => new { Id = scan.AgentId, scan.ScanDate }, (s, scan) => new { s })
                .Join(
                        _context.ScanARP,
                        s => s.s.Id,
                        scan => scan.ScanSoftwareId,
                        (s, scan) => scan
                     ).Where(x => x.UniqueARP.ARPName == groupingName);
            return base.GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// Counts, per application, the ARP rows in each agent's newest scan, leaving out names
        /// that look like KB updates, and returns the whole list without paging.
        /// </summary>
        public async Task<DataAccessResult<ARPApplicationCount>> GetAplicationsGroupedByApplicationName(DataQuery dataQuery)
        {
            var lastScans = _context.ScanSoftware
                .GroupBy(s => s.AgentId)
                .Select(g => new { AgentId = g.Key, ScanDate = g.Max(x => x.ScanDate) });

            // Keeps only the scan id, so the query below can join ScanARP rows to the newest
            // scans.
            var lastScanIds = _context.ScanSoftware
                            .Join(lastScans, s => new { s.AgentId, s.ScanDate }, scan => new { scan.AgentId, scan.ScanDate }, (s, scan) => new { s.Id });

            // The LIKE pattern uses T-SQL bracket ranges and drops any name that contains KB
            // followed by at least six digits; e.g. both 'Update KB123456' and 'Update KB1234567'
            // are left out.
            var query = from s in _context.ScanARP
                        join scan in lastScanIds on s.ScanSoftwareId equals scan.Id
                        where !EF.Functions.Like(s.UniqueARP.ARPName, "%KB[0-9][0-9][0-9][0-9][0-9][0-9]%")
                        select s;

            // Because the program's id is part of the key, Count is the number of newest-scan ARP
            // rows that point at that UniqueARP; e.g. a program listed once on each of 4 agents
            // gives Count 4.
            var groupedQuery = query.GroupBy(x => new { x.UniqueARP.ARPName, x.UniqueARP.Id, x.UniqueARP.VulnerabilityMaxScore, x.UniqueARP.VulnerabilityCount }) // Group by the unique software identifier
                    .Select(g => new ARPApplicationCount
                    {
                        ApplicationName = g.Key.ARPName,
                        Count = g.Count(),
                        Id = g.Key.Id,
                        VulnerabilitiesMaxScore = g.Key.VulnerabilityMaxScore,
                        VulnerabilitiesCount = g.Key.VulnerabilityCount
                    });

            var data = await groupedQuery.ToListAsync();

            var result = new DataAccessResult<ARPApplicationCount>(data);
            result.SetTotalCount(0);

            return result;
        }

        /// <summary>
        /// Versions of the programs named applicationName (any case; all programs when empty) in
        /// each agent's latest software scan, with the number of scans that list each version.
        /// </summary>
        public async Task<DataAccessResult<ARPApplicationWithVersionCount>> GetAplicationsGroupedByApplicationNameAndVersion(string? applicationName)
        {
            var lastScans = _context.ScanSoftware
                .GroupBy(s => s.AgentId)
                .Select(g => new { AgentId = g.Key, ScanDate = g.Max(x => x.ScanDate) });

            var lastScanIds = _context.ScanSoftware
                            .Join(lastScans, s => new { s.AgentId, s.ScanDate }, scan => new { scan.AgentId, scan.ScanDate }, (s, scan) => new { s.Id });

            var name = applicationName?.ToLower();
            var query = from s in _context.ScanARP
                        join scan in lastScanIds on s.ScanSoftwareId equals scan.Id
                        where string.IsNullOrEmpty(name) || s.UniqueARP.ARPName.ToLower() == name
                        select s;

            // The grouping keeps ARPName as stored, so names that differ only in case form
            // separate rows even though the filter treats them alike; e.g. 3 agents listing
            // version 2.1 give Count 3 for that row.
            var data = await query.GroupBy(x => new { x.UniqueARP.ARPName, x.Version })
                    .Select(g => new ARPApplicationWithVersionCount
                    {
                        ApplicationName = g.Key.ARPName,
                        ApplicationVersion = g.Key.Version,
                        Count = g.Count()
                    }).ToListAsync();

            var result = new DataAccessResult<ARPApplicationWithVersionCount>(data);
            result.SetTotalCount(0);

            return result;
        }

        /// <summary>
        /// Paged application counts for agents in the given organizational structures, grouped by
        /// name only, with the request's Kendo filters and sorts applied to the grouped rows.
        /// </summary>
        public async Task<DataAccessResult<ARPApplicationCount>> GetAplicationsGroupedByApplicationName(GetARPApplicationGroupedListQuery dataQuery, List<Guid>? filterOrganizationalStructures)
        {
            // Restricting before grouping means the newest scan is chosen only among agents in the
            // list; an empty list yields no rows.
            var lastScans = _context.ScanSoftware.Where(s => filterOrganizationalStructures.Contains(s.Agent.OrganizationalStructureId.Value))
                .GroupBy(s => s.AgentId)
                .Select(g => new { AgentId = g.Key, ScanDate = g.Max(x => x.ScanDate) });

            var lastScanIds = _context.ScanSoftware
                            .Join(lastScans, s => new { s.AgentId, s.ScanDate }, scan => new { scan.AgentId, scan.ScanDate }, (s, scan) => new { s.Id });

            // Grouping by name alone merges distinct UniqueARP entries that share a name into one
            // count, and uses the same KB exclusion as the unpaged overload.
            var query = from s in _context.ScanARP
                        join scan in lastScanIds on s.ScanSoftwareId equals scan.Id
                        where !EF.Functions.Like(s.UniqueARP.ARPName, "%KB[0-9][0-9][0-9][0-9][0-9][0-9]%")
                        group s by s.UniqueARP.ARPName into g
                        select new ARPApplicationCount
                        {
                            ApplicationName = g.Key,
                            Count = g.Count()
                        };

            // Filters run on the grouped ARPApplicationCount rows, so their members refer to
            // ApplicationName and Count, not to ScanARP columns.
            if (dataQuery.DataSourceRequest?.Filters != null)
            {
                query = query.Where(dataQuery.DataSourceRequest.Filters) as IQueryable<ARPApplicationCount>;
            }

            // Counted after filtering but before sorting and paging, so the total covers all
            // matching groups, not just the current page.
            var rowCount = await query.CountAsync();

            if (dataQuery.DataSourceRequest?.Sorts != null)
            {
                query = query.Sort(dataQuery.DataSourceRequest.Sorts) as IQueryable<ARPApplicationCount>;
            }
            // Defaults of page 1 and no size limit hold when the request is missing.
            int page = 1, pageSize = 0;
            if (dataQuery.DataSourceRequest != null)
            {
                page = dataQuery.DataSourceRequest.Page;
                pageSize = dataQuery.DataSourceRequest.PageSize;

                // A page of zero or less is treated as the first page.
                if (page <= 0)
                {
                    page = 1;
                }
                // A page size of zero or less returns all rows; otherwise, e.g., page 3 with size
                // 20 skips 40 rows and takes 20.
                if (pageSize > 0)
                {
                    query = query.Skip((page - 1) * pageSize);
                    query = query.Take(pageSize);
                }
            }


            var data = await query.ToListAsync();


            var result = new DataAccessResult<ARPApplicationCount>(data);
            // The reported page is the request's Page as sent, not the adjusted value; without a
            // request, the reported page size is the whole row count.
            result.SetPage(dataQuery.DataSourceRequest?.Page ?? 1);
            result.SetPageSize(dataQuery.DataSourceRequest?.PageSize ?? rowCount);
            result.SetTotalCount(rowCount);

            return result;
        }


        /// <summary>
        /// Paged counts per patch name across each agent's newest scan; only names that contain KB
        /// followed by at least seven digits are kept, e.g. 'Update KB1234567', while 'Update
        /// KB123456' does not match.
        /// </summary>
        public async Task<DataAccessResult<ARPApplicationCount>> GetPatchesGroupedByApplicationName(DataQuery dataQuery)
        {
            var lastScans = _context.ScanSoftware
                .GroupBy(s => s.AgentId)
                .Select(g => new { AgentId = g.Key, ScanDate = g.Max(x => x.ScanDate) });

            var lastScanIds = _context.ScanSoftware
                            .Join(lastScans, s => new { s.AgentId, s.ScanDate }, scan => new { scan.AgentId, scan.ScanDate }, (s, scan) => new { s.Id });

            var query = from s in _context.ScanARP
                        join scan in lastScanIds on s.ScanSoftwareId equals scan.Id
                        where EF.Functions.Like(s.UniqueARP.ARPName, "%KB[0-9][0-9][0-9][0-9][0-9][0-9][0-9]%")
                        group s by s.UniqueARP.ARPName into g
                        select new ARPApplicationCount
                        {
                            ApplicationName = g.Key,
                            Count = g.Count()
                        };

            // Filtering, counting, sorting and paging follow the same order and rules as in the
            // paged application overload.
            if (dataQuery.DataSourceRequest?.Filters != null)
            {
                query = query.Where(dataQuery.DataSourceRequest.Filters) as IQueryable<ARPApplicationCount>;
            }

            var rowCount = await query.CountAsync();

            if (dataQuery.DataSourceRequest?.Sorts != null)
            {
                query = query.Sort(dataQuery.DataSourceRequest.Sorts) as IQueryable<ARPApplicationCount>;
            }
            int page = 1, pageSize = 0;
            if (dataQuery.DataSourceRequest != null)
            {
                page = dataQuery.DataSourceRequest.Page;
                pageSize = dataQuery.DataSourceRequest.PageSize;

                if (page <= 0)
                {
                    page = 1;
                }
                if (pageSize > 0)
                {
                    query = query.Skip((page - 1) * pageSize);
                    query = query.Take(pageSize);
                }
            }


            var data = await query.ToListAsync();


            var result = new DataAccessResult<ARPApplicationCount>(data);
            result.SetPage(dataQuery.DataSourceRequest?.Page ?? 1);
            result.SetPageSize(dataQuery.DataSourceRequest?.PageSize ?? rowCount);
            result.SetTotalCount(rowCount);

            return result;

        }

        /// <summary>
        /// Patch counts as in the previous method, limited to agents in the given organizational
        /// structures before each agent's newest scan is chosen; an empty list yields no rows.
        /// </summary>
        public async Task<DataAccessResult<ARPApplicationCount>> GetPatchesGroupedByApplicationName(GetARPApplicationGroupedListQuery dataQuery, List<Guid>? filterOrganizationalStructures)
        {

            var lastScans = _context.ScanSoftware.Where(s => filterOrganizationalStructures.Contains(s.Agent.OrganizationalStructureId.Value))
                .GroupBy(s => s.AgentId)
                .Select(g => new { AgentId = g.Key, ScanDate = g.Max(x => x.ScanDate) });

            var lastScanIds = _context.ScanSoftware
                            .Join(lastScans, s => new { s.AgentId, s.ScanDate }, scan => new { scan.AgentId, scan.ScanDate }, (s, scan) => new { s.Id });

            var query = from s in _context.ScanARP
                        join scan in lastScanIds on s.ScanSoftwareId equals scan.Id
                        where EF.Functions.Like(s.UniqueARP.ARPName, "%KB[0-9][0-9][0-9][0-9][0-9][0-9][0-9]%")
                        group s by s.UniqueARP.ARPName into g
                        select new ARPApplicationCount
                        {
                            ApplicationName = g.Key,
                            Count = g.Count()
                        };

            // Filters apply to the grouped patch rows, and the count below is taken before sorting
            // and paging, as in the other paged methods.
            if (dataQuery.DataSourceRequest?.Filters != null)
            {
                query = query.Where(dataQuery.DataSourceRequest.Filters) as IQueryable<ARPApplicationCount>;
            }

            var rowCount = await query.CountAsync();

            if (dataQuery.DataSourceRequest?.Sorts != null)
            {
                query = query.Sort(dataQuery.DataSourceRequest.Sorts) as IQueryable<ARPApplicationCount>;
            }
            int page = 1, pageSize = 0;
            if (dataQuery.DataSourceRequest != null)
            {
                page = dataQuery.DataSourceRequest.Page;
                pageSize = dataQuery.DataSourceRequest.PageSize;

                if (page <= 0)
                {
                    page = 1;
                }
                if (pageSize > 0)
                {
                    query = query.Skip((page - 1) * pageSize);
                    query = query.Take(pageSize);
                }
            }


            var data = await query.ToListAsync();


            var result = new DataAccessResult<ARPApplicationCount>(data);
            result.SetPage(dataQuery.DataSourceRequest?.Page ?? 1);
            result.SetPageSize(dataQuery.DataSourceRequest?.PageSize ?? rowCount);
            result.SetTotalCount(rowCount);

            return result;
        }

    }
}
