using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Scheduler;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;

public class ScheduledRuleQueueDAORepository : CRUDDAORepository<ScheduledRuleQueue, ScheduledRuleQueueEF>
{
    public ScheduledRuleQueueDAORepository(EntityContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    protected override DbSet<ScheduledRuleQueueEF> GetEntityRepository()
    {
        return _context.ScheduledRuleQueue;
    }

    public async Task<DataAccessResult<ScheduledRuleQueue>> GetAllToExecute(DateTime executionDate)
    {
        // Status 0 is the value this query treats as scheduled; rows with any other status are
        // skipped even when their date has passed.
        var statusScheduled = 0;

        // Rows are due when their scheduled date is at or before executionDate, so a row scheduled
        // exactly at that moment is included.
        return await GetAllAsync(_context.ScheduledRuleQueue
            .Where(x => x.ScheduledExecutionDate <= executionDate && x.Status == statusScheduled)
            .Include(x => x.Rule), new DataQuery());
    }

    /// <summary>
    /// Gets scheduled rules that are due for execution, filtered by the given rule definition IDs.
    /// </summary>
    /// <param name="executionDate">The date used as the upper bound for <c>ScheduledExecutionDate</c>.</param>
    /// <param name="ruleDefinitionIds">
    /// The rule definition IDs whose scheduled queue rows should be returned.
    /// Only rows where <c>RuleId</c> is in this list will be included in the result.
    /// </param>
    public async Task<DataAccessResult<ScheduledRuleQueue>> GetAllToExecuteForRuleDefinitions(
        DateTime executionDate,
        List<Guid> ruleDefinitionIds)
    {
        // Same status and date rule as GetAllToExecute, narrowed to the given rule ids; an empty
        // list yields no rows.
        var statusScheduled = 0;

        // Rule is included so each queued row carries its rule definition when mapped.
        var query = _context.ScheduledRuleQueue
            .Where(x => x.ScheduledExecutionDate <= executionDate
                     && x.Status == statusScheduled
                     && ruleDefinitionIds.Contains(x.RuleId))
            .Include(x => x.Rule);

        return await GetAllAsync(query, new DataQuery());
    }
}
