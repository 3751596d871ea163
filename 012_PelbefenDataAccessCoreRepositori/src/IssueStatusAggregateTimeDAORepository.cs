/*
 * Reads per-issue status aggregation times. One query finds the latest LastAggregationTime over
 * the whole set. The other loads the rows for a list of issues and builds domain objects in the
 * query itself instead of going through the mapper.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueStatusAggregateTimeDAORepository : CRUDDAORepository<IssueStatusAggregationTime, IssueStatusAggregationTimeEF>
    {
        public IssueStatusAggregateTimeDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {

        }

        protected override DbSet<IssueStatusAggregationTimeEF> GetEntityRepository()
        {
            return _context.IssueStatusAggregationTime;
        }

        /// <summary>
        /// Takes the maximum over all rows, not per issue, so it gives the single latest
        /// aggregation point for the whole set.
        /// </summary>
        public async Task<DateTime?> GetLastAggregateionTime()
        {
            return await _context.IssueStatusAggregationTime
                .MaxAsync(x => x.LastAggregationTime);
        }

        public async Task<List<IssueStatusAggregationTime>> GetAllIssuesAggregationTimes(List<Guid> issueIds)
        {
            // Only the six assigned fields are filled in each returned object. Any other field of
            // IssueStatusAggregationTime keeps its default. An empty issueIds list yields an empty
            // list.
            var result = await _context.IssueStatusAggregationTime
                .Where(x => issueIds.Contains(x.IssueId))
                .Select(x => new IssueStatusAggregationTime()
                {
                    Id = x.Id,
                    DralaDexId = x.DralaDexId,
                    IssueId = x.IssueId,
                    IssueStatusId = x.IssueStatusId,
                    TimeInSeconds = x.TimeInSeconds,
                    LastAggregationTime = x.LastAggregationTime
                })
                .ToListAsync();

            return result;
        }
    }
}
