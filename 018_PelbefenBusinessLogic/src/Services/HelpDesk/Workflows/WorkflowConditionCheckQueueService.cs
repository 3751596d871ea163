/*
 * Runs a background loop that, each time its host signals work, evaluates queued workflow
 * conditions for every horizon and advances the affected issue workflows. A system context lists
 * the horizons, and a separate context is opened per horizon: periodic queue entries get one pass,
 * while non-periodic entries are polled in up to four passes. Check evaluates each entry, stores
 * the result, closes the entry once it reaches the awaited outcome and, when a workflow node is
 * named, hands the result to WorkflowAutomator. Each run ends by reporting Success, Cancelled or
 * Failed to the host.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Workflows
{
    using DralaDex = Pelbefen.Domain.Entities.DralaDex;
    public class WorkflowConditionCheckQueueService
    {
        private readonly DAOContextFactory contextFactory;
        private readonly ICallingUserService userService;
        private readonly Microsoft.Extensions.Logging.ILogger<WorkflowConditionCheckQueueService>? logger;
        private readonly IServiceProvider serviceProvider;

        private readonly TimeSpan checkInterval = TimeSpan.FromSeconds(15);

        public WorkflowConditionCheckQueueService(DAOContextFactory contextFactory, IServiceProvider serviceProvider)
        {
            this.contextFactory = contextFactory;
            this.userService = serviceProvider.GetService<ICallingUserService>()!;
            // The logger may be absent, so every log call below goes through the null-conditional
            // operator.
            this.logger = serviceProvider.GetService<Microsoft.Extensions.Logging.ILogger<WorkflowConditionCheckQueueService>>();
            this.serviceProvider = serviceProvider;
        }

        public async Task DoWorkAsync(CancellationToken token, IHorizonHostedService host)
        {
            logger?.LogInformation("WorkflowConditionCheckQueueService service started");

            while (!token.IsCancellationRequested)
            {
                try
                {
                    // Blocks until the host schedules a run; each iteration of the outer loop is
                    // one scheduled run.
                    await host.WaitForWork();

                    List<DralaDex> horizons;
                    // The horizon list is read through a system context, which is disposed before
                    // any per-horizon context is opened.
                    using (var context = contextFactory.CreateContextForSystem())
                    {
                        horizons = (await context.DralaDexRepository.GetAllAsync()).Data;
                    }

                    var anyConditions = false;
                    var retries = 4;

                    foreach (var horizon in horizons)
                    {
                        // Each horizon gets its own context, disposed at the end of its iteration;
                        // the periodic pass result does not affect the polling below.
                        using var tenantContext = contextFactory.CreateContextForHorizon(horizon.Id);
                        await CheckPeriodic(tenantContext);
                    }

                    // Polls until some pass finds at least one non-periodic entry, or four passes
                    // are used. Example: with an empty queue every pass finds nothing and waits 15
                    // seconds, so the run ends after four passes and about 60 seconds; if the
                    // second pass finds an entry, the loop stops there without waiting.
                    do
                    {
                        foreach (var horizon in horizons)
                        {
                            using var tenantContext = contextFactory.CreateContextForHorizon(horizon.Id);
                            anyConditions |= await CheckNonPeriodic(tenantContext);
                        }

                        retries--;
                        if (!anyConditions)
                        {
                            // Cancelling the token during this wait throws
                            // OperationCanceledException, which the handler below reports as
                            // Cancelled before leaving the method.
                            await Task.Delay(checkInterval, token);
                        }
                    }
                    while (!anyConditions && retries > 0 && !token.IsCancellationRequested);

                    await host.ReportWorkStatus(WorkScheduleStatus.Success);
                }
                catch (OperationCanceledException)
                {
                    await host.ReportWorkStatus(WorkScheduleStatus.Cancelled);
                    return;
                }
                catch (Exception ex)
                {
                    logger?.LogError(ex, "WorkflowConditionCheckQueueService error");

                    // Any other failure marks the host as crashed and tries to report Failed;
                    // errors from that report are swallowed and the outer loop goes back to
                    // waiting for work.
                    host.SetState(HostedServiceState.Crashed, ex.ToString());
                    try
                    {
                        await host.TryReportWorkStatus(WorkScheduleStatus.Failed, ex.ToString());
                    }
                    catch { }
                }
            }

            logger?.LogInformation("WorkflowConditionCheckQueueService stopped");
        }

        private async Task<bool> CheckNonPeriodic(DAOContext context)
        {
            var conditionsToCheck = await context.WorkflowConditionCheckQueueRepository.GetNonPeriodicToCheck();
            return await Check(context, conditionsToCheck);
        }
        private async Task<bool> CheckPeriodic(DAOContext context)
        {
            var conditionsToCheck = await context.WorkflowConditionCheckQueueRepository.GetPeriodicToCheck();
            return await Check(context, conditionsToCheck);
        }

        /// <summary>
        /// Returns true when the list had at least one entry, whether or not any condition matched.
        /// </summary>
        private async Task<bool> Check(DAOContext context, List<Domain.Entities.HelpDesk.Workflows.WorkflowConditionCheckQueue> conditionsToCheck)
        {
            var anyOpen = false;

            foreach (var item in conditionsToCheck)
            {
                anyOpen = true;

                // The condition is evaluated against a stub issue that carries only the Id.
                var issue = new Issue
                {
                    Id = item.IssueId!.Value,
                };
                var workflowCondition = (await context.WorkflowConditionRepository.GetAsync(item.WorkflowConditionId!.Value)).Data.FirstOrDefault();

                var issueFits = await new SubjectConditionFactory().Create([issue], workflowCondition!, context, userService).CheckConditionAsync();
                // The check result is stored on the entry on every pass, matched or not.
                await context.WorkflowConditionCheckQueueRepository.SetLastCheck(item.Id, issueFits);

                // && binds tighter than ||, so an entry closes when it waits for true and the
                // issue fits, or waits for false and it does not; an entry with neither flag set
                // is never closed here.
                if (item.CheckUntilTrue && issueFits || item.CheckUntilFalse && !issueFits)
                {
                    await context.WorkflowConditionCheckQueueRepository.SetStatus(item.Id, 1);

                    if (item.WorkflowNodeId != null)
                    {
                        // The automator needs the issue's current workflow and stage, so both are
                        // read before it is built.
                        var issueWorkflowId = await context.IssueRepository.GetIssueWorkflowId(item.IssueId!.Value);
                        var issueWorkflowStageId = await context.IssueRepository.GetIssueWorkflowStageId(item.IssueId!.Value);
                        var automator = new WorkflowAutomator(new Issue
                        {
                            Id = item.IssueId.Value,
                            WorkflowId = issueWorkflowId,
                            WorkflowStageId = issueWorkflowStageId
                        }, context, serviceProvider);

                        await automator.AutomateCondition(item.WorkflowNodeId.Value, issueFits);
                    }
                }
            }

            return anyOpen;
        }
    }
}
