/*
 * Reads and prunes the queue of rule actions that wait to run for issues, using the shared
 * EntityContext and the CRUD base class, which maps EF rows to domain objects. GetAllToExecute
 * yields the rows a runner should pick up, RemoveExpiredActions clears finished rows older than a
 * threshold, and IsScheduled tells whether an issue already has a pending action of a given type.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Core.Repositories;

public class RuleActionQueueDAORepository : CRUDDAORepository<RuleActionQueue, RuleActionQueueEF>
{
    public RuleActionQueueDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {

    }

    protected override DbSet<RuleActionQueueEF> GetEntityRepository()
    {
        return _context.RuleActionQueue;
    }

    public async Task<DataAccessResult<RuleActionQueue>> GetAllToExecute()
    {
        // Status is compared as an int column, so the enum values are cast into locals first.
        int statusCreated = (int)ActionExecutionStatusEnum.Scheduled;
        int statusError = (int)ActionExecutionStatusEnum.Error;

        // Scheduled rows always qualify, but Error rows come back only when RepeatInErrorCase is
        // set; oldest rows come first.
        var query = _context.RuleActionQueue
            .Where(x => x.Status == statusCreated || (x.Status == statusError && x.RepeatInErrorCase))
            .OrderBy(x => x.CreatedDate);

        return await GetAllAsync(query, new DataQuery());
    }

    public async Task RemoveExpiredActions(TimeSpan treshold)
    {
        int statusExecuted = (int)ActionExecutionStatusEnum.Executed;
        int statusError = (int)ActionExecutionStatusEnum.Error;

        // With a threshold of 7 days, only rows executed more than 7 days before the current UTC
        // time qualify.
        var minDate = DateTime.UtcNow - treshold;

        // Rows still scheduled or never executed are kept; at most 2048 rows go per call, so a
        // larger backlog needs repeated calls.
        await _context.RuleActionQueue
            .Where(x => x.ExecutedDate != null && x.ExecutedDate < minDate && (x.Status == statusExecuted || x.Status == statusError))
            .Take(2048) // Limit to 2048 records for safety
            .ExecuteDeleteAsync();
    }

    public Task<DataAccessResult<RuleActionQueue>> GetAllForActionCode(int acionCode, DataQuery dataQuery = null)
    {
        // A null query is replaced by a default DataQuery.
        return GetAllAsync(_context.RuleActionQueue.Where(x => x.ActionCode == acionCode), dataQuery ?? new DataQuery());
    }

    public async Task<bool> IsScheduled(Guid issueId, RuleActionTypeEnum ruleActionType)
    {
        int statusScheduled = (int)ActionExecutionStatusEnum.Scheduled;

        // Only Scheduled rows count, so an Error row waiting for a retry does not make this true.
        return await GetEntityRepository().Where(x => x.Status == statusScheduled && x.IssueId == issueId && x.ActionCode == (int)ruleActionType).AnyAsync();
    }
}
