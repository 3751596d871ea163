/*
 * Periodically decides which background worker types are due and signals them to run, keeping each
 * decision in a per-worker-type schedule row. DoWork first marks this host's unfinished schedules
 * as failed, looks up the default horizon and loads configurable delays from it. It then loops
 * until cancelled, waiting five seconds between passes. Each pass handles every enabled worker
 * type's schedule row in its own transaction, creating, planning or cancelling it, and hands the
 * collected types to the signaler only after all rows are handled. The constructor filters the
 * delay table by service options, the reload methods overwrite some entries from configuration,
 * and ShouldStart reads the table to judge whether a finished run is old enough to repeat.
 */
using Microsoft.Extensions.Logging;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.WorkSchedules;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.Core;

/// <summary>
/// This service is responsible for scheduling work for each worker.
/// </summary>
public class BackgroundServiceWorkSchedulerService
{
  private readonly DAOContextFactory contextFactory;
  private readonly ILogger<BackgroundServiceWorkSchedulerService> logger;
  private readonly IBackgroundWorkerSignaler workManager;
  private readonly IBackgroundServiceOptions serviceOptions;
  /// <summary>
  /// Spacing between scheduling passes, so worker delays shorter than this, such as 5 seconds, are
  /// not honoured more finely than one pass.
  /// </summary>
  private readonly TimeSpan interval = TimeSpan.FromSeconds(5);

  /// <summary>
  /// Minimum time from a worker type's last finish to its next start; only keys left after
  /// constructor filtering are ever scheduled.
  /// </summary>
  private Dictionary<WorkerType, TimeSpan> delayOfWorkers = new()
  {
    { WorkerType.PersonAbsentMarking, TimeSpan.FromDays(1) },
    { WorkerType.IssueAssigneePersonAggregateTime, TimeSpan.FromMinutes(60) },
    { WorkerType.DataSourceSynchronization, TimeSpan.FromMinutes(15) },
    { WorkerType.IssueSlaUpdater, TimeSpan.FromMinutes(5) },
    { WorkerType.IssueFromMailbox, TimeSpan.FromMinutes(5) },
    { WorkerType.OAuthTokenRefresh, TimeSpan.FromMinutes(5) },
    { WorkerType.ScanFileDatabasePusher, TimeSpan.FromMinutes(5) },
    { WorkerType.IssueConfirmation, TimeSpan.FromMinutes(2) },
    { WorkerType.WorkflowConditionCheckQueue, TimeSpan.FromMinutes(1) },
    { WorkerType.ExecuteScheduledRules, TimeSpan.FromMinutes(1) },
    { WorkerType.ScheduledRulesInvoker, TimeSpan.FromMinutes(1) },
    { WorkerType.TaskScheduler, TimeSpan.FromMinutes(1) },
    { WorkerType.ScanHardwareDatabasePusher, TimeSpan.FromMinutes(1) },
    { WorkerType.ScanSoftwareDatabasePusher, TimeSpan.FromMinutes(1) },
    { WorkerType.IssueStatusAggregateTime, TimeSpan.FromMinutes(1) },
    { WorkerType.RuleActionQueueExecute, TimeSpan.FromSeconds(5) },
    { WorkerType.HttpRequestActionQueue, TimeSpan.FromSeconds(15) },
    { WorkerType.NotificationSender, TimeSpan.FromSeconds(10) },
    { WorkerType.KnowledgeBasePost, TimeSpan.FromMinutes(15) },
    { WorkerType.VELTATIA, TimeSpan.FromMinutes(15) },
    { WorkerType.AgentTaskScheduledInvoker, TimeSpan.FromMinutes(1) },
    { WorkerType.ScheduledAgentTaskInvoker, TimeSpan.FromMinutes(1) },
    { WorkerType.AgentConditionalGroup, TimeSpan.FromMinutes(15) },
    { WorkerType.IssueUserAccessCalculation, TimeSpan.FromHours(24) },
    { WorkerType.IssueUserAccessCheckQueue, TimeSpan.FromSeconds(30) },
    { WorkerType.IssueCategoryUserAccessCalculation, TimeSpan.FromHours(24) },
    { WorkerType.IssueCategoryUserAccessCheckQueue, TimeSpan.FromSeconds(30) },
  };

  public BackgroundServiceWorkSchedulerService(DAOContextFactory contextFactory, ILogger<BackgroundServiceWorkSchedulerService> logger, IBackgroundWorkerSignaler workManager, IBackgroundServiceOptions serviceOptions)
  {
    this.contextFactory = contextFactory;
    this.logger = logger;
    this.workManager = workManager;
    this.serviceOptions = serviceOptions;

    // An entry is dropped only when the option check reports false; the reload methods test
    // ContainsKey, so removed types stay removed.
    this.delayOfWorkers = this.delayOfWorkers
      .Where(x => this.serviceOptions.IsBackgroundServiceEnabled(x.Key) != false)
      .ToDictionary(x => x.Key, x => x.Value);
  }

  public async Task DoWork(CancellationToken cancellationToken)
  {
    // Runs once before the loop so rows this host left without a finished date are moved to
    // Failed.
    await this.CloseUnfinishedJobsAsync();

    Guid? defaultHorizonId = null;

    using (SystemDAOContext context = this.contextFactory.CreateContextForSystem())
    {
      Domain.Entities.DralaDex? defaultHorizon = await context.DralaDexRepository.GetDefaultAsync();

      // Stays null when there is no default horizon, and then both reload methods do nothing and
      // the built-in delays remain.
      defaultHorizonId = defaultHorizon?.Id;
    }

    await this.ReloadSLAUpdateSchedule(defaultHorizonId);
    await this.ReloadUserAccessCalculationSchedule(defaultHorizonId);

    int iteration = 0;
    while (!cancellationToken.IsCancellationRequested)
    {
      try
      {
        // Post-increment means the reload runs when iteration is 11, the twelfth pass, then
        // resets, so about every 12 passes (roughly a minute at 5-second spacing).
        if (iteration++ > 10)
        {
          // Workers are scheduled after a number of itterations, therefore it's not optimal but we need to refetch the delay in case it was previously deleted
          // this is quite common for test databases
          await this.ReloadSLAUpdateSchedule(defaultHorizonId);
          await this.ReloadUserAccessCalculationSchedule(defaultHorizonId);
          iteration = 0;
        }

        using SystemDAOContext context = this.contextFactory.CreateContextForSystem();
        // Signalling is deferred until every type's transaction has finished.
        List<WorkerType> outsourcedWorks = new();

        foreach (var (workerType, minimumDelay) in this.delayOfWorkers)
        {
          try
          {
            // One transaction per type, so a failed save for one type does not undo decisions
            // already committed for others.
            await context.ExecuteInTransaction(async () =>
            {
              WorkSchedule? workSchedule = await context.WorkScheduleRepository.GetForUpdate(workerType);

              // Closed schedules are only cancelled and never signalled; the status check avoids
              // rewriting an already cancelled row every pass.
              if (workSchedule?.Closed == true)
              {
                if (workSchedule.Status != WorkScheduleStatus.Cancelled) // For performance
                {
                  workSchedule.SetStatus(WorkScheduleStatus.Cancelled);
                  await context.WorkScheduleRepository.EditAsync(workSchedule);
                  await context.CommitAsync();
                }
              }
              else if (workSchedule == null)
              {
                // Create missing schedule for this type of worker.
                workSchedule = new WorkSchedule()
                {
                  WorkerType = workerType,
                  WebhostId = this.serviceOptions.WebHostId
                };
                // A newly created row is signalled straight away, without waiting for any delay.
                await context.WorkScheduleRepository.AddAsync(workSchedule);

                outsourcedWorks.Add(workerType);

                await context.CommitAsync();
              }
              else if (this.ShouldStart(workSchedule))
              {
                // Everything checks out, request workgers to start
                workSchedule.SetStatus(WorkScheduleStatus.Planned);
                // Stamps the row with this host's id, which CloseUnfinishedJobsAsync uses to find
                // this host's rows.
                workSchedule.WebhostId = this.serviceOptions.WebHostId;
                await context.WorkScheduleRepository.EditAsync(workSchedule);

                outsourcedWorks.Add(workerType);

                await context.CommitAsync();
              }
              else if (workSchedule.Expired)
              {
                // Jobs are planned and expected to start but they are not -> restart them.
                logger.LogWarning($"Schedule for {workerType} is expired. Setting it to planned. Previous status: {workSchedule.Status}, finished date: {workSchedule.FinishedDate}");
                // Reached only when ShouldStart is false, so an expired schedule is re-planned
                // even if its delay has not elapsed.
                workSchedule.SetStatus(WorkScheduleStatus.Planned);
                workSchedule.WebhostId = this.serviceOptions.WebHostId;
                await context.WorkScheduleRepository.EditAsync(workSchedule);

                outsourcedWorks.Add(workerType);

                await context.CommitAsync();
              }
            });
          }
          catch (Microsoft.EntityFrameworkCore.DbUpdateException)
          {
            // The type may have been added before the failing commit, so it is removed to avoid
            // signalling it. Other exceptions reach the outer catch, which skips signalling for
            // the whole pass, including types already committed.
            outsourcedWorks.Remove(workerType);
          }
        }

        foreach (WorkerType workerType in outsourcedWorks)
        {
          this.workManager.OutsourceWork(workerType);
        }
      }
      catch (Exception e)
      {
        logger.LogError(e, "Error when scheduling taks");
      }

      // Cancellation makes Task.Delay throw outside the try block, so DoWork ends with that
      // exception rather than returning normally.
      await Task.Delay(this.interval, cancellationToken);
    }
  }

  /// <summary>
  /// Overwrites delays with values read from the default horizon's configuration. int.Parse throws
  /// on a non-numeric value: at startup this escapes DoWork, and inside the loop the outer catch
  /// skips that pass.
  /// </summary>
  private async Task ReloadUserAccessCalculationSchedule(Guid? defaultHorizonId)
  {
    if (this.delayOfWorkers.ContainsKey(WorkerType.IssueUserAccessCalculation) && defaultHorizonId.HasValue)
    {
      using DAOContext context = this.contextFactory.CreateContextForHorizon(defaultHorizonId.Value, default(LanguageCode));
      var config = (await context.Configuration.GetByKey(ConfigurationKey.IssueUserAccessCalculationMinuts)).Data?
        .FirstOrDefault();
      if (config is not null)
      {
        // A stored value of "30" gives a 30-minute delay.
        this.delayOfWorkers[WorkerType.IssueUserAccessCalculation] = TimeSpan.FromMinutes(int.Parse(config.Value));
      }
    }

    if (this.delayOfWorkers.ContainsKey(WorkerType.IssueUserAccessCheckQueue) && defaultHorizonId.HasValue)
    {
      using DAOContext context = this.contextFactory.CreateContextForHorizon(defaultHorizonId.Value, default(LanguageCode));
      var config = (await context.Configuration.GetByKey(ConfigurationKey.IssueUserAccessCheckQueueSeconds)).Data?
        .FirstOrDefault();
      if (config is not null)
      {
        // This value is read as seconds, e.g. "30" gives 30 seconds.
        this.delayOfWorkers[WorkerType.IssueUserAccessCheckQueue] = TimeSpan.FromSeconds(int.Parse(config.Value));
      }
    }
  }

  private async Task ReloadSLAUpdateSchedule(Guid? defaultHorizonId)
  {
    if (this.delayOfWorkers.ContainsKey(WorkerType.IssueSlaUpdater) && defaultHorizonId.HasValue)
    {
      using DAOContext context = this.contextFactory.CreateContextForHorizon(defaultHorizonId.Value, default(LanguageCode));
      var config = (await context.Configuration.GetByKey(ConfigurationKey.SLAUpdateMinuts)).Data?
        .FirstOrDefault();
      // TryParse keeps the previous delay when the value is not a number, instead of throwing.
      if (config is not null && int.TryParse(config.Value, out int minutes))
      {
        this.delayOfWorkers[WorkerType.IssueSlaUpdater] = TimeSpan.FromMinutes(minutes);
      }
    }
  }

  /// <summary>
  /// Checks whether the provided work schedule should be reloaded (it had been too long since it was last run)
  /// </summary>
  /// <param name="workSchedule"></param>
  /// <returns></returns>
  public bool ShouldStart(WorkSchedule workSchedule)
  {
    // In DoWork the type always comes from this dictionary; a type filtered out in the constructor
    // would throw KeyNotFoundException here.
    TimeSpan delay = this.delayOfWorkers[workSchedule.WorkerType];

    if (workSchedule.WorkerType is WorkerType.IssueUserAccessCalculation or WorkerType.IssueCategoryUserAccessCalculation or WorkerType.PersonAbsentMarking)
    {
      // Shortening the daily delay stops start times from drifting. With 24h becoming 22h, a run
      // finishing at 01:30 is due from 23:30, and the window check holds it until 01:00 the next
      // day. With a full 24h, a run finishing later each day would eventually fall past the window
      // and skip a day.
      delay -= TimeSpan.FromHours(2);
    }

    // A schedule with no finished date never starts here; only the Expired branch in DoWork can
    // restart it.
    var shouldStart = (workSchedule.FinishedDate is not null && DateTime.UtcNow - workSchedule.FinishedDate >= delay);

    if (workSchedule.WorkerType is WorkerType.IssueUserAccessCalculation or WorkerType.IssueCategoryUserAccessCalculation or WorkerType.PersonAbsentMarking)
    {
      var now = DateTime.UtcNow;
      // True only for UTC hours 1 and 2, i.e. 01:00 to 02:59; hour 0 is excluded.
      var isWithinStartHour = now.Hour is > 0 and < 3;

      return shouldStart && isWithinStartHour;
    }

    return shouldStart;
  }

  /// <summary>
  /// Only signals cancellation to the workers; schedule rows are left as they are.
  /// </summary>
  public void StopAllWork() => this.workManager.CancellAllWork();

  private async Task CloseUnfinishedJobsAsync()
  {
    using SystemDAOContext context = this.contextFactory.CreateContextForSystem();

    await context.ExecuteInTransaction(async () =>
     {
       // Only rows stamped with this host's id are touched, leaving other hosts' running work
       // alone.
       List<WorkSchedule> workSchedules = await context.WorkScheduleRepository.GetAllForWebHostForUpdate(this.serviceOptions.WebHostId);

       foreach (var schedule in workSchedules.Where(x => x.FinishedDate is null))
       {
         // SetStatus reports whether the status changed, and only changed rows are written; the
         // commit runs even when none changed.
         var isEdited = schedule.SetStatus(WorkScheduleStatus.Failed);

         if (isEdited)
         {
           await context.WorkScheduleRepository.EditAsync(schedule);
         }
       }

       await context.CommitAsync();
     });
  }
}
