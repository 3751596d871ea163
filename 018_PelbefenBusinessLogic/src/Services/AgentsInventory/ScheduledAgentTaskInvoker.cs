/*
 * Creates scheduled runs for agent task definitions. On each host signal, DoWorkAsync reads every
 * DralaDex record through a system context, then opens a per-record context and calls Invoke.
 * Invoke works out each definition's next occurrence and records it both on the definition and as
 * a new AgentTaskScheduled row. Only occurrences after the last recorded date create a row, so
 * repeated passes do not schedule the same run twice.
 */
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.AgentsInventory;
using DralaDex = Pelbefen.Domain.Entities.DralaDex;



public class ScheduledAgentTaskInvoker
{
    //Every quarter of an hour
    private readonly TimeSpan invokeInterval = TimeSpan.FromMinutes(15);
    private readonly DAOContextFactory contextFactory;
    private readonly ILogger<RulesInvoker> logger;
    private readonly ICallingUserService userService;

    public ScheduledAgentTaskInvoker(DAOContextFactory contextFactory, ICallingUserService userService, ILogger<RulesInvoker> logger)
    {
        this.contextFactory = contextFactory;
        this.logger = logger;
        this.userService = userService;

    }
    public async Task DoWorkAsync(CancellationToken token, IHorizonHostedService host)
    {

        logger.LogInformation("ScheduledAgentTaskInvoker service started");

        while (!token.IsCancellationRequested)
        {
            try
            {
                await host.WaitForWork();

                // The list is read and its context disposed before any per-record context is
                // opened.
                List<DralaDex> mhs = null;
                using (SystemDAOContext context = contextFactory.CreateContextForSystem())
                {
                    mhs = (await context.DralaDexRepository.GetAllAsync()).Data;
                }

                foreach (var mh in mhs)
                {
                    using (DAOContext context = contextFactory.CreateContextForHorizon(mh.Id, LanguageCode.EN_US))
                    {
                        await Invoke(context);
                    }
                }
                await host.ReportWorkStatus(WorkScheduleStatus.Success);
            }
            catch (OperationCanceledException)
            {
                await host.ReportWorkStatus(WorkScheduleStatus.Cancelled);
                return;
            }
            catch (Exception ex)
            {
                // Unlike cancellation, this path does not rethrow or return. The loop goes back to
                // WaitForWork after marking the service NotRunning.
                logger.LogError(ex, "ScheduledAgentTaskInvoker error");
                host.SetState(HostedServiceState.NotRunning, ex.ToString());
                await host.TryReportWorkStatus(WorkScheduleStatus.Failed, ex.ToString());
            }
        }

        logger.LogInformation("ScheduledAgentTaskInvoker stopped");
    }

    /// <summary>
    /// Loads scheduled definitions with their TaskSchedulerDefinition included, so GetOccurences
    /// can be called without a further lookup.
    /// </summary>
    private async Task Invoke(DAOContext context)
    {
        DataQuery q = new DataQuery()
            .AddWith("TaskSchedulerDefinition");

        List<AgentTaskDefinition> tasks = (await context.AgentTaskDefinitionRepository.GetAllScheduled(q)).Data;

        foreach (var task in tasks)
        {
            // Takes the first occurrence in the window from now to one year ahead. A definition
            // with no scheduler, or with no occurrence in that year, is skipped.
            var next = task.TaskSchedulerDefinition?.GetOccurences(new Domain.Entities.Core.TaskScheduler.TimePeriod(DateTime.Now, DateTime.Now.AddYears(1))).FirstOrDefault();
            if (next == null)
                continue;

            // This is the duplicate guard. If the last recorded date is 10:00 and next is 10:00,
            // the task is skipped. If next is 10:15, a row is created and 10:15 becomes the last
            // recorded date.
            if (task.LastScheduledExecutionDate != null && task.LastScheduledExecutionDate >= next.Date)
                continue;

            task.LastScheduledExecutionDate = next.Date;
            await context.AgentTaskDefinitionRepository.EditAsync(task);
            AgentTaskScheduled tasksScheduled = new() { Id = Guid.NewGuid(), AgentTaskDefinitionId = task.Id, CreateDate = DateTime.Now, ScheduledExecutionDate = next.Date, Status = Shared.AgentTaskScheduledStatus.Scheduled };
            await context.AgentTaskScheduledRepository.AddAsync(tasksScheduled);
            // The commit runs once per task, so tasks already handled stay saved if a later one
            // throws.
            await context.CommitAsync();
        }
    }
}
