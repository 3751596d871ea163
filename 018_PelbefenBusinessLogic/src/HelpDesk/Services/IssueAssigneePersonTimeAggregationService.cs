/*
 * Accumulates, per issue, how many seconds each assignee group and each assignee person held the
 * issue, and how many of those seconds fell inside in-progress SLA periods. Aggregate waits for
 * the host to signal work, then runs AggregateIssueAssigneePersonAndGroupTime once per DralaDex
 * context. That method picks a window from the last aggregation time (or a configured start) to
 * now and runs two passes. The first credits open issues with no changes in the window with the
 * full window. The second rebuilds assignee intervals from history records in the window and
 * intersects them with SLA periods from ProcessIssueSLA. Both passes add to existing
 * IssueAssigneePersonAggregateTime rows or insert new ones, and the changes are saved by a single
 * commit per context.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core.Schedule;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;
using static Pelbefen.DataAccess.Core.Repositories.IssueHistoryDAORepository;
using static Pelbefen.DataAccess.Core.Repositories.IssueSLAHistoryDAORepository;

namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    /// <summary>
    /// Holds no per-run state in fields: everything a run needs is loaded from the DAOContext it is
    /// given and passed down through method parameters.
    /// </summary>
    public class IssueAssigneePersonTimeAggregationService
    {
        /// <summary>
        /// Supplies both the system-wide context used to list DralaDex records and one context per
        /// DralaDex for the actual aggregation.
        /// </summary>
        private readonly DAOContextFactory contextFactory;
        private readonly IMapper mapper;
        private readonly ILogger<IssueAssigneePersonTimeAggregationService> logger;

        public IssueAssigneePersonTimeAggregationService(DAOContextFactory contextFactory, IMapper mapper, ILogger<IssueAssigneePersonTimeAggregationService> logger)
        {
            this.contextFactory = contextFactory;
            this.mapper = mapper;
            this.logger = logger;
        }

        /// <summary>
        /// Loops until cancellation is requested, doing one full work cycle per signal from the
        /// host. Cancellation reports Cancelled and ends the method. Any other exception is logged,
        /// stored in host.LastError and reported as Failed, and the loop then goes back to waiting.
        /// The host is dereferenced unconditionally, so a non-null host is required.
        /// </summary>
        public async Task Aggregate(CancellationToken cancellationToken, IHorizonHostedService? host)
        {
            this.logger.LogInformation("IssueAssigneePersonTimeAggregationService service started");
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // Blocks until the host says work is due; a cancellation raised here lands in
                    // the OperationCanceledException handler below.
                    await host!.WaitForWork();
                    var dralaDexs = new List<Domain.Entities.DralaDex>();
                    // The system context is disposed as soon as the DralaDex list is read, so only
                    // the list itself is used afterwards.
                    using (var systemContext = this.contextFactory.CreateContextForSystem())
                    {
                        dralaDexs = (await systemContext.DralaDexRepository.GetAllAsync()).Data;
                    }

                    foreach (var horizon in dralaDexs)
                    {
                        // Each DralaDex gets its own context and its own commit. An exception in
                        // one of them skips the remaining ones for this cycle, while earlier
                        // commits stay saved.
                        using (var context = this.contextFactory.CreateContextForHorizon(horizon.Id, LanguageCode.EN_US))
                        {
                            await this.AggregateIssueAssigneePersonAndGroupTime(context);
                        }
                    }

                    // Reached only when every DralaDex was processed without an exception.
                    await host.ReportWorkStatus(WorkScheduleStatus.Success);
                }
                catch (OperationCanceledException)
                {
                    await host!.ReportWorkStatus(WorkScheduleStatus.Cancelled);
                    // Returning here skips the "stopped" log line at the end of the method.
                    return;
                }
                catch (Exception ex)
                {
                    this.logger.LogError(ex, "IssueAssigneePersonTimeAggregationService error");
                    host!.LastError = ex.ToString();
                    // After reporting the failure the while loop continues, so the next cycle
                    // starts at the next WaitForWork.
                    await host!.TryReportWorkStatus(WorkScheduleStatus.Failed, ex.ToString());
                }
            }

            this.logger.LogInformation("IssueAssigneePersonTimeAggregationService stopped");
        }

        /// <summary>
        /// Defines the aggregation window and runs both passes over it. The window starts at the
        /// repository's last aggregation time, or at the configured time when no aggregate exists
        /// yet, and ends at the current UTC time. Example: last aggregation 10:00:00 and now
        /// 10:05:00 give a 300-second window. The configured time is also passed to both passes as
        /// the lower bound on issue creation. Every written row gets currentAggregateionTime as its
        /// LastAggregationTime, and nothing is saved until the CommitAsync after both passes.
        /// </summary>
        public async Task AggregateIssueAssigneePersonAndGroupTime(DAOContext context)
        {
            var dateTime = await context.Configuration.GetByKey(ConfigurationKey.LastIssueAssigneePersonAggregationTime);
            // If the configuration entry is missing or its value does not parse as a date, the
            // exception propagates up to Aggregate's generic catch and the cycle is reported as
            // Failed.
            var confDateTime = DateTime.Parse(dateTime.Data.FirstOrDefault().Value);
            var lastAggregationTime = await context.IssueAssigneePersonAggregateTimeRepository.GetLastAggregateionTime();
            if (!lastAggregationTime.HasValue)
                lastAggregationTime = confDateTime;
            // Taken once so both passes and every row written in this run share exactly the same
            // window end.
            var currentAggregateionTime = DateTime.UtcNow;
            await this.ProcessIssueWithouthHistory(context, confDateTime, lastAggregationTime.Value, currentAggregateionTime);
            await this.ProcessIssueHistory(context, confDateTime, lastAggregationTime.Value, currentAggregateionTime);
            await context.CommitAsync();
        }

        /// <summary>
        /// Handles open issues whose history has no changes inside the window, so their assignees
        /// held them for the whole window. SLA history, schedule definitions and existing aggregate
        /// rows are loaded in bulk for all such issues before the loop. Inside the loop they are
        /// only filtered in memory per issue.
        /// </summary>
        private async Task ProcessIssueWithouthHistory(
            DAOContext context,
            DateTime createdAfter,
            DateTime lastAggregationTime,
            DateTime currentAggregateionTime)
        {
            // The same window length is credited to every assignee of every issue in this pass.
            // The int cast truncates, so a window of 330.9 seconds counts as 330.
            var totalTimeInSeconds = (int)((currentAggregateionTime - lastAggregationTime).TotalSeconds);
            var issuesWithNoChanges = await context.IssueRepository.GetAllOpenIssuesWithNoChanges(createdAfter, lastAggregationTime, currentAggregateionTime);
            var issueIds = issuesWithNoChanges.Select(x => x.Id).ToList();
            var SLAHistory = await context.IssueSLAHistoryRepository.GetAllForIssueIdsAsync(issueIds, createdAfter, lastAggregationTime, currentAggregateionTime);
            var slaShedulers = (await context.ScheduleDefinition.GetAllAsync()).Data;
            var lastAggregatesAll = await context.IssueAssigneePersonAggregateTimeRepository.GetAllIssuesAggregationTimes(issueIds);
            foreach (var issue in issuesWithNoChanges)
            {
                var lastAggregates = lastAggregatesAll.Where(x => x.IssueId == issue.Id).ToList();
                var issueSLAHistory = SLAHistory.Where(x => x.IssueId == issue.Id).ToList();
                // SLA time is computed per issue, not per assignee, so the group and every person
                // of the issue receive the same SLA total.
                var slaPeriods = await this.ProcessIssueSLA(context, lastAggregationTime, currentAggregateionTime, issue.Id, issueSLAHistory);

                var slaTotalTimeInSeconds = 0;
                if (slaPeriods.Any())
                    foreach (var period in slaPeriods)
                    {
                        if (period.SchedulerDefinitionId != null)
                        {
                            var shedule = slaShedulers.FirstOrDefault(x => x.Id == period.SchedulerDefinitionId);
                            // Periods bound to a schedule count only the time GetTimeInSchedule
                            // returns for the span. The span is converted from UTC to local time
                            // before it is passed in.
                            slaTotalTimeInSeconds += (int)shedule.GetTimeInSchedule(new TimePeriod(period.StartDate.Value.ToLocalTime(), period.EndDate.Value.ToLocalTime())).TotalSeconds;
                        }
                        else
                        {
                            // Without a schedule the SLA time is the plain elapsed time between
                            // start and end.
                            slaTotalTimeInSeconds += (int)(period.EndDate - period.StartDate).Value.TotalSeconds;
                        }
                    }

                // Group and person totals are separate rows of the same entity. A group row has
                // AssigneeGroupId set, and a person row has AssigneePersonId set.
                if (issue.AssigneeGroupId != null)
                {
                    // Only this issue's rows are searched. An existing row has the window and SLA
                    // seconds added to it, and a missing one is created with these values as its
                    // starting totals.
                    var existingGroup = lastAggregates.FirstOrDefault(x => x.AssigneeGroupId == issue.AssigneeGroupId);
                    if (existingGroup != null)
                    {
                        existingGroup.TimeInSeconds += totalTimeInSeconds;
                        existingGroup.LastAggregationTime = currentAggregateionTime;
                        existingGroup.SLATimeInSeconds += slaTotalTimeInSeconds;
                        await context.IssueAssigneePersonAggregateTimeRepository.EditAsync(existingGroup);
                    }
                    else
                    {
                        var newGroup = new Domain.Entities.HelpDesk.IssueAssigneePersonAggregateTime
                        {
                            Id = Guid.NewGuid(),
                            DralaDexId = context.DralaDexId,
                            IssueId = issue.Id,
                            AssigneeGroupId = issue.AssigneeGroupId,
                            TimeInSeconds = totalTimeInSeconds,
                            SLATimeInSeconds = slaTotalTimeInSeconds,
                            LastAggregationTime = currentAggregateionTime
                        };
                        await context.IssueAssigneePersonAggregateTimeRepository.AddAsync(newGroup);
                    }
                }

                // Each person assigned to the issue is credited independently with the full window
                // and the issue's SLA total.
                if (issue.AssigneePersonIds.Any())
                    foreach (var assigneePerosnId in issue.AssigneePersonIds)
                    {
                        var existingPerson = lastAggregates.FirstOrDefault(x => x.AssigneePersonId == assigneePerosnId);
                        if (existingPerson != null)
                        {
                            existingPerson.TimeInSeconds += totalTimeInSeconds;
                            existingPerson.SLATimeInSeconds += slaTotalTimeInSeconds;
                            existingPerson.LastAggregationTime = currentAggregateionTime;
                            await context.IssueAssigneePersonAggregateTimeRepository.EditAsync(existingPerson);
                        }
                        else
                        {
                            var newPerson = new Domain.Entities.HelpDesk.IssueAssigneePersonAggregateTime
                            {
                                Id = Guid.NewGuid(),
                                DralaDexId = context.DralaDexId,
                                IssueId = issue.Id,
                                AssigneePersonId = assigneePerosnId,
                                TimeInSeconds = totalTimeInSeconds,
                                SLATimeInSeconds = slaTotalTimeInSeconds,
                                LastAggregationTime = currentAggregateionTime
                            };
                            await context.IssueAssigneePersonAggregateTimeRepository.AddAsync(newPerson);
                        }
                    }
            }
        }

        /// <summary>
        /// Turns the SLA history of one issue into closed periods inside the window. Records are
        /// walked in CreatedDate order. An InProgress record opens a period at its time. Any other
        /// status closes the still-open period of the same IssueSLAId. If no period is open and no
        /// non-InProgress record has been seen yet, the SLA is taken to have been running since the
        /// window start. Open periods end at currentAggregateionTime. Example: window 10:00 to
        /// 11:00 with Paused at 10:20 and InProgress at 10:40 gives periods 10:00 to 10:20 and
        /// 10:40 to 11:00, 40 minutes in all.
        /// </summary>
        private async Task<List<SLAPeriodsToAggregate>> ProcessIssueSLA(
            DAOContext context,
            DateTime lastAggregationTime,
            DateTime currentAggregateionTime,
            Guid issueId,
            List<IssueSLAHistoryForAssigneePersonGroupAggregation> slaHistory)
        {
            var result = new List<SLAPeriodsToAggregate>();
            if (slaHistory.Any())
            {
                var SLAExistsInPeriod = false;
                foreach (var item in slaHistory.OrderBy(x => x.CreatedDate))
                {
                    if (item.SLAStatus == (int)Pelbefen.Shared.Helpdesk.IssueSLAStatus.InProgress)
                        result.Add(new SLAPeriodsToAggregate
                        {
                            IssueSLAId = item.IssueSLAId,
                            SchedulerDefinitionId = item.ScheduleDefinitionId,
                            StartDate = item.CreatedDate.ToUniversalTime()
                        });
                    else
                    {
                        // The match requires the same IssueSLAId, so periods of different SLAs on
                        // one issue are opened and closed independently.
                        var addedActiveSLA = result.FirstOrDefault(x => x.EndDate == null && x.IssueSLAId == item.IssueSLAId);
                        if (addedActiveSLA != null)
                        {
                            addedActiveSLA.EndDate = item.CreatedDate.ToUniversalTime();
                        }
                        else if (!SLAExistsInPeriod)
                        {
                            // This period starts at lastAggregationTime rather than at a record
                            // time. It stands for time before the first status change in the
                            // window.
                            result.Add(new SLAPeriodsToAggregate
                            {
                                IssueSLAId = item.IssueSLAId,
                                SchedulerDefinitionId = item.ScheduleDefinitionId,
                                StartDate = lastAggregationTime,
                                EndDate = item.CreatedDate.ToUniversalTime()
                            });
                        }

                        // Set after any non-InProgress record, including one that closed a matched
                        // period. From then on, an unmatched non-InProgress record adds nothing.
                        SLAExistsInPeriod = true;
                    }
                }
            }
            else
            {
                // With no SLA changes in the window, the state at the window start decides. If the
                // last record before it is InProgress, the whole window counts. If there is no
                // such record, or it has another status, the result is empty.
                var lastSLAHistory = await context.IssueSLAHistoryRepository.GetLastIssueSLAHistory(issueId, lastAggregationTime);
                if (lastSLAHistory?.SLAStatus == (int)Pelbefen.Shared.Helpdesk.IssueSLAStatus.InProgress)
                    result.Add(new SLAPeriodsToAggregate
                    {
                        IssueSLAId = lastSLAHistory.IssueSLAId,
                        SchedulerDefinitionId = lastSLAHistory.ScheduleDefinitionId,
                        StartDate = lastAggregationTime,
                        EndDate = currentAggregateionTime
                    });
            }

            FillEmptyEndDay(result, currentAggregateionTime);
            return result;
        }

        /// <summary>
        /// Handles issues that have history records inside the window. The records are grouped by
        /// issue, and for each issue the group intervals and person intervals are rebuilt
        /// separately. Each set of intervals is intersected with the issue's SLA periods and summed
        /// per assignee id. The sums are then added to the existing aggregate rows or written as
        /// new ones.
        /// </summary>
        private async Task ProcessIssueHistory(DAOContext context, DateTime createdAfter, DateTime lastAggregationTime, DateTime currentAggregateionTime)
        {
            var historyRecords = await context.IssueHistoryRepository.GetAllIssueHistoryForAggregationTime(createdAfter, lastAggregationTime, currentAggregateionTime);
            var grouped = historyRecords.GroupBy(x => x.IssueId);
            var issueIds = grouped.Select(x => x.Key).ToList();
            var lastAggregatesAll = await context.IssueAssigneePersonAggregateTimeRepository.GetAllIssuesAggregationTimes(issueIds);
            var SLAHistory = await context.IssueSLAHistoryRepository.GetAllForIssueIdsAsync(issueIds, createdAfter, lastAggregationTime, currentAggregateionTime);
            var slaShedulers = (await context.ScheduleDefinition.GetAllAsync()).Data;

            foreach (var group in grouped)
            {
                var lastAggregates = lastAggregatesAll.Where(x => x.IssueId == group.Key).ToList();
                var issueSLAHistory = SLAHistory.Where(x => x.IssueId == group.Key).ToList();
                var slaPeriods = await this.ProcessIssueSLA(context, lastAggregationTime, currentAggregateionTime, group.Key, issueSLAHistory);
                
                // Closed-date records are kept alongside the group records because closing and
                // resuming an issue end and restart the group intervals. The HistoryDate ordering
                // matters because the interval builder assumes each end follows its start.
                var groupHistoryRecords = group.Where(x => x.SystemAttributeCode == SystemAttributeCode.IssueAssigneeGroup || x.SystemAttributeCode == SystemAttributeCode.IssueClosedDate).OrderBy(x => x.HistoryDate).ToList();
                var groupAggregates = await this.ProcessIssueHistoryForAssigneeGroup(
                                                    context,
                                                    groupHistoryRecords,
                                                    lastAggregationTime,
                                                    currentAggregateionTime);

                // Produces one slice per interval and overlapping SLA period. Summing the slices
                // by assignee id gives that assignee's SLA seconds.
                var groupAggregatesWitSLA = this.ProcessAggregatesWithSLA(groupAggregates, slaPeriods, slaShedulers);
                var slaByGroupAggregates = groupAggregatesWitSLA
                    .GroupBy(x => x.AssigneeAggregateId)
                    .Select(g => new
                    {
                        AssigneeGroupId = g.Key,
                        SLATimeInSeconds = g.Sum(x => x.SLATimeInSeconds)
                    })
                    .ToList();

                // Sums all intervals of the same group. A group that held the issue twice within
                // the window is credited with both spans.
                var AssigneeGroupFinishAggregates = groupAggregates
                    .GroupBy(x => x.AssigneeAggregateId)
                    .Select(g => new
                    {
                        AssigneeGroupId = g.Key,
                        TotalTimeInSeconds = g.Sum(x => x.TimeInSeconds)
                    })
                    .ToList();

                foreach (var item in AssigneeGroupFinishAggregates)
                {
                    // A group whose intervals overlap no SLA period gets 0 SLA seconds.
                    var SLATimeInSeconds = slaByGroupAggregates.FirstOrDefault(x => x.AssigneeGroupId == item.AssigneeGroupId)?.SLATimeInSeconds ?? 0;
                    await this.AddOrUpdateAggregateGroup(context, group.Key, currentAggregateionTime, lastAggregates, item.AssigneeGroupId, item.TotalTimeInSeconds, SLATimeInSeconds);
                }

                // Person intervals are rebuilt from person assignment records plus the same
                // closed-date records used for groups.
                var assigneePersonRecords = group.Where(x => x.SystemAttributeCode == SystemAttributeCode.IssueAssigneePerson || x.SystemAttributeCode == SystemAttributeCode.IssueClosedDate).OrderBy(x => x.HistoryDate).ToList();
                var personAggregates = await this.ProcessIssueHistoryForAssigneePerson(
                                                    context,
                                                    assigneePersonRecords,
                                                    lastAggregationTime,
                                                    currentAggregateionTime);

                var personAggregatesWitSLA = this.ProcessAggregatesWithSLA(personAggregates, slaPeriods, slaShedulers);
                var slaByPersonAggregates = personAggregatesWitSLA
                    .GroupBy(x => x.AssigneeAggregateId)
                    .Select(g => new
                    {
                        AssigneePersonId = g.Key,
                        SLATimeInSeconds = g.Sum(x => x.SLATimeInSeconds)
                    })
                    .ToList();
                var AssigneePersonFinishAggregates = personAggregates
                    .GroupBy(x => x.AssigneeAggregateId)
                    .Select(g => new
                    {
                        AssigneePersonId = g.Key,
                        TotalTimeInSeconds = g.Sum(x => x.TimeInSeconds)
                    })
                    .ToList();

                foreach (var item in AssigneePersonFinishAggregates)
                {
                    // A person whose intervals overlap no SLA period gets 0 SLA seconds.
                    var SLATimeInSeconds = slaByPersonAggregates.FirstOrDefault(x => x.AssigneePersonId == item.AssigneePersonId)?.SLATimeInSeconds ?? 0;
                    await this.AddOrUpdateAggregatePerson(context, group.Key, currentAggregateionTime, lastAggregates, item.AssigneePersonId, item.TotalTimeInSeconds, SLATimeInSeconds);
                }
            }
        }

        /// <summary>
        /// Intersects each assignee interval with the SLA periods and emits one clipped slice per
        /// overlap. The four conditions cover an SLA period that starts before and ends inside the
        /// interval, starts inside and ends at or after its end, lies fully inside, or encloses it.
        /// Spans that only touch at an endpoint do not match. A null date makes every lifted
        /// comparison false, so such an entry matches nothing. Only SLATimeInSeconds of the
        /// returned slices is used by the caller.
        /// </summary>
        private List<AssigneeAggregate> ProcessAggregatesWithSLA(
            List<AssigneeAggregate> aggregates,
            List<SLAPeriodsToAggregate> slaPeriods,
            List<ScheduleDefinition> schedulers)
        {
            var result = new List<AssigneeAggregate>();
            foreach (var agg in aggregates)
            {
                var overlapping = slaPeriods.Where(x =>
                    x.StartDate <= agg.StartDate && x.EndDate > agg.StartDate && x.EndDate <= agg.EndDate
                    ||
                    x.StartDate >= agg.StartDate && x.StartDate < agg.EndDate && x.EndDate >= agg.EndDate
                    ||
                    x.StartDate >= agg.StartDate && x.StartDate < agg.EndDate && x.EndDate > agg.StartDate && x.EndDate <= agg.EndDate
                    ||
                    x.StartDate < agg.StartDate && x.EndDate > agg.EndDate
                );
                foreach (var sla in overlapping)
                {
                    var newAgg = new AssigneeAggregate
                    {
                        AssigneeAggregateId = agg.AssigneeAggregateId,
                        StartDate = sla.StartDate > agg.StartDate ? sla.StartDate : agg.StartDate,
                        EndDate = sla.EndDate < agg.EndDate ? sla.EndDate : agg.EndDate,
                    };
                    if (sla.SchedulerDefinitionId != null)
                    {
                        var shedule = schedulers.FirstOrDefault(x => x.Id == sla.SchedulerDefinitionId);
                        // Uses the same schedule-based counting as the no-history pass, applied to
                        // the clipped slice converted to local time.
                        newAgg.SLATimeInSeconds = (int)shedule.GetTimeInSchedule(new TimePeriod(newAgg.StartDate.Value.ToLocalTime(), newAgg.EndDate.Value.ToLocalTime())).TotalSeconds;
                    }
                    else
                    {
                        newAgg.SLATimeInSeconds = (int)(newAgg.EndDate - newAgg.StartDate).Value.TotalSeconds;
                    }
                    result.Add(newAgg);
                }
            }

            return result;
        }

        /// <summary>
        /// The lastAggregationTime argument receives the run's currentAggregateionTime and is
        /// stored on the row as its new LastAggregationTime. The existing row is looked up by group
        /// id among the rows loaded for this issue only.
        /// </summary>
        private async Task AddOrUpdateAggregateGroup(DAOContext context,
            Guid issueId,
            DateTime lastAggregationTime,
            List<Domain.Entities.HelpDesk.IssueAssigneePersonAggregateTime> lastAggregates,
            Guid assigneeGroupId,
            int timeInSeconds,
            int slaTimeInSeconds)
        {
            var existing = lastAggregates.FirstOrDefault(x => x.AssigneeGroupId == assigneeGroupId);
            if (existing != null)
            {
                existing.TimeInSeconds += timeInSeconds;
                existing.SLATimeInSeconds += slaTimeInSeconds;
                existing.LastAggregationTime = lastAggregationTime;
                await context.IssueAssigneePersonAggregateTimeRepository.EditAsync(existing);
            }
            else
            {
                var newAg = new Domain.Entities.HelpDesk.IssueAssigneePersonAggregateTime()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    IssueId = issueId,
                    AssigneeGroupId = assigneeGroupId,
                    TimeInSeconds = timeInSeconds,
                    SLATimeInSeconds = slaTimeInSeconds,
                    LastAggregationTime = lastAggregationTime
                };
                await context.IssueAssigneePersonAggregateTimeRepository.AddAsync(newAg);
            }
        }

        /// <summary>
        /// Person counterpart of AddOrUpdateAggregateGroup. It matches an existing row by
        /// AssigneePersonId and otherwise creates a row with only the person id set.
        /// </summary>
        private async Task AddOrUpdateAggregatePerson(DAOContext context,
            Guid issueId,
            DateTime lastAggregationTime,
            List<Domain.Entities.HelpDesk.IssueAssigneePersonAggregateTime> lastAggregates,
            Guid assigneePersonId,
            int timeInSeconds,
            int slaTimeInSeconds)
        {
            var existing = lastAggregates.FirstOrDefault(x => x.AssigneePersonId == assigneePersonId);
            if (existing != null)
            {
                existing.TimeInSeconds += timeInSeconds;
                existing.SLATimeInSeconds += slaTimeInSeconds;
                existing.LastAggregationTime = lastAggregationTime;
                await context.IssueAssigneePersonAggregateTimeRepository.EditAsync(existing);
            }
            else
            {
                var newAg = new Domain.Entities.HelpDesk.IssueAssigneePersonAggregateTime()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    IssueId = issueId,
                    AssigneePersonId = assigneePersonId,
                    TimeInSeconds = timeInSeconds,
                    SLATimeInSeconds = slaTimeInSeconds,
                    LastAggregationTime = lastAggregationTime
                };
                await context.IssueAssigneePersonAggregateTimeRepository.AddAsync(newAg);
            }
        }

        /// <summary>
        /// Rebuilds the group intervals within the window from the ordered records. Assign opens an
        /// interval. Modify closes the old group's interval and opens one for the new group. Remove
        /// closes the interval. Close ends an interval and flags it IsClose, and Resume reopens the
        /// group of a flagged interval. If no matching interval exists, the group is treated as
        /// having held the issue since lastAggregationTime. Example: window 10:00 to 11:00, change
        /// A to B at 10:15 and close at 10:45 give A 900 seconds and B 1800 seconds.
        /// </summary>
        private async Task<List<AssigneeAggregate>> ProcessIssueHistoryForAssigneeGroup(
            DAOContext context,
            List<IssueHistoryForAggregation> assigneeGroupHistoryRecords,
            DateTime lastAggregationTime,
            DateTime currentAggregateionTime)
        {
            var aggregateGroups = new List<AssigneeAggregate>();
            foreach (var record in assigneeGroupHistoryRecords)
            {
                if (IsAssignOfAssigneeGroup(record))
                {
                    // The event time is CreatedDate unless it equals DateTime.MinValue, in which
                    // case ModifiedAt is used.
                    var date = record.CreatedDate != DateTime.MinValue ? record.CreatedDate.Value.ToUniversalTime() : record.ModifiedAt.Value.ToUniversalTime();
                    aggregateGroups.Add(this.CreateNewAssigneeAggregate(record.NewValueId.Value, date));
                }
                else if (IsModifyOfAssigneeGroup(record))
                {
                    var date = record.CreatedDate != DateTime.MinValue ? record.CreatedDate.Value.ToUniversalTime() : record.ModifiedAt.Value.ToUniversalTime();
                    var agg = aggregateGroups.FirstOrDefault(x => x.AssigneeAggregateId == record.OldValueId && x.EndDate == null);
                    if (agg != null)
                        agg.EndDate = date;
                    else
                        aggregateGroups.Add(this.CreateNewAssigneeAggregate(record.OldValueId.Value, lastAggregationTime, date));

                    aggregateGroups.Add(this.CreateNewAssigneeAggregate(record.NewValueId.Value, date));
                }
                else if (IsRemoveOfAssigneeGroup(record))
                {
                    var agg = aggregateGroups.FirstOrDefault(x => x.AssigneeAggregateId == record.OldValueId && x.EndDate == null);
                    if (agg != null)
                        agg.EndDate = record.ModifiedAt.Value.ToUniversalTime();
                    else
                        aggregateGroups.Add(this.CreateNewAssigneeAggregate(record.OldValueId.Value, lastAggregationTime, record.ModifiedAt.Value.ToUniversalTime()));
                }
                else if (IsCloseIssue(record))
                {
                    // Ends the first open interval in list order, whichever group it belongs to.
                    var agg = aggregateGroups.FirstOrDefault(x => x.EndDate == null);
                    if (agg != null)
                    {
                        agg.EndDate = record.ModifiedAt.Value.ToUniversalTime();
                        agg.IsClose = true;
                    }
                    else
                    {
                        // Nothing is open inside the window, so the group assigned before the
                        // window start gets credit from the window start to the close. If there is
                        // no such group, nothing is added.
                        var assigneeGroupId = await context.IssueHistoryRepository.GetLastAssignedToIssueAssigneeGroupId(record.IssueId, lastAggregationTime);
                        if (assigneeGroupId.HasValue)
                            aggregateGroups.Add(this.CreateNewAssigneeAggregate(assigneeGroupId.Value, lastAggregationTime, record.ModifiedAt.Value.ToUniversalTime(), true));
                    }
                }
                else if (IsResumeIssue(record))
                {
                    // Reopens the group of the first interval flagged IsClose. Clearing the flag
                    // lets a later close and resume pair work again.
                    var agg = aggregateGroups.FirstOrDefault(x => x.IsClose);
                    if (agg != null)
                    {
                        agg.IsClose = false;
                        aggregateGroups.Add(this.CreateNewAssigneeAggregate(agg.AssigneeAggregateId, record.ModifiedAt.Value.ToUniversalTime()));
                    }
                    else
                    {
                        // With no closed interval in the window, the issue is resumed for the
                        // group assigned before the window start, if any, from the resume time
                        // onward.
                        var assigneeGroupId = await context.IssueHistoryRepository.GetLastAssignedToIssueAssigneeGroupId(record.IssueId, lastAggregationTime);
                        if (assigneeGroupId.HasValue)
                            aggregateGroups.Add(this.CreateNewAssigneeAggregate(assigneeGroupId.Value, record.ModifiedAt.Value.ToUniversalTime()));
                    }
                }
            }

            return this.FillEmptyEndDay(aggregateGroups, currentAggregateionTime);
        }

        /// <summary>
        /// Rebuilds person intervals the same way as for groups, but several persons can hold the
        /// issue at once. A close therefore ends every open interval, and a resume reopens every
        /// closed one. Assignment times come from CreatedDate and removal times from RemovedDate.
        /// Close and resume use ModifiedAt.
        /// </summary>
        private async Task<List<AssigneeAggregate>> ProcessIssueHistoryForAssigneePerson(
            DAOContext context,
            List<IssueHistoryForAggregation> assigneePersonHistoryRecords,
            DateTime lastAggregationTime,
            DateTime currentAggregateionTime)
        {
            var aggregatePersons = new List<AssigneeAggregate>();
            foreach (var record in assigneePersonHistoryRecords)
            {
                if (IsAssigneOfAssigneePerson(record))
                {
                    aggregatePersons.Add(this.CreateNewAssigneeAggregate(record.NewValueId.Value, record.CreatedDate.Value.ToUniversalTime()));
                }
                else if (IsRemoveOfAssigneePerson(record))
                {
                    var agg = aggregatePersons.FirstOrDefault(x => x.AssigneeAggregateId == record.OldValueId && x.EndDate == null);
                    if (agg != null)
                        agg.EndDate = record.RemovedDate.Value.ToUniversalTime();
                    else
                        aggregatePersons.Add(this.CreateNewAssigneeAggregate(record.OldValueId.Value, lastAggregationTime, record.RemovedDate.Value.ToUniversalTime()));
                }
                else if (IsCloseIssue(record))
                {
                    foreach (var item in aggregatePersons.Where(x => x.EndDate == null))
                    {
                        item.EndDate = record.ModifiedAt.Value.ToUniversalTime();
                        item.IsClose = true;
                    }

                    // Each person id returned for the window start also gets an interval from the
                    // window start to the close, flagged IsClose. A null id becomes Guid.Empty
                    // through GetValueOrDefault.
                    foreach (var assignedPerson in await context.IssueHistoryRepository.GetAllAssignedToIssueAssigneePersonId(record.IssueId, lastAggregationTime))
                    {
                        aggregatePersons.Add(this.CreateNewAssigneeAggregate(assignedPerson.GetValueOrDefault(), lastAggregationTime, record.ModifiedAt.Value.ToUniversalTime(), true));
                    }
                }
                else if (IsResumeIssue(record))
                {
                    // Reopened intervals are collected in a separate list and appended after the
                    // loop, because adding to aggregatePersons while this lazy query enumerates it
                    // would throw.
                    var closed = aggregatePersons.Where(x => x.IsClose);
                    var newRecords = new List<AssigneeAggregate>();
                    foreach (var item in closed)
                    {
                        item.IsClose = false;
                        newRecords.Add(this.CreateNewAssigneeAggregate(item.AssigneeAggregateId, record.ModifiedAt.Value.ToUniversalTime()));
                    }

                    aggregatePersons.AddRange(newRecords);
                    foreach (var assignedPerson in await context.IssueHistoryRepository.GetAllAssignedToIssueAssigneePersonId(record.IssueId, lastAggregationTime))
                    {
                        // Skips persons already reopened from a closed interval so that no person
                        // gets two open intervals from the same resume.
                        if (newRecords.Any(x => x.AssigneeAggregateId == assignedPerson.GetValueOrDefault()))
                            continue;
                        aggregatePersons.Add(this.CreateNewAssigneeAggregate(assignedPerson.GetValueOrDefault(), record.ModifiedAt.Value.ToUniversalTime()));
                    }
                }
            }

            return this.FillEmptyEndDay(aggregatePersons, currentAggregateionTime);
        }

        /// <summary>
        /// Closes every still-open interval at endDate in place and returns the same list, so
        /// callers can return its result directly.
        /// </summary>
        private List<AssigneeAggregate> FillEmptyEndDay(List<AssigneeAggregate> aggregates, DateTime endDate)
        {
            foreach (var item in aggregates.Where(x => x.EndDate == null))
            {
                item.EndDate = endDate;
            }

            return aggregates;
        }

        /// <summary>
        /// SLA counterpart of the method above; open SLA periods end at the window end.
        /// </summary>
        private List<SLAPeriodsToAggregate> FillEmptyEndDay(List<SLAPeriodsToAggregate> aggregates, DateTime endDate)
        {
            foreach (var item in aggregates.Where(x => x.EndDate == null))
            {
                item.EndDate = endDate;
            }

            return aggregates;
        }

        /// <summary>
        /// Leaving endDate null creates an open interval, which a later record or FillEmptyEndDay
        /// closes.
        /// </summary>
        private AssigneeAggregate CreateNewAssigneeAggregate(Guid assigneeAggregateId, DateTime? startDate, DateTime? endDate = null, bool isClose = false)
        {
            return new AssigneeAggregate
            {
                AssigneeAggregateId = assigneeAggregateId,
                StartDate = startDate,
                EndDate = endDate,
                IsClose = isClose
            };
        }

        /// <summary>
        /// An assign record sets a group where none was set before, and it needs at least one
        /// usable date because the builder reads its time from CreatedDate or ModifiedAt.
        /// </summary>
        private bool IsAssignOfAssigneeGroup(IssueHistoryForAggregation record)
        {
            return record.SystemAttributeCode == SystemAttributeCode.IssueAssigneeGroup &&
                   (record.CreatedDate != DateTime.MinValue || record.ModifiedAt != DateTime.MinValue)
                   && record.OldValueId == null && record.NewValueId != null;
        }

        /// <summary>
        /// A modify record has both an old and a new group, so one interval ends and another starts
        /// at the same moment.
        /// </summary>
        private bool IsModifyOfAssigneeGroup(IssueHistoryForAggregation record)
        {
            return record.SystemAttributeCode == SystemAttributeCode.IssueAssigneeGroup &&
                   (record.CreatedDate != DateTime.MinValue || record.ModifiedAt != DateTime.MinValue) &&
                   record.OldValueId != null && record.NewValueId != null;
        }

        /// <summary>
        /// Requires ModifiedAt because the end of the removed group's interval is taken only from
        /// that field.
        /// </summary>
        private bool IsRemoveOfAssigneeGroup(IssueHistoryForAggregation record)
        {
            return record.SystemAttributeCode == SystemAttributeCode.IssueAssigneeGroup &&
                   (record.ModifiedAt != DateTime.MinValue) &&
                   record.OldValueId != null && record.NewValueId == null;
        }

        /// <summary>
        /// Closing is recognised by the closed-date text going from empty to non-empty; Resume is
        /// the reverse change.
        /// </summary>
        private bool IsCloseIssue(IssueHistoryForAggregation record)
        {
            return record.SystemAttributeCode == SystemAttributeCode.IssueClosedDate
                   && string.IsNullOrEmpty(record.OldValueText) && !string.IsNullOrEmpty(record.NewValueText);
        }

        private bool IsResumeIssue(IssueHistoryForAggregation record)
        {
            return record.SystemAttributeCode == SystemAttributeCode.IssueClosedDate
                   && !string.IsNullOrEmpty(record.OldValueText) && string.IsNullOrEmpty(record.NewValueText);
        }

        /// <summary>
        /// Person records carry no date check here; the builder reads CreatedDate for assignments
        /// and RemovedDate for removals.
        /// </summary>
        private bool IsAssigneOfAssigneePerson(IssueHistoryForAggregation record)
        {
            return record.SystemAttributeCode == SystemAttributeCode.IssueAssigneePerson &&
                   record.OldValueId == null && record.NewValueId != null;
        }

        private bool IsRemoveOfAssigneePerson(IssueHistoryForAggregation record)
        {
            return record.SystemAttributeCode == SystemAttributeCode.IssueAssigneePerson &&
                   record.OldValueId != null && record.NewValueId == null;
        }

        /// <summary>
        /// One time interval of one assignee. AssigneeAggregateId holds a group id or a person id
        /// depending on which builder created the interval. IsClose marks intervals ended by an
        /// issue close so that a later resume can reopen them.
        /// </summary>
        public class AssigneeAggregate
        {
            public Guid AssigneeAggregateId { get; set; }

            public DateTime? StartDate { get; set; }

            public DateTime? EndDate { get; set; }

            public bool IsClose { get; set; }

            /// <summary>
            /// Computed from the dates, and 0 while either date is missing. The int cast truncates,
            /// so a span of 59.9 seconds counts as 59.
            /// </summary>
            public int TimeInSeconds
            {
                get
                {
                    if (this.StartDate != null && this.EndDate != null)
                        return (int)(this.EndDate - this.StartDate).Value.TotalSeconds;
                    return 0;
                }
            }

            /// <summary>
            /// Filled only on the slices produced by ProcessAggregatesWithSLA; intervals built from
            /// history keep 0.
            /// </summary>
            public int SLATimeInSeconds { get; set; } = 0;
        }

        /// <summary>
        /// A span of one SLA in progress within the window. A null SchedulerDefinitionId means the
        /// span is measured as plain elapsed time.
        /// </summary>
        public class SLAPeriodsToAggregate
        {
            public Guid IssueSLAId { get; set; }

            public Guid? SchedulerDefinitionId { get; set; }

            public DateTime? StartDate { get; set; }

            public DateTime? EndDate { get; set; }
        }
    }
}
