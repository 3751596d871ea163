/*
 * Recalculates elapsed time, due date and remaining time for the unfinished SLA records of open
 * issues, either in a background loop over every horizon or for one issue on demand. The loop
 * waits for the host to signal work and reads horizon ids through a system context. For each
 * horizon it opens a separate context, loads the SLA definitions with their schedule's excluded
 * dates, updates each open issue's SLAs, and commits once. Both paths share UpdateIssueSla, which
 * counts wall-clock time when a definition has no schedule and schedule time minus pauses when it
 * has one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using Pelbefen.Domain.Entities.Core.Schedule;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Shared.WorkSchedules;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Issues
{
    public class IssueSLAUpdater
    {
        private readonly DAOContextFactory contextFactory;
        private readonly ILogger<IssueSLAUpdater> logger;
        private TimeSpan updateInterval = TimeSpan.FromMinutes(5);
        public IssueSLAUpdater(DAOContextFactory contextFactory, ILogger<IssueSLAUpdater> logger)
        {
            this.contextFactory = contextFactory;
            this.logger         = logger;
        }
        /// <summary>
        /// Runs until the token is cancelled. A failed pass is logged and reported as Failed, then
        /// the loop goes back to waiting. OperationCanceledException reports Cancelled and returns
        /// at once, so the stopped message is not logged on that path.
        /// </summary>
        public async Task DoWorkAsync(CancellationToken token, IHorizonHostedService host)
        {
            logger.LogInformation("IssueSLAUpdater service started");
            while (!token.IsCancellationRequested)
            {
                try
                {
                    // The host decides when each pass starts, so this loop has no timing of its
                    // own.
                    await host.WaitForWork();
                    List<Guid> horizonIds = new List<Guid>();
                    using (var systemContext = contextFactory.CreateContextForSystem())
                        horizonIds = (await systemContext.DralaDexRepository.GetAllAsync()).Data.Select(x => x.Id).ToList();
                    foreach (Guid horizonId in horizonIds)
                    {
                        // Each horizon gets its own context, disposed at the end of the iteration.
                        // If a later horizon throws, the horizons already committed keep their
                        // changes.
                        using var context = contextFactory.CreateContextForHorizon(horizonId);
                        var slaDefinitions = await context.SLADefinitionRepository.GetAllAsync(new DataQuery()
                                                                                                   { With = new List<string>() { "ScheduleDefinition.ExcludedDates" } });
                        var useDueDateForSLA = (await context.Configuration.GetValueByKey(ConfigurationKey.UseOnlyDueDateSLA, "0"));
                        // The setting defaults to "0" when absent, and then both the SLA due date
                        // and the plain due date are written. Any other value writes only the SLA
                        // due date.
                        var useDueDateSLAAndDueDate = useDueDateForSLA == "0";
                        var openIssueIds = await context.IssueRepository.GetAllOpenedIds(new DataQuery());
                        // The SLAs for all open issues are fetched in one query and split per
                        // issue in memory below.
                        var issueSlas = await context.IssueSLARepository.GetByIssueIds(openIssueIds,
                                                                                       new DataQuery()
                                                                                           { With = new List<string>() { "IssueSLAHistory" } });
                        foreach (Guid issueId in openIssueIds)
                        {
                            var slas = issueSlas.Data.Where(c => c.IssueId == issueId && c.SLAStatus != IssueSLAStatus.Completed)
                                                .ToList();
                            // Sorts ascending with null due dates treated as DateTime.MinValue.
                            // When several SLADueDate SLAs exist, the one processed last
                            // overwrites the issue's due dates.
                            slas = slas.OrderBy(s => s.DueDate.GetValueOrDefault()).ToList();
                            foreach (var sla in slas)
                            {
                                // A missing definition yields null. UpdateIssueSla then takes its
                                // wall-clock path, and the SLADueDate check below is false.
                                var slaDefinition = slaDefinitions.Data.FirstOrDefault(d => d.Id == sla.SLADefinitionId);
                                UpdateIssueSla(sla, slaDefinition);
                                // The history is included in the query and is cleared only after
                                // UpdateIssueSla has used the SLA, before the SLA is saved.
                                sla.IssueSLAHistory = null;
                                await context.IssueSLARepository.EditAsync(sla);
                                if (slaDefinition?.SLAAction == SLADefinitionAction.SLADueDate)
                                {
                                    context.IssueRepository.EditDueDateSLA(issueId, sla.DueDate);
                                    if (useDueDateSLAAndDueDate)
                                    {
                                        context.IssueRepository.EditDueDate(issueId, sla.DueDate);
                                    }
                                }
                            }
                        }
                        await context.CommitAsync();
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
                    logger.LogError(ex, "IssueSLAUpdater service exception");
                    host.LastError =ex.ToString();
                    await host.TryReportWorkStatus(WorkScheduleStatus.Failed,ex.ToString());
                    
                }
            }
            logger.LogInformation("IssueSLAUpdater service stopped");
        }

        /// <summary>
        /// Applies the same rules to one issue on the caller's context and commits it. Each SLA's
        /// definition is fetched separately. It returns true whenever it finishes, and exceptions
        /// reach the caller.
        /// </summary>
        public static async Task<bool> UpdateSingleIssue(DAOContext context, Guid issueId)
        {
            var useDueDateForSLA = (await context.Configuration.GetValueByKey(ConfigurationKey.UseOnlyDueDateSLA, "0"));
            var issueSlas = (await context.IssueSLARepository.GetAll(issueId,
                                                                                 new DataQuery()
                                                                                     { With = new List<string>() { "IssueSLAHistory" } })).Data;
            var slas = issueSlas.Where(c =>  c.SLAStatus != IssueSLAStatus.Completed)
                                .ToList();
            slas = slas.OrderBy(s => s.DueDate.GetValueOrDefault()).ToList();
            foreach (var sla in slas)
            {
                var slaDefinitions = await context.SLADefinitionRepository.GetAsync(sla.SLADefinitionId,new DataQuery()
                                                                                               { With = new List<string>() { "ScheduleDefinition.ExcludedDates" } });    
                var slaDefinition = slaDefinitions.Data.FirstOrDefault();
                UpdateIssueSla(sla, slaDefinition);
                sla.IssueSLAHistory = null;
                await context.IssueSLARepository.EditAsync(sla);
                if (slaDefinition?.SLAAction == SLADefinitionAction.SLADueDate)
                {
                    context.IssueRepository.EditDueDateSLA(issueId, sla.DueDate);
                    if (useDueDateForSLA == "0")
                    {
                        context.IssueRepository.EditDueDate(issueId, sla.DueDate);
                    }
                }

            }

            await context.CommitAsync();
            return true;
        }

        private static void UpdateIssueSla(IssueSLA issueSla, Domain.Entities.HelpDesk.SLADefinition? slaDefinition)
        {
            if (slaDefinition?.ScheduleDefinition == null)
            {
                // Without a schedule, duration is kept as stored. For example, a start of 10:00,
                // 3600 seconds of duration and a time of 10:20 with no end date give 1200 elapsed
                // seconds, a due date of 11:00 and 40 minutes remaining.
                var endTime = issueSla.EndDate ?? DateTime.Now;
                //set actual elapsed time
                issueSla.ElapsedTimeInSeconds = (int)(endTime - issueSla.StartDate).TotalSeconds;
                issueSla.DueDate              = issueSla.StartDate.AddSeconds(issueSla.DurationInSeconds);
                issueSla.RemainingTime        = issueSla.DueDate - endTime;
            }
            else
            {
                var endTime = issueSla.EndDate ?? DateTime.Now;
                var timeInSchedule = slaDefinition.ScheduleDefinition.GetTimeInSchedule(new TimePeriod(issueSla.StartDate, endTime));
                // Pauses count only for the part that falls inside the schedule, so a pause
                // outside working hours adds nothing.
                var totalPauseTime = issueSla.GetPausePeriodsUntil(endTime).Sum(period => (int)slaDefinition.ScheduleDefinition.GetTimeInSchedule(period).TotalSeconds);
                issueSla.DurationInSeconds = slaDefinition.DurationInSeconds;
                issueSla.ElapsedTimeInSeconds = (int)timeInSchedule.TotalSeconds - totalPauseTime;
                // The due date is pushed out by the paused time. For example, 7200 seconds of
                // duration plus 1800 seconds paused gives the point 9000 scheduled seconds after
                // the start. Remaining time goes negative once that point has passed.
                var dueDateTime = slaDefinition.ScheduleDefinition.GetScheduledEnd(issueSla.StartDate, TimeSpan.FromSeconds((long)(slaDefinition.DurationInSeconds + totalPauseTime)));

                issueSla.RemainingTime = dueDateTime - endTime;
                issueSla.DueDate       = dueDateTime;
            }
        }
    }
}
