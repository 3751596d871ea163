/*
 * Keeps a queue of user access work items with a status, a creation time and an execution time.
 * New items are added as Pending and only staged in the context. Readers select pending items,
 * oldest first. Status changes and clean-up run as direct database updates and deletes, and they
 * do not go through tracked entities. Finished items, either Success or Failed, can later be
 * removed by age.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueCategoryUserAccessQueueDAORepository : CRUDDAORepository<IssueCategoryUserAccessQueue, IssueCategoryUserAccessQueueEF>
    {
        public IssueCategoryUserAccessQueueDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<IssueCategoryUserAccessQueueEF> GetEntityRepository()
        {
            return _context.IssueCategoryUserAccessQueue;
        }

        /// <summary>
        /// Stages a Pending entry stamped with the current UTC time. A null userId is accepted. The
        /// row is written only when the context is saved.
        /// </summary>
        public async Task AddToQueueAync(Guid? userId)
        {
            var entity = new IssueCategoryUserAccessQueueEF()
            {
                Id = Guid.NewGuid(),
                DralaDexId = _context.DralaDexId,
                UserId = userId,
                CreatedDate = DateTime.UtcNow,
                Status = IssueAccessQueueStatus.Pending
            };

            await _context.IssueCategoryUserAccessQueue.AddAsync(entity);
        }

        /// <summary>
        /// Sorts by CreatedDate, oldest first. The projection copies only Id, UserId and
        /// CreatedDate, so Status and ExecutedDate keep their default values in the returned
        /// objects.
        /// </summary>
        public async Task<List<IssueCategoryUserAccessQueue>> GetAllPending()
        {
            return await _context.IssueCategoryUserAccessQueue
                .Where(x => x.Status == IssueAccessQueueStatus.Pending)
                .OrderBy(x => x.CreatedDate)
                .Select(x => new IssueCategoryUserAccessQueue()
                {
                    Id = x.Id,
                    UserId = x.UserId,
                    CreatedDate = x.CreatedDate
                })
                .ToListAsync();
        }

        /// <summary>
        /// Entries with no user are excluded. Distinct runs in SQL, and the result is then turned
        /// into a set for fast lookups.
        /// </summary>
        public async Task<HashSet<Guid>> GetPendingUserIds()
        {
            return (await _context.IssueCategoryUserAccessQueue
                .Where(x => x.Status == IssueAccessQueueStatus.Pending && x.UserId.HasValue)
                .Select(x => x.UserId!.Value)
                .Distinct()
                .ToListAsync()).ToHashSet();
        }

        public async Task<bool> IsPendingForUser(Guid userId)
        {
            return await _context.IssueCategoryUserAccessQueue.AnyAsync(x => x.Status == IssueAccessQueueStatus.Pending && x.UserId == userId);
        }

        /// <summary>
        /// Updates matching rows in the database at once without touching ExecutedDate. Ids that
        /// match no row are ignored.
        /// </summary>
        public async Task EditStatusAsync(List<Guid> ids, IssueAccessQueueStatus status)
        {
            await _context.IssueCategoryUserAccessQueue
                .Where(x => ids.Contains(x.Id))
                .ExecuteUpdateAsync(x => x.SetProperty(p => p.Status, status));
        }

        /// <summary>
        /// Sets status and execution time in a single UPDATE statement.
        /// </summary>
        public async Task EditStatusAndExecuteDateAsync(List<Guid> ids, IssueAccessQueueStatus status, DateTime executeDate)
        {
            await _context.IssueCategoryUserAccessQueue
                .Where(x => ids.Contains(x.Id))
                .ExecuteUpdateAsync(x =>
                    x.SetProperty(p => p.Status, status)
                    .SetProperty(p => p.ExecutedDate, executeDate));
        }

        /// <summary>
        /// Filters on CreatedDate, not ExecutedDate. Pending entries are never removed here,
        /// however old they are. Returns the number of rows deleted.
        /// </summary>
        public async Task<int> RemoveFinishedOlderThan(DateTime date)
        {
            return await _context.IssueCategoryUserAccessQueue
                .Where(x => (x.Status == IssueAccessQueueStatus.Success || x.Status == IssueAccessQueueStatus.Failed) && x.CreatedDate < date)
                .ExecuteDeleteAsync();
        }
    }
}
