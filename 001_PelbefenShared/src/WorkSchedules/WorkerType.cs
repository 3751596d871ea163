/*
 * Names each kind of background worker; the values count up from 0 in declaration order.
 */
namespace Pelbefen.Shared.WorkSchedules
{
    public enum WorkerType // ReSharper disable IdentifierTypo
    {
        AppSettingsEncryptor,
        DatabaseInitializer,
        DataSourceSynchronization,
        ExecuteScheduledRules,
        HttpRequestActionQueue,
        IssueConfirmation,
        IssueFromMailbox,
        IssueSlaUpdater,
        KnowledgeBasePost,
        NotificationSender,
        OAuthTokenRefresh,
        PersonAbsentMarking,
        RuleActionQueueExecute,
        ScanFileDatabasePusher,
        ScanHardwareDatabasePusher,
        ScanSoftwareDatabasePusher,
        ScheduledRulesInvoker,
        TaskScheduler,
        WorkflowConditionCheckQueue,
        WorkScheduler,
        VELTATIA,
        IssueAssigneePersonAggregateTime,
        AgentConditionalGroup,
        AgentTaskScheduledInvoker ,
        ScheduledAgentTaskInvoker,
        IssueStatusAggregateTime,
        IssueUserAccessCalculation,
        IssueUserAccessCheckQueue,
        IssueCategoryUserAccessCalculation,
        /// <summary>
        /// With 30 members the last value is 29. New kinds belong after it, because inserting one
        /// earlier shifts the numbers of every member that follows.
        /// </summary>
        IssueCategoryUserAccessCheckQueue,
    }
}
