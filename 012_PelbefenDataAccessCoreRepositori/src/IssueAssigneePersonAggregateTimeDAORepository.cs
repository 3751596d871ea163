/*
 * Reads per-issue time totals, one row per issue and assignee group or person, with the SLA time
 * and when the totals were last aggregated. The reads project rows into domain objects inside the
 * query instead of mapping whole entities, so only the named fields are filled. The latest
 * aggregation time is taken over the whole table. The other reads filter by issue, and the group
 * reads skip rows that have no group.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using AutoMapper;


namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueAssigneePersonAggregateTimeDAORepository : CRUDDAORepository<IssueAssigneePersonAggregateTime, IssueAssigneePersonAggregateTimeEF>
    {
        public IssueAssigneePersonAggregateTimeDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<IssueAssigneePersonAggregateTimeEF> GetEntityRepository()
        {
            return _context.IssueAssigneePersonAggregateTime;
        }

        /// <summary>
        /// Retrieves the latest aggregation date
        /// </summary>
        public async Task<DateTime?> GetLastAggregateionTime()
        {
            // The maximum is taken over the rows of every issue, not of a single issue.
            return await _context.IssueAssigneePersonAggregateTime.MaxAsync(x => x.LastAggregationTime);
        }

        public async Task<List<Domain.Entities.HelpDesk.IssueAssigneePersonAggregateTime>> GetAllIssuesAggregationTimes(List<Guid> issueIds)
        {
            // Contains becomes an SQL IN over issueIds, so an empty list gives an empty result.
            return await _context.IssueAssigneePersonAggregateTime.Where(x => issueIds.Contains(x.IssueId))
                .Select(x => new Domain.Entities.HelpDesk.IssueAssigneePersonAggregateTime()
                {
                    Id = x.Id,
                    DralaDexId = x.DralaDexId,
                    IssueId = x.IssueId,
                    AssigneeGroupId = x.AssigneeGroupId,
                    AssigneePersonId = x.AssigneePersonId,
                    TimeInSeconds = x.TimeInSeconds,
                    SLATimeInSeconds = x.SLATimeInSeconds,
                    LastAggregationTime = x.LastAggregationTime
                }).ToListAsync();
        }

        public Task<List<Domain.Entities.HelpDesk.IssueAssigneePersonAggregateTime>> GetAllGroupIdsForIssue(Guid issueId)
        {
            // Each result has only AssigneeGroupId and SLATimeInSeconds set. With no Distinct, a
            // group that has several rows appears once per row.
            return GetEntityRepository().AsNoTracking().Where(x => x.IssueId == issueId && x.AssigneeGroupId != null)
                .Select(x => new Domain.Entities.HelpDesk.IssueAssigneePersonAggregateTime()
                {
                    AssigneeGroupId = x.AssigneeGroupId!.Value,
                    SLATimeInSeconds = x.SLATimeInSeconds

                }
                ).ToListAsync();
        }

        public Task<int> GetTimeForAssigneeGroup(Guid issueId, Guid groupId)
        {
            // There is no ordering, so when a group has several rows the one whose time is
            // returned is not fixed. When nothing matches, the result is 0.
            return GetEntityRepository().Where(x => x.IssueId == issueId && x.AssigneeGroupId != null && groupId == x.AssigneeGroupId!.Value)
                .Select(x => x.TimeInSeconds).FirstOrDefaultAsync();
        }
    }
}
