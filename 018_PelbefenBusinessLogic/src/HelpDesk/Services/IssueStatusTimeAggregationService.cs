/*
 * Accumulates, per issue and per status, how many seconds each help-desk issue spent in each
 * status, and stores the running totals as IssueStatusAggregationTime rows. Aggregate is a
 * long-running loop that waits for a work signal from the host, then walks every DralaDex through
 * its own context and calls AggregateIssueStatusTime. Each run covers the window from the last
 * stored aggregation time, or from the configured start time, up to now. Issues with no history in
 * that window get the whole window added to their current status. Issues with history have their
 * status changes replayed in time order into intervals, which are summed per status and merged
 * into the stored rows.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IssueHistoryForAggregation = Pelbefen.DataAccess.Core.Repositories.IssueHistoryDAORepository.IssueHistoryForAggregation;

namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    public class IssueStatusTimeAggregationService
    {
        /// <summary>
        /// Supplies the one system-wide context used to list DralaDexes and a separate context for
        /// each DralaDex.
        /// </summary>
        private readonly DAOContextFactory contextFactory;
        private readonly IMapper mapper;
        private readonly ILogger<IssueStatusTimeAggregationService> logger;

        public IssueStatusTimeAggregationService(DAOContextFactory contextFactory, IMapper mapper, ILogger<IssueStatusTimeAggregationService> logger)
        {
            this.contextFactory = contextFactory;
            this.mapper = mapper;
            this.logger = logger;
        }

        /// <summary>
        /// Runs until the token is cancelled and reports one status to the host per cycle.
        /// Cancellation ends the loop after reporting Cancelled. Any other exception is logged and
        /// reported as Failed, and the loop then waits for the next work signal. A DralaDex that
        /// fails stops the rest of that cycle, but earlier DralaDexes have already committed their
        /// own contexts.
        /// </summary>
        public async Task Aggregate(CancellationToken cancellationToken, IHorizonHostedService host)
        {
            logger.LogInformation("IssueStatusTimeAggregationService service started");

            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    await host.WaitForWork();

                    List<Domain.Entities.DralaDex> horizons;
                    using (var systemContext = contextFactory.CreateContextForSystem())
                    {
                        horizons = (await systemContext.DralaDexRepository.GetAllAsync()).Data;
                    }

                    foreach (var horizon in horizons)
                    {
                        // Each DralaDex gets a fresh context that is disposed once its aggregation
                        // has been committed, so no tracked entities carry over between
                        // DralaDexes.
                        using (var context = contextFactory.CreateContextForHorizon(horizon.Id))
                        {
                            await AggregateIssueStatusTime(context);
                        }
                    }

                    await host.ReportWorkStatus(Shared.WorkSchedules.WorkScheduleStatus.Success, null);
                }
                catch (OperationCanceledException)
                {
                    await host.ReportWorkStatus(Shared.WorkSchedules.WorkScheduleStatus.Cancelled, null);
                    return;
                }
                catch (Exception ex)
                {
                    logger.LogError(ex, "IssueStatusTimeAggregationService error");
                    host.LastError = ex.ToString();
                    await host.TryReportWorkStatus(Shared.WorkSchedules.WorkScheduleStatus.Failed, ex.ToString());
                }
            }

            logger.LogInformation("IssueStatusTimeAggregationService stopped");
        }

        /// <summary>
        /// The configured time is the lower bound on issue creation for both passes, and it is also
        /// the window start before any aggregate exists. Both passes use the same
        /// currentAggregateionTime, so they share one closed window, and their changes are saved by
        /// the single CommitAsync at the end.
        /// </summary>
        public async Task AggregateIssueStatusTime(DAOContext context)
        {
            var issueStatusAggregationTimeConf = await context.Configuration.GetByKey(Shared.ConfigurationKey.LastIssueStatusAggregationTime, null);
            var confDateTime = DateTime.Parse(issueStatusAggregationTimeConf.Data.FirstOrDefault().Value);

            var lastAggregationTime = await context.IssueStatusAggregateTimeRepository.GetLastAggregateionTime();
            if (lastAggregationTime == null)
            {
                lastAggregationTime = confDateTime;
            }

            var currentAggregateionTime = DateTime.UtcNow;

            //manage issue with no history
            await ProcessIssueWithouthHistory(context, confDateTime, lastAggregationTime.Value, currentAggregateionTime);
            await ProcessIssueHistory(context, confDateTime, lastAggregationTime.Value, currentAggregateionTime);
            await context.CommitAsync();
        }

        /// <summary>
        /// Adds the full window length to the current status of each open issue that has a status
        /// and no changes in the window. For example, last 10:00:00 and current 10:05:30 give 330
        /// seconds. The cast truncates any fractional second.
        /// </summary>
        private async Task ProcessIssueWithouthHistory(DAOContext context, DateTime createdAfter, DateTime lastAggregationTime, DateTime currentAggregateionTime)
        {
            var totalTimeInSeconds = (int)(currentAggregateionTime - lastAggregationTime).TotalSeconds;
            var issuesWithNoChanges = await context.IssueRepository.GetAllOpenIssuesWithStatusAndWithNoChanges(createdAfter, lastAggregationTime, currentAggregateionTime);
            var issueIdsWithNoChanges = issuesWithNoChanges.Select(x => x.Id).ToList();
            // Existing rows for all the affected issues are loaded in one query and then matched
            // in memory by issue and status.
            var lastAggregatesAll = await context.IssueStatusAggregateTimeRepository.GetAllIssuesAggregationTimes(issueIdsWithNoChanges);

            foreach (var issue in issuesWithNoChanges)
            {
                // Only the row for the issue's current status is updated. If none exists, a new
                // row starts at the window length.
                var lastAggregates = lastAggregatesAll.Where(x => x.IssueId == issue.Id).ToList().FirstOrDefault(x => x.IssueStatusId == issue.IssueStatusId);
                if (lastAggregates != null)
                {
                    lastAggregates.TimeInSeconds += totalTimeInSeconds;
                    lastAggregates.LastAggregationTime = currentAggregateionTime;
                    await context.IssueStatusAggregateTimeRepository.EditAsync(lastAggregates);
                }
                else
                {
                    var issueStatusAggregateTime = new IssueStatusAggregationTime()
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        IssueId = issue.Id,
                        IssueStatusId = issue.IssueStatusId,
                        TimeInSeconds = totalTimeInSeconds,
                        LastAggregationTime = currentAggregateionTime,
                    };
                    await context.IssueStatusAggregateTimeRepository.AddAsync(issueStatusAggregateTime);
                }
            }
        }

        /// <summary>
        /// Groups the window's history records by issue and replays each issue's records into
        /// status intervals. The interval seconds are summed per status, so AddOrUpdateAggregate is
        /// called at most once per status and issue.
        /// </summary>
        private async Task ProcessIssueHistory(DAOContext context, DateTime createdAfter, DateTime lastAggregationTime, DateTime currentAggregateionTime)
        {
            var historyRecords = await context.IssueHistoryRepository.GetAllIssueHistoryForIssueStatusAggregationTime(createdAfter, lastAggregationTime, currentAggregateionTime);
            var grouped = historyRecords.GroupBy(x => x.IssueId);
            var grouppedIssueIds = grouped.Select(x => x.Key).ToList();
            var lastAggregatesAll = await context.IssueStatusAggregateTimeRepository.GetAllIssuesAggregationTimes(grouppedIssueIds);

            foreach (var group in grouped)
            {
                var lastAggregates = lastAggregatesAll.Where(x => x.IssueId == group.Key).ToList();
                // Records are replayed oldest first by HistoryDate, because each step closes or
                // opens intervals that earlier steps created.
                var orderedRecords = group.OrderBy(x => x.HistoryDate).ToList();
                var issueStatusAggregates = await ProcessIssueHistoryForIssueStatus(context, orderedRecords, lastAggregationTime, currentAggregateionTime);
                var issueStatusAggregateGroup = issueStatusAggregates
                    .GroupBy(x => x.IssueStatusId)
                    .Select(g => new { IssueStatusId = g.Key, TotalTimeInSeconds = g.Sum(x => x.TimeInSeconds) })
                    .ToList();

                foreach (var issueAggregation in issueStatusAggregateGroup)
                {
                    await AddOrUpdateAggregate(context, group.Key, currentAggregateionTime, lastAggregates, issueAggregation.IssueStatusId, issueAggregation.TotalTimeInSeconds);
                }
            }
        }

        /// <summary>
        /// lastAggregationTime receives the current run time and is stamped on the row. A new row
        /// is not added to lastAggregates, which is safe here only because the caller passes each
        /// status once per issue.
        /// </summary>
        private async Task AddOrUpdateAggregate(DAOContext context, Guid issueId, DateTime lastAggregationTime, List<IssueStatusAggregationTime> lastAggregates, Guid issueStatusId, int timeInSeconds)
        {
            var lastAggregatedItem = lastAggregates.FirstOrDefault(x => x.IssueStatusId == issueStatusId);
            if (lastAggregatedItem != null)
            {
                lastAggregatedItem.TimeInSeconds += timeInSeconds;
                lastAggregatedItem.LastAggregationTime = lastAggregationTime;
                await context.IssueStatusAggregateTimeRepository.EditAsync(lastAggregatedItem);
            }
            else
            {
                var issueStatusAggregateTime = new IssueStatusAggregationTime()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    IssueId = issueId,
                    IssueStatusId = issueStatusId,
                    TimeInSeconds = timeInSeconds,
                    LastAggregationTime = lastAggregationTime,
                };
                await context.IssueStatusAggregateTimeRepository.AddAsync(issueStatusAggregateTime);
            }
        }

        /// <summary>
        /// Turns one issue's ordered history into status intervals. Assign opens an interval.
        /// Modify and Remove close the old status's open interval, or, when the status was already
        /// held before the window, add one starting at lastAggregationTime. Close ends an interval
        /// and flags it. Resume reopens that status. Example for the window 10:00 to 11:00 with
        /// status A held beforehand: A→B at 10:20 adds A [10:00, 10:20], which is 1200 s, and opens
        /// B. A close at 10:50 ends B after 1800 s. A resume at 10:55 opens B again until 11:00,
        /// which adds 300 s.
        /// </summary>
        private async Task<List<IssueStatusAggregate>> ProcessIssueHistoryForIssueStatus(DAOContext context, List<IssueHistoryForAggregation> historyRecords, DateTime lastAggregationTime, DateTime currentAggregateionTime)
        {
            var aggregates = new List<IssueStatusAggregate>();

            foreach (var record in historyRecords)
            {
                if (IsAssignOfStatus(record))
                {
                    var aggregateStartTime = record.ModifiedAt.Value.ToUniversalTime();
                    aggregates.Add(CreateNewAggregate(record.NewValueId.Value, aggregateStartTime));
                }
                else if (IsModifyOfStatus(record))
                {
                    var startDate = record.ModifiedAt.Value.ToUniversalTime();
                    // Only an interval that is still open for the old status is closed. Intervals
                    // that already ended are left as they are.
                    var lastRecord = aggregates.FirstOrDefault(x => x.IssueStatusId == record.OldValueId && x.EndDate == null);
                    if (lastRecord != null)
                    {
                        lastRecord.EndDate = startDate;
                    }
                    else
                    {
                        aggregates.Add(CreateNewAggregate(record.OldValueId.Value, lastAggregationTime, startDate));
                    }
                    aggregates.Add(CreateNewAggregate(record.NewValueId.Value, startDate));
                }
                else if (IsRemoveOfStatus(record))
                {
                    var missingAggregate = aggregates.FirstOrDefault(x => x.IssueStatusId == record.OldValueId && x.EndDate == null);
                    if (missingAggregate != null)
                    {
                        missingAggregate.EndDate = record.ModifiedAt.Value.ToUniversalTime();
                    }
                    else
                    {
                        aggregates.Add(CreateNewAggregate(record.OldValueId.Value, lastAggregationTime, record.ModifiedAt.Value.ToUniversalTime()));
                    }
                }
                else if (IsCloseIssue(record))
                {
                    // Close ends the first open interval of any status in list order, not one
                    // matched by status id.
                    var missingAggregate = aggregates.FirstOrDefault(x => x.EndDate == null);
                    if (missingAggregate != null)
                    {
                        missingAggregate.EndDate = record.ModifiedAt.Value.ToUniversalTime();
                        missingAggregate.IsClose = true;
                    }
                    else
                    {
                        // No interval was opened in this window, so the status is looked up as the
                        // last one assigned before the window start. The closed interval then runs
                        // from the window start to the close time. If no status is found, nothing
                        // is recorded.
                        var lastAggregatedStatus = await context.IssueHistoryRepository.GetLastAssignedToIssueStatusId(record.IssueId, lastAggregationTime);
                        if (lastAggregatedStatus != null)
                        {
                            aggregates.Add(CreateNewAggregate(lastAggregatedStatus.Value, lastAggregationTime, record.ModifiedAt.Value.ToUniversalTime(), true));
                        }
                    }
                }
                else if (IsResumeIssue(record))
                {
                    // The first interval flagged as closed gives the status to resume. Clearing
                    // its flag means a later resume finds the next closed interval instead of this
                    // one.
                    var missingRecord = aggregates.FirstOrDefault(x => x.IsClose);
                    if (missingRecord != null)
                    {
                        missingRecord.IsClose = false;
                        aggregates.Add(CreateNewAggregate(missingRecord.IssueStatusId, record.ModifiedAt.Value.ToUniversalTime()));
                    }
                    else
                    {
                        // The issue was closed before the window, so the resumed status comes from
                        // history before the window start. It counts only from the resume time,
                        // because closed time is never added.
                        var lastAggregatedStatus = await context.IssueHistoryRepository.GetLastAssignedToIssueStatusId(record.IssueId, lastAggregationTime);
                        if (lastAggregatedStatus != null)
                        {
                            aggregates.Add(CreateNewAggregate(lastAggregatedStatus.Value, record.ModifiedAt.Value.ToUniversalTime()));
                        }
                    }
                }
            }

            // Intervals still open at the end of the history run until the current aggregation
            // time.
            return FillEmptyEndDay(aggregates, currentAggregateionTime);
        }

        /// <summary>
        /// Sets every open interval's EndDate to endDate in place and returns the same list.
        /// </summary>
        private List<IssueStatusAggregate> FillEmptyEndDay(List<IssueStatusAggregate> aggregates, DateTime endDate)
        {
            foreach (var aggregateItem in aggregates.Where(x => x.EndDate == null))
            {
                aggregateItem.EndDate = endDate;
            }
            return aggregates;
        }

        /// <summary>
        /// With no endDate the interval stays open until a later record or FillEmptyEndDay closes
        /// it.
        /// </summary>
        private IssueStatusAggregate CreateNewAggregate(Guid issueStatusId, DateTime? startDate, DateTime? endDate = null, bool isClose = false)
        {
            return new IssueStatusAggregate()
            {
                IssueStatusId = issueStatusId,
                StartDate = startDate,
                EndDate = endDate,
                IsClose = isClose,
            };
        }

        /// <summary>
        /// Closing and resuming are detected from changes to the closed-date attribute, not from a
        /// status id, so they never overlap with the three status checks below.
        /// </summary>
        private bool IsCloseIssue(IssueHistoryForAggregation record)
        {
            return record.SystemAttributeCode == Shared.SystemAttributeCode.IssueClosedDate && //is filed Issue Closed at
                              string.IsNullOrEmpty(record.OldValueText) && //old value is empty
                              !string.IsNullOrEmpty(record.NewValueText); //new value is NOT empty
        }

        private bool IsResumeIssue(IssueHistoryForAggregation record)
        {
            return record.SystemAttributeCode == Shared.SystemAttributeCode.IssueClosedDate && //is filed Issue Closed at
                              !string.IsNullOrEmpty(record.OldValueText) && //old value is NOT empty
                              string.IsNullOrEmpty(record.NewValueText); //new value is empty
        }

        /// <summary>
        /// Assign, Modify and Remove are told apart only by which of OldValueId and NewValueId is
        /// set. A record with both null matches none of them.
        /// </summary>
        private bool IsAssignOfStatus(IssueHistoryForAggregation record)
        {
            return record.SystemAttributeCode == Shared.SystemAttributeCode.IssueStatus &&
                           record.ModifiedAt != DateTime.MinValue &&
                           record.OldValueId == null &&
                           record.NewValueId != null;
        }

        private bool IsModifyOfStatus(IssueHistoryForAggregation record)
        {
            return record.SystemAttributeCode == Shared.SystemAttributeCode.IssueStatus &&
                           record.ModifiedAt != DateTime.MinValue &&
                           record.OldValueId != null &&
                           record.NewValueId != null;
        }

        private bool IsRemoveOfStatus(IssueHistoryForAggregation record)
        {
            return record.SystemAttributeCode == Shared.SystemAttributeCode.IssueStatus &&
                           record.ModifiedAt != DateTime.MinValue &&
                           record.OldValueId != null &&
                           record.NewValueId == null;
        }


        /// <summary>
        /// An in-memory interval for one status that is used only while replaying history. It is
        /// never stored itself; only its summed seconds are.
        /// </summary>
        public class IssueStatusAggregate
        {
            public Guid IssueStatusId { get; set; }
            public DateTime? StartDate { get; set; }
            public DateTime? EndDate { get; set; }
            /// <summary>
            /// Marks an interval that ended because the issue was closed, so a later resume knows
            /// which status to reopen.
            /// </summary>
            public bool IsClose { get; set; }
            
            /// <summary>
            /// Whole seconds between StartDate and EndDate, or 0 while either is missing. For
            /// example, 10:20:00 to 10:50:45.9 gives 1845.
            /// </summary>
            public int TimeInSeconds
            {
                get
                {
                    return (StartDate == null || EndDate == null) ? 0 : (int)(EndDate - StartDate).Value.TotalSeconds;
                }
            }
        }
    }
}
