/*
 * Keeps a queue of pending issue-access jobs. AddToQueueAync stages a Pending entry stamped with
 * the current UTC time, and readers list pending entries oldest first or ask which users have one
 * pending. The status and execute-date edits run as direct database updates through
 * ExecuteUpdateAsync, so they take effect at once and skip the change tracker, while the add waits
 * for the caller's save.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Core.Repositories;
public class IssueUserAccessQueueDAORepository : CRUDDAORepository<IssueUserAccessQueue, IssueUserAccessQueueEF>
{
    public IssueUserAccessQueueDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override DbSet<IssueUserAccessQueueEF> GetEntityRepository()
    {
        return _context.IssueUserAccessQueue;
    }

    public async Task<List<IssueUserAccessQueue>> GetAllPending()
    {
        // Sorting by CreatedDate returns the oldest pending entries first, and only four fields
        // are projected, so Status and ExecutedDate are not filled on the returned objects.
        return await _context.IssueUserAccessQueue.Where(x => x.Status == IssueAccessQueueStatus.Pending).OrderBy(x => x.CreatedDate)
            .Select(x => new IssueUserAccessQueue
            {
                Id = x.Id,
                IssueId = x.IssueId,
                UserId = x.UserId,
                CreatedDate = x.CreatedDate
            }).ToListAsync();
    }

    public async Task EditStatusAsync(Guid id, IssueAccessQueueStatus status)
    {
        // The row is changed without being loaded, and an unknown id simply updates nothing.
        await _context.IssueUserAccessQueue.Where(x => x.Id == id).ExecuteUpdateAsync(x => x.SetProperty(p => p.Status, status));
    }


    public async Task EditExecuteDateAsync(Guid id, DateTime executeDate)
    {
        await _context.IssueUserAccessQueue.Where(x => x.Id == id).ExecuteUpdateAsync(x => x.SetProperty(p => p.ExecutedDate, executeDate));
    }

    public async Task<HashSet<Guid>> GetPendingUserIds()
    {
        // Entries without a UserId are skipped, duplicates are removed in the database, and the
        // hash set gives fast membership checks.
        var list = await _context.IssueUserAccessQueue
            .Where(x => x.Status == IssueAccessQueueStatus.Pending && x.UserId.HasValue)
            .Select(x => x.UserId.Value)
            .Distinct()
            .ToListAsync();

        return list.ToHashSet();
    }

    public async Task<bool> IsPendingForUser(Guid userId)
    {
        // A null UserId never equals userId, so queue entries without a user never count.
        return await this._context.IssueUserAccessQueue
            .AnyAsync(x => x.Status == IssueAccessQueueStatus.Pending && x.UserId == userId);
    }

    /// <summary>
    /// Either id may be null, and the entry stays only tracked until a save.
    /// </summary>
    public async Task AddToQueueAync(Guid? issueId, Guid? userId)
    {
        var ef = new IssueUserAccessQueueEF()
        {
            Id = Guid.NewGuid(),
            DralaDexId = _context.DralaDexId,
            IssueId = issueId,
            UserId = userId,
            CreatedDate = DateTime.UtcNow,
            Status = IssueAccessQueueStatus.Pending
        };

        await _context.IssueUserAccessQueue.AddAsync(ef);
    }
}
