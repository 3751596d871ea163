/*
 * Runs a background loop that waits for the host to signal work, reads every DralaDex through a
 * system context, then opens a separate context for each DralaDex and queues its due scheduled
 * rules. For each rule it queues, it stamps the next occurrence date on the rule and adds a
 * ScheduledRuleQueue entry, committing both together. It reports each run to the host as Success,
 * Cancelled or Failed. A failure is logged and marks the host as crashed, but the loop keeps
 * going.
 */
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using DralaDex = Pelbefen.Domain.Entities.DralaDex;
public class ScheduledRulesInvoker
{
    private readonly DAOContextFactory contextFactory;
    private readonly Microsoft.Extensions.Logging.ILogger<RulesInvoker> logger;
    private readonly ICallingUserService userService;
    private readonly TimeSpan invokeInterval = TimeSpan.FromMinutes(15);


    public ScheduledRulesInvoker(DAOContextFactory contextFactory, ICallingUserService userService, Microsoft.Extensions.Logging.ILogger<RulesInvoker> logger)
    {
        this.contextFactory = contextFactory;
        this.logger = logger;
        this.userService = userService;
    }


    public async Task DoWorkAsync(CancellationToken token, IHorizonHostedService host)
    {
        logger.LogInformation("ScheduledRulesInvoker service started");
        while (!token.IsCancellationRequested)
        {
            try
            {
                // Each pass of the loop starts only when the host hands over a run.
                await host.WaitForWork();
                List<DralaDex>? workload = null;
                using (var context = contextFactory.CreateContextForSystem())
                {
                    workload = ( await context.DralaDexRepository.GetAllAsync()).Data;
                }

                // The system context is already disposed by here. Each DralaDex gets its own
                // context, which is disposed once its rules are queued.
                foreach (var item in workload)
                {

                    using var context = contextFactory.CreateContextForHorizon(item.Id);
                    await Invoke(context);

                }
                await host.ReportWorkStatus(WorkScheduleStatus.Success);
            }
            catch (OperationCanceledException)
            {
                // Cancellation ends the job for good, while other exceptions fall through to the
                // next loop pass.
                await host.ReportWorkStatus(WorkScheduleStatus.Cancelled);
                return;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "ScheduledRulesInvoker error");
                host.SetState(HostedServiceState.Crashed, ex.ToString());
                await host.TryReportWorkStatus(WorkScheduleStatus.Failed, ex.ToString());
            }

        }
        logger.LogInformation("ScheduledRulesInvoker stopped");

        return;
    }

    async Task Invoke(DAOContext context)
    {

        var query = new Utilities.DataQueries.DataQuery().AddWith("Schedule");

        var rulesToProcess = await context.RuleDefinitionRepository.GetAllScheduled(query);
        var allRules = rulesToProcess.Data.ToList();
        foreach (var rule in allRules.Where(x=>x.IsActive))
        {
            // Takes the first occurrence between now and one year ahead. A rule with no schedule,
            // or with no occurrence in that window, is skipped.
            var schedule = rule.Schedule?.GetOccurences(new Domain.Entities.Core.TaskScheduler.TimePeriod(DateTime.Now, DateTime.Now.AddYears(1))).FirstOrDefault();
            // A stamp equal to or later than that occurrence means it was already queued. For
            // example, if tomorrow's occurrence was stamped on an earlier pass, the rule is
            // skipped until its next occurrence moves later.
            if (schedule is null || ( rule.LastScheduledExecutionDate != null && rule.LastScheduledExecutionDate >= schedule.Date))
            {
                continue;
            }
            rule.LastScheduledExecutionDate = schedule.Date;
            await context.RuleDefinitionRepository.EditAsync(rule);

            var queueItem = new ScheduledRuleQueue()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                RuleId = rule.Id,
                CreateDate = DateTime.Now,
                ScheduledExecutionDate = schedule.Date,
                Status = (int)default(Shared.WorkSchedules.WorkScheduleStatus)

            };

            await context.ScheduledRuleQueueRepository.AddAsync(queueItem);
            // Committing once per rule saves the stamped date and its queue entry together.
            await context.CommitAsync();

        }

    }


}
