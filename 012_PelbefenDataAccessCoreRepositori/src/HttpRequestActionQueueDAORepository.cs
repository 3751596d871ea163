/*
 * Repository for a queue of HTTP request actions, stored with integer status codes, which can form
 * parent/child trees through ParentId. GetAllToExecute picks the actions that are ready to run.
 * FailChildren marks a failed action's pending descendants as errors, and RemoveExpired purges old
 * finished rows. GetResultById and HasChildren read single values.
 */
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Domain.Entities.HelpDesk;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class HttpRequestActionQueueDAORepository : CRUDDAORepository<HttpRequestActionQueue, HttpRequestActionQueueEF>
    {
        public HttpRequestActionQueueDAORepository(EntityContext context, IMapper mapper)
            : base(context, mapper)
        {
        }

        protected override DbSet<HttpRequestActionQueueEF> GetEntityRepository()
        {
            return _context.HttpRequestActionQueue;
        }

        public async Task<DataAccessResult<HttpRequestActionQueue>> GetAllToExecute()
        {
            int statusCreated = 0;   // Matches Created in HttpRequestActionStatus
            int statusExecuted = 2;  // Matches Executed in HttpRequestActionStatus
            DateTime now = DateTime.UtcNow;
            // An action is ready when it is Created, its NextExecutionDate is unset or already
            // past, and it either has no parent or its parent is Executed. A child therefore waits
            // until its parent has run. Results are ordered oldest first.
            return await GetAllAsync(GetEntityRepository()
                            .Where(x => x.Status == statusCreated
                            && (x.NextExecutionDate == null
                            || x.NextExecutionDate <= now)
                            && (x.ParentId == null || GetEntityRepository().Any(p => p.Id == x.ParentId && p.Status == statusExecuted)))
                            .OrderBy(x => x.CreatedDate), new DataQuery());
        }

        public async Task RemoveExpired(TimeSpan threshold)
        {
            int statusExecuted = 2; // Matches Executed in HttpRequestActionStatus
            int statusError = 3;    // Matches Error in HttpRequestActionStatus
            DateTime minDate = DateTime.UtcNow - threshold;
            // Runs one bulk DELETE in the database, outside the change tracker, and removes at
            // most 2048 rows per call. With a 7-day threshold, only Executed or Error rows
            // executed more than 7 days ago go. Rows without ExecutedDate are never removed.
            await GetEntityRepository()
                .Where(x => x.ExecutedDate.HasValue &&
                            x.ExecutedDate.Value < minDate &&
                            (x.Status == statusExecuted || x.Status == statusError))
                .Take(2048)
                .ExecuteDeleteAsync();
        }

        public Task<string?> GetResultById(Guid parentId)
        {
            // Returns null when no row has this id or its Result is null.
            return GetEntityRepository().Where(x => x.Id == parentId).Select(x => x.Result).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Recursively sets each Created child, and its Created descendants, to Error with the
        /// message and a timestamp. The changes sit on tracked entities and are not saved here. It
        /// returns the ids of the failed leaf actions.
        /// </summary>
        public async Task<List<Guid>> FailChildren(Guid parentId, string errorMessage)
        {
            int statusCreated = 0; // Matches Created in HttpRequestActionStatus
            var allFailedLeaves = new List<Guid>();

            var children = await GetEntityRepository()
                .Where(x => x.ParentId == parentId && x.Status == statusCreated)
                .ToListAsync();

            foreach (var child in children)
            {
                child.Status = (int)HttpRequestActionStatus.Error;
                child.Error = errorMessage;
                child.ExecutedDate = DateTime.UtcNow;

                var grandChildren = await GetEntityRepository()
                    .Where(x => x.ParentId == child.Id)
                    .ToListAsync();

                // A child with no children of any status counts as a leaf. Otherwise only leaves
                // found by the recursive call are added, and the child's own id is not.
                if (grandChildren.Count == 0)
                {
                    allFailedLeaves.Add(child.Id);
                }
                else
                {
                    var leavesFromSubtree = await FailChildren(child.Id, errorMessage);
                    allFailedLeaves.AddRange(leavesFromSubtree);
                }
            }

            return allFailedLeaves;
        }

        public async Task<bool> HasChildren(Guid actionId)
        {
            // Children of any status count.
            return await GetEntityRepository()
                .AnyAsync(x => x.ParentId == actionId);
        }
    }
}
