using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;
using Pelbefen.Web.API.Services;
using Pelbefen.Web.API.Services.Custom;
using DralaDex.Web.API.Services;

namespace Pelbefen.Web.API.Models;

/// <summary>
/// Configuration options for background services.
/// </summary>
public class HostedServicesOptions : IBackgroundServiceOptions
{
    public const string Services = $"{nameof(Services)}";

    public HostedServicesOptions()
    {
        // Keys are hosted-service type names. IsAutostartEnabled looks them up by typeof(T).Name,
        // so a renamed class silently falls back to the default. Two keys are plain strings rather
        // than nameof, so they do not follow a rename of their class.
        Autostart = new()
        {
            //BusinessLogic
            { nameof(IssueSlaUpdaterBackgroundService), true },

            // Notification
            { nameof(NotificationSenderBackgroundService), true },

            // BusinessLogic    
            { nameof(TaskSchedulerBackgroundService), true },
            { nameof(IssueFromMailboxBackgroundService), true },

            // BusinessLogic
            { nameof(DataSourceSynchronizationBackgroundService), true },
            { nameof(KnowledgeBasePostService), true },

            // BusinessLogic
            { nameof(ScheduledRulesInvokerBackgroundService), true },

            // Horizon Rule Scheduled Executor
            { nameof(ExecuteScheduledRulesBackgroundService), true },
            { nameof(IssueConfirmationBackgroundService), true },

            // Asset Inventory
            { nameof(ScanFileDatabasePusherBackgroundService), true },
            { nameof(ScanHardwareDatabasePusherBackgroundService), true },
            { nameof(ScanSoftwareDatabasePusherBackgroundService), true },

            // Person absent marking
            { nameof(PersonAbsentMarkingBackgroundService), true },

            { nameof(RuleActionQueueExecuteBackgroundService), true},
            { nameof(OAuthTokenRefreshBackgroundService), true },

            { nameof(WorkflowConditionCheckQueueBackgroundService), true },
            { nameof(HttpRequestActionQueueBackgroundService), true },

            { nameof(VELTATIABackgroundService), false },
            { "IssueAssigneePersonTimeAggregationBackgroundService", true},

            { nameof(AgentConditionalGroupBackgroundService), true },
            { nameof(AgentTaskScheduledInvokerBackgroundService), true },
            { nameof(ScheduledAgentTaskInvokerBackgroundService), true },
            { "IssueStatusTimeAggregationBackgroundService", true },
            { nameof(IssueUserAccessCalculationBackgroundService), true },
            { nameof(IssueUserAccessQueueBackgroundService), true },
            { nameof(IssueCategoryUserAccessCalculationBackgroundService), true },
            { nameof(IssueCategoryUserAccessQueueBackgroundService), true },
		};
	}

    /// <summary>
    /// Gets the database host identifier for this web instance.
    /// </summary>
    /// <remarks>
    /// Provides a convenient static-like access pattern to the WebhostId from Program.Options.
    /// </remarks>
    public Guid WebHostId => Program.Options.WebhostId;

    /// <summary>
    /// Gets or sets the autostart configuration keyed by hosted service name.
    /// </summary>
    public Dictionary<string, bool> Autostart { get; set; }

    /// <summary>
    /// Determines whether a specific background service is configured for auto-start.
    /// </summary>
    /// <typeparam name="T">The type of the hosted service to check.</typeparam>
    /// <returns><c>true</c> if the service is configured for auto-start; otherwise, <c>false</c>.</returns>
    /// <remarks>
    /// The service type name is looked up in the Autostart dictionary. Services not in the dictionary default to <c>false</c>.
    /// </remarks>
    public bool IsAutostartEnabled<T>()
    where T : HostedService
    {
        // A missing key leaves enabled at default(bool), which is false.
        Autostart.TryGetValue(typeof(T).Name, out var enabled);
        return enabled;
    }


    /// <summary>
    /// Determines whether a background service is enabled for a given WorkerType.
    /// </summary>
    /// <param name="workerType">The worker type to check.</param>
    /// <returns>True if enabled, false if disabled, null if not explicitly specified.</returns>
    public bool? IsBackgroundServiceEnabled(WorkerType workerType)
    {
        // An unmapped WorkerType throws NotImplementedException here before the lookup runs. Each
        // new WorkerType needs a case added below.
        var serviceName = GetServiceForWorkerType(workerType);
        if (Autostart.TryGetValue(serviceName, out var value))
            return value;
        // Null means "not configured", as distinct from an explicit false, which lets callers
        // apply their own default.
        return null;
    }

    /// <summary>
    /// The returned names must match the Autostart keys exactly. A mismatch makes the lookup return
    /// null even when a setting exists.
    /// </summary>
    private string GetServiceForWorkerType(WorkerType workerType) => workerType switch
    {
        WorkerType.IssueSlaUpdater => nameof(IssueSlaUpdaterBackgroundService),
        WorkerType.NotificationSender => nameof(NotificationSenderBackgroundService),
        WorkerType.TaskScheduler => nameof(TaskSchedulerBackgroundService),
        WorkerType.IssueFromMailbox => nameof(IssueFromMailboxBackgroundService),
        WorkerType.DataSourceSynchronization => nameof(DataSourceSynchronizationBackgroundService),
        WorkerType.KnowledgeBasePost => nameof(KnowledgeBasePostService),
        WorkerType.ScheduledRulesInvoker => nameof(ScheduledRulesInvokerBackgroundService),
        WorkerType.ExecuteScheduledRules => nameof(ExecuteScheduledRulesBackgroundService),
        WorkerType.IssueConfirmation => nameof(IssueConfirmationBackgroundService),
        WorkerType.ScanFileDatabasePusher => nameof(ScanFileDatabasePusherBackgroundService),
        WorkerType.ScanHardwareDatabasePusher => nameof(ScanHardwareDatabasePusherBackgroundService),
        WorkerType.ScanSoftwareDatabasePusher => nameof(ScanSoftwareDatabasePusherBackgroundService),
        WorkerType.PersonAbsentMarking => nameof(PersonAbsentMarkingBackgroundService),
        WorkerType.RuleActionQueueExecute => nameof(RuleActionQueueExecuteBackgroundService),
        WorkerType.OAuthTokenRefresh => nameof(OAuthTokenRefreshBackgroundService),
        WorkerType.WorkflowConditionCheckQueue => nameof(WorkflowConditionCheckQueueBackgroundService),
        WorkerType.HttpRequestActionQueue => nameof(HttpRequestActionQueueBackgroundService),
        WorkerType.VELTATIA => nameof(VELTATIABackgroundService),
        WorkerType.IssueAssigneePersonAggregateTime => nameof(IssueAssigneePersonTimeAggregationBackgroundService),
        WorkerType.AgentConditionalGroup => nameof(AgentConditionalGroupBackgroundService),
        WorkerType.AgentTaskScheduledInvoker => nameof(AgentTaskScheduledInvokerBackgroundService),
        WorkerType.ScheduledAgentTaskInvoker => nameof(ScheduledAgentTaskInvokerBackgroundService),
        WorkerType.IssueStatusAggregateTime => nameof(IssueStatusTimeAggregationBackgroundService),
        WorkerType.IssueUserAccessCalculation => nameof(IssueUserAccessCalculationBackgroundService),
        WorkerType.IssueUserAccessCheckQueue => nameof(IssueUserAccessQueueBackgroundService),
        WorkerType.IssueCategoryUserAccessCalculation => nameof(IssueCategoryUserAccessCalculationBackgroundService),
        WorkerType.IssueCategoryUserAccessCheckQueue => nameof(IssueCategoryUserAccessQueueBackgroundService),
        _ => throw new NotImplementedException()
    };
}
