/*
 * Reads SLA history rows for issues and projects them into the flat nested class. That class
 * carries the SLA, issue, status, timestamp, SLA definition and schedule definition ids. Both
 * queries convert the caller's dates with ToLocalTime before comparing them with CreatedDate. Both
 * also sort by CreatedDate, so the list comes out oldest first and the single lookup can take the
 * last row.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.HelpDesk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueSLAHistoryDAORepository : CRUDDAORepository<IssueSLAHistory, IssueSLAHistoryEF>
    {
        public IssueSLAHistoryDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {

        }

        protected override DbSet<IssueSLAHistoryEF> GetEntityRepository()
        {
            return _context.IssueSLAHistory;
        }

        /// <summary>
        /// Flat projection target, so each query selects only these columns and their joined values
        /// instead of whole entities.
        /// </summary>
        public class IssueSLAHistoryForAssigneePersonGroupAggregation
        {
            public Guid IssueSLAId { get; set; }
            public Guid IssueId { get; set; }
            public int SLAStatus { get; set; }
            public DateTime CreatedDate { get; set; }
            public Guid SLADefinitionId { get; set; }
            /// <summary>
            /// Nullable because it is copied from the SLA definition's ScheduleDefinitionId, which
            /// the projection allows to be empty.
            /// </summary>
            public Guid? ScheduleDefinitionId { get; set; }
        }

        public async Task<List<IssueSLAHistoryForAssigneePersonGroupAggregation>> GetAllForIssueIdsAsync(List<Guid> issueIds, DateTime createdAfter, DateTime startDate, DateTime endDate)
        {
            // ToLocalTime leaves Local values unchanged and treats Unspecified values as UTC.
            // Callers should pass UTC or Local kinds.
            var localCreatedAfter = createdAfter.ToLocalTime();
            var localStartDate = startDate.ToLocalTime();
            var localEndDate = endDate.ToLocalTime();

            // Keeps history for the listed issues whose issue was created strictly after
            // createdAfter. The history row itself must fall in (startDate, endDate]: the start is
            // exclusive and the end inclusive.
            var result = await _context.IssueSLAHistory
                .Where(x => issueIds.Contains(x.IssueSLA.IssueId) &&
                            x.IssueSLA.Issue.CreatedDate > localCreatedAfter &&
                            x.CreatedDate > localStartDate && x.CreatedDate <= localEndDate)
                .OrderBy(x => x.CreatedDate)
                .Select(x => new IssueSLAHistoryForAssigneePersonGroupAggregation()
                {
                    IssueSLAId = x.IssueSLAId,
                    IssueId = x.IssueSLA.IssueId,
                    SLAStatus = x.SLAStatus,
                    CreatedDate = x.CreatedDate,
                    SLADefinitionId = x.IssueSLA.SLADefinitionId,
                    ScheduleDefinitionId = x.IssueSLA.SLADefinition.ScheduleDefinitionId
                })
                .ToListAsync();
            return result;
        }

        public async Task<IssueSLAHistoryForAssigneePersonGroupAggregation?> GetLastIssueSLAHistory(Guid issueId, DateTime maxDate)
        {
            // maxDate is exclusive: a row created exactly at maxDate is not returned.
            var localMaxDate = maxDate.ToLocalTime();

            // Sorting ascending and then taking LastOrDefault yields the newest history row before
            // maxDate across all SLAs of the issue, or null if there is none.
            var result = await _context.IssueSLAHistory
                .Where(x => x.IssueSLA.IssueId == issueId && x.CreatedDate < localMaxDate)
                .OrderBy(x => x.CreatedDate)
                .Select(x => new IssueSLAHistoryForAssigneePersonGroupAggregation()
                {
                    IssueSLAId = x.IssueSLAId,
                    IssueId = x.IssueSLA.IssueId,
                    SLAStatus = x.SLAStatus,
                    CreatedDate = x.CreatedDate,
                    SLADefinitionId = x.IssueSLA.SLADefinitionId,
                    ScheduleDefinitionId = x.IssueSLA.SLADefinition.ScheduleDefinitionId
                })
                .LastOrDefaultAsync();
            return result;
        }
    }
}
