/*
 * Reads the links between scanned ARP entries and CVE records for a Kendo grid, and checks whether
 * one such link exists. GetScanArpVulnerabilityAsync first renames grid column names in the
 * request's filters and sorts to entity navigation paths through ReplaceField and SetFilterMember.
 * These change the caller's descriptors in place. It then narrows the rows by scan and agent,
 * counts the filtered rows, and projects each link into a DTO that carries a computed maximum CVSS
 * score. The rows are paged either through ApplyDataQuery or, when the grid sorts by that score,
 * by hand.
 */
using AutoMapper;
using Kendo.Mvc;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class ScanARPRelationDAORepository : CRUDDAORepository<ScanARPRelation, ScanARPRelationEF>
    {
        public ScanARPRelationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        protected override DbSet<ScanARPRelationEF> GetEntityRepository()
        {
            return _context.ScanARPRelation;
        }

        /// <summary>
        /// True when one link row pairs this ARP scan entry with this CVE record; both ids must
        /// match on the same row.
        /// </summary>
        public async Task<bool> IsExist(Guid scanARPId, Guid vulnerabilitiesCveRecordId)
        {
            return await GetEntityRepository().AnyAsync(x => x.ScanARPId == scanARPId && x.VulnerabilitiesCveRecordId == vulnerabilitiesCveRecordId);
        }

        public async Task<DataAccessResult<ScanArpVulnerabilityDto>> GetScanArpVulnerabilityAsync(Guid? scanARPId, Guid? agentId, DataQuery dataQuery)
        {
            // Both values keep these defaults unless the request sorts by VulnerabilitiesMaxScore,
            // which selects the hand-paged path further down.
            bool needSortMaxScore = false;
            ListSortDirection sortDirection = ListSortDirection.Ascending;

            // Replace Field Names in Kendo Grid Settings
            dataQuery = ReplaceField(dataQuery, "CveId", "VulnerabilitiesCveRecord.CveId");
            dataQuery = ReplaceField(dataQuery, "ARPName", "ScanARP.UniqueARP.ARPName");
            dataQuery = ReplaceField(dataQuery, "Published", "VulnerabilitiesCveRecord.Published");
            dataQuery = ReplaceField(dataQuery, "Description", "VulnerabilitiesCveRecord.Description");

            // Handle VulnerabilitiesMaxScore sorting
            if (dataQuery.DataSourceRequest?.Sorts != null)
            {
                // VulnerabilitiesMaxScore is computed in the projection and is not a column, so
                // ApplyDataQuery cannot sort by it. The sort is taken out of the request and
                // applied to the projected query before paging. Only the first such sort entry is used.
                if (dataQuery.DataSourceRequest.Sorts.Any(x => x.Member == "VulnerabilitiesMaxScore"))
                {
                    var vulnerabilitiesMaxScore = dataQuery.DataSourceRequest.Sorts.Where(x => x.Member == "VulnerabilitiesMaxScore").FirstOrDefault();
                    sortDirection = vulnerabilitiesMaxScore.SortDirection;
                    needSortMaxScore = true;
                    // Removing the entry changes the caller's request. Any other sort entries stay
                    // in the list but are not applied on the max-score path, which passes only the
                    // filters.
                    dataQuery.DataSourceRequest.Sorts.Remove(vulnerabilitiesMaxScore);
                }
            }

            // Repository Query
            IQueryable<ScanARPRelationEF> q = GetEntityRepository();

            // Each id is optional; with neither, links of every scan and agent are counted and
            // listed.
            if (scanARPId.HasValue)
            {
                q = q.Where(x => x.ScanARPId == scanARPId.Value);
            }

            if (agentId.HasValue)
            {
                // The agent filter follows the ARP entry to its software scan and compares that
                // scan's agent.
                q = q.Where(x => x.ScanARP.ScanSoftware.AgentId == agentId.Value);
            }

            // Counted after the renamed filters but before sorting and paging, so this is the
            // grid's total across all pages; it runs as a separate query.
            int totalCount = await q.ApplyFilter(dataQuery.DataSourceRequest?.Filters).CountAsync();

            // On the max-score path only the filters are applied here, because sorting and paging
            // must come after the projection. Otherwise the whole data query, with its renamed
            // members, goes to ApplyDataQuery.
            IQueryable<ScanARPRelationEF> sourceQuery = needSortMaxScore
                ? q.ApplyFilter(dataQuery.DataSourceRequest?.Filters)
                : q.ApplyDataQuery(dataQuery);
            // VulnerabilitiesMaxScore is the highest of the three CVSS scores, and a missing score
            // counts as 0. Example: v3.1 null, v3.0 7.5 and v2 5.0 give 7.5; all three null give
            // 0.
            IQueryable<ScanArpVulnerabilityDto> projected = sourceQuery
                .Select(vul => new ScanArpVulnerabilityDto()
                {
                    Id = vul.Id,
                    ScanARPId = vul.ScanARP.Id,
                    ARPName = vul.ScanARP.UniqueARP.ARPName,
                    CveId = vul.VulnerabilitiesCveRecord.CveId,
                    Published = vul.VulnerabilitiesCveRecord.Published,
                    Description = vul.VulnerabilitiesCveRecord.Description,
                    VulnerabilitiesMaxScore = Math.Max(vul.VulnerabilitiesCveRecord.CvssV31Score ?? 0.0,
                        Math.Max(vul.VulnerabilitiesCveRecord.CvssV30Score ?? 0.0, vul.VulnerabilitiesCveRecord.CvssV2Score ?? 0.0))
                });

            if (needSortMaxScore)
            {
                projected = sortDirection == ListSortDirection.Ascending
                    ? projected.OrderBy(x => x.VulnerabilitiesMaxScore)
                    : projected.OrderByDescending(x => x.VulnerabilitiesMaxScore);
                // DataSourceRequest is non-null here, because needSortMaxScore is only set when
                // the request has sorts. A page size of 0 or less skips paging and returns every
                // filtered row.
                int pageSize = dataQuery.DataSourceRequest.PageSize;
                if (pageSize > 0)
                {
                    // Pages are 1-based: page 3 with size 20 skips 40 rows and takes 20. Page 0 or
                    // below is treated as page 1.
                    projected = projected.Skip(Math.Max(dataQuery.DataSourceRequest.Page - 1, 0) * pageSize).Take(pageSize);
                }
            }

            List<ScanArpVulnerabilityDto> items = await projected.ToListAsync();

            // Manual sorting logic for VulnerabilitiesMaxScore
            if (needSortMaxScore)
            {
                // The fetched page is ordered again in memory, in the same direction as the
                // database ordering above.
                if (sortDirection == ListSortDirection.Ascending)
                {
                    items = items.OrderBy(x => x.VulnerabilitiesMaxScore).ToList();
                }
                else
                {
                    items = items.OrderByDescending(x => x.VulnerabilitiesMaxScore).ToList();
                }
            }

            var dataQueryResult = new DataAccessResult<ScanArpVulnerabilityDto>(items);
            dataQueryResult.SetPage(dataQuery.DataSourceRequest?.Page ?? 1);
            // Without a request, the page is 1 and the page size is the total count, so one page
            // holds everything.
            dataQueryResult.SetPageSize(dataQuery.DataSourceRequest?.PageSize ?? totalCount);
            dataQueryResult.SetTotalCount(totalCount);
            return dataQueryResult;
        }

        /// <summary>
        /// Walks a filter tree depth first. A leaf whose member equals from is renamed to to,
        /// composite nodes recurse into their children, and other descriptor types are left
        /// unchanged.
        /// </summary>
        private void SetFilterMember(IFilterDescriptor filter, string from, string to)
        {
            if (filter is FilterDescriptor fd)
            {
                if (fd.Member == from)
                {
                    fd.Member = to;
                }
            }
            else if (filter is CompositeFilterDescriptor cfd)
            {
                foreach (var child in cfd.FilterDescriptors)
                {
                    SetFilterMember(child, from, to);
                }
            }
        }

        /// <summary>
        /// Renames one member name in every filter, at any depth, and in every sort entry of the
        /// request. The request is changed in place and the same DataQuery is returned; with no
        /// request nothing changes.
        /// </summary>
        private DataQuery ReplaceField(DataQuery query, string from, string to)
        {
            if (query.DataSourceRequest == null)
                return query;

            // replace filter members
            if (query.DataSourceRequest.Filters != null)
            {
                foreach (var filter in query.DataSourceRequest.Filters)
                {
                    SetFilterMember(filter, from, to);
                }
            }

            // replace sort members
            if (query.DataSourceRequest.Sorts != null)
            {
                foreach (var sort in query.DataSourceRequest.Sorts)
                {
                    if (sort.Member == from)
                        sort.Member = to;
                }
            }

            return query;
        }
    }
}
