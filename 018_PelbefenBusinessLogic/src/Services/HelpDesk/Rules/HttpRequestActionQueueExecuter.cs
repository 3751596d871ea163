/*
 * Runs a background loop that drains per-tenant queues of pending HTTP request actions.
 * DoWorkAsync waits for the host to signal work, loads every DralaDex record through a system
 * context, and then repeatedly walks them, one context each, calling ExecuteHttpActionsAsync until
 * a pass runs something or the pass limit is reached. Each queued action is marked running and
 * committed, has {{parent.path}} placeholders filled from its parent's stored result, and is
 * executed through IssueHttpRequestAction. Its status, retry schedule and history row are then
 * written back, failed children are cancelled and the workflow node may advance. The shared
 * cleaningDue flag must be set before the tenant walk, because each tenant's cleanup step reads
 * it.
 */
using AutoMapper;

using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Rules
{
    using DralaDex = Pelbefen.Domain.Entities.DralaDex;
    /// <summary>
    /// Action status codes used here: 1 while running, 2 after success, 0 when a retry is
    /// scheduled, 3 after final failure.
    /// </summary>
    public class HttpRequestActionQueueExecuter
    {
        private readonly DAOContextFactory contextFactory;
        private readonly IServiceProvider serviceProvider;
        private readonly ICallingUserService userService;
        private readonly ILogger<RulesInvoker> logger;
        private readonly IMapper mapper;
        private readonly TimeSpan invokeInterval = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Starts when the executer is built, so the first expired-entry cleanup happens only once
        /// an hour has passed.
        /// </summary>
        private readonly Stopwatch cleaningTimer = Stopwatch.StartNew();
        private readonly TimeSpan cleaningInterval = TimeSpan.FromHours(1);
        /// <summary>
        /// Age handed to RemoveExpired during a cleanup pass.
        /// </summary>
        private readonly TimeSpan cleaningThreshold = TimeSpan.FromDays(30);
        /// <summary>
        /// Set once per pass in DoWorkAsync before any tenant is processed, then read by every
        /// ExecuteHttpActionsAsync call in that pass.
        /// </summary>
        private bool cleaningDue;

        /// <summary>
        /// Captures everything up to the first closing brace, e.g. "{{parent.data.id}}" yields path
        /// "data.id", which is then used as a JSON path.
        /// </summary>
        private static readonly Regex ParentPlaceholderRegex = new(
            @"\{\{parent\.(?<path>[^}]+)\}\}",
            RegexOptions.Compiled);

        /// <summary>
        /// Services are resolved once here; GetService returns null for an unregistered type, and
        /// the null-forgiving casts leave such a field null.
        /// </summary>
        public HttpRequestActionQueueExecuter(DAOContextFactory contextFactory, IServiceProvider serviceProvider)
        {
            this.contextFactory = contextFactory;
            this.serviceProvider = serviceProvider;
            userService = (ICallingUserService)serviceProvider.GetService(typeof(ICallingUserService))!;
            logger = (ILogger<RulesInvoker>)serviceProvider.GetService(typeof(ILogger<RulesInvoker>))!;
            mapper = (IMapper)serviceProvider.GetService(typeof(IMapper))!;
        }

        /// <summary>
        /// Handles one host work signal per outer iteration: Success is reported after the inner
        /// loop, Cancelled ends the method, and any other exception marks the host Crashed and the
        /// loop waits for the next signal.
        /// </summary>
        public async Task DoWorkAsync(CancellationToken token, IHorizonHostedService host)
        {
            LogInfo("service started");

            while (!token.IsCancellationRequested)
            {
                try
                {
                    await host.WaitForWork();

                    var horizons = new List<DralaDex>();
                    using (var context = contextFactory.CreateContextForSystem())
                    {
                        // The tenant list is read once per work signal, so tenants added during
                        // the inner loop are seen only on the next signal.
                        horizons = (await context.DralaDexRepository.GetAllAsync()).Data;
                    }

                    bool anyActions = false;
                    int retries = 12; // 1 minute max
                    // A pass that finds actions ends the loop at once; with no actions, each of
                    // the 12 passes is followed by a 5 s delay, including the last.
                    while (!anyActions && retries > 0 && !token.IsCancellationRequested)
                    {
                        // Computing the flag before the tenant walk gives every tenant the same
                        // cleanup decision for this pass.
                        this.cleaningDue = this.cleaningTimer.Elapsed > this.cleaningInterval;
                        foreach (var d in horizons)
                        {
                            using (var context = contextFactory.CreateContextForHorizon(d.Id))
                            {
                                // The OR keeps anyActions true once any tenant ran an action; each
                                // tenant context is disposed before the next one is opened.
                                anyActions |= await ExecuteHttpActionsAsync(context);
                            }
                        }
                        if (this.cleaningDue)
                        {
                            // Restarting only after all tenants were walked lets every tenant
                            // clean up in the same pass.
                            this.cleaningTimer.Restart();
                        }
                        retries--;
                        if (!anyActions)
                        {
                            // Delay observes the token, so cancellation throws
                            // OperationCanceledException, which is reported as Cancelled below.
                            await Task.Delay(TimeSpan.FromSeconds(5), token);
                        }
                    }

                    // Success is reported even when every pass found nothing to run.
                    await host.ReportWorkStatus(WorkScheduleStatus.Success);
                }
                catch (OperationCanceledException)
                {
                    await host.ReportWorkStatus(WorkScheduleStatus.Cancelled);
                    return;
                }
                catch (Exception ex)
                {
                    LogError(ex, "HttpRequestActionQueueExecuter error");
                    host.SetState(HostedServiceState.Crashed, ex.ToString());
                    await host.TryReportWorkStatus(WorkScheduleStatus.Failed, ex.ToString());
                }
            }

            LogInfo("service stopped");
        }

        /// <summary>
        /// Returns true when GetAllToExecute yielded at least one action; an exception outside the
        /// per-action handling is logged and swallowed, returning the value reached so far.
        /// </summary>
        private async Task<bool> ExecuteHttpActionsAsync(DAOContext context)
        {
            bool anyActions = false;
            try
            {
                // Cleanup runs at most once an hour and shares one timer for all tenants; the timer
                // is checked and restarted once per pass over all tenants.
                if (this.cleaningDue)
                {
                    await context.HttpRequestActionQueueRepository.RemoveExpired(this.cleaningThreshold);
                }

                var actions = (await context.HttpRequestActionQueueRepository.GetAllToExecute()).Data;

                foreach (var action in actions)
                {
                    anyActions = true;

                    string actionResult = null;
                    var executingTimeWatch = Stopwatch.StartNew();
                    var statusCode = 0;
                    // Snapshot taken before the action is changed; the retry decision and the log
                    // messages use it.
                    var currentRetryCount = action.RetryCount;
                    IssueHttpRequestAction actionToDo = null;

                    try
                    {
                        // The running status is committed before the request goes out, so it is
                        // already stored while the request is in flight.
                        action.Status = 1;
                        action.ExecutedDate = DateTime.UtcNow;
                        await context.HttpRequestActionQueueRepository.EditAsync(action);
                        await context.CommitAsync();

                        // Placeholders are filled only when the parent has a non-empty stored
                        // result; the resolved text replaces the templates on the entity and is
                        // saved with it.
                        if (action.ParentId.HasValue)
                        {
                            var parentResultJson = await context.HttpRequestActionQueueRepository
                                .GetResultById(action.ParentId.Value);

                            if (!string.IsNullOrEmpty(parentResultJson))
                            {
                                action.RequestUrl = ResolvePlaceholders(action.RequestUrl, parentResultJson);
                                action.Content = ResolvePlaceholders(action.Content, parentResultJson);
                                action.Headers = ResolvePlaceholders(action.Headers, parentResultJson);
                            }
                        }

                        actionToDo = GetRuleActionWithResult(action, context);
                        LogInfo($"Executing action '{action.Name}'... (attempt {currentRetryCount + 1})");
                        actionResult = await actionToDo.DoActionWithResultAsync();

                        // A success clears the error and all retry state.
                        action.Error = string.Empty;
                        action.Status = 2;
                        action.RetryCount = 0;
                        action.NextExecutionDate = null;
                        statusCode = actionToDo.ResponseStatusCode;
                    }
                    catch (Exception ex)
                    {
                        action.Error = ex.ToString();

                        // Only HttpRequestActionStatusException carries a status; any other
                        // exception gives 0, which then has to be listed in RetryForStatuses
                        // unless that list is empty.
                        statusCode = (ex as HttpRequestActionStatusException)?.StatusCode ?? 0;

                        var shouldRetryForThisStatus = ShouldRetryForStatus(action.RetryForStatuses, statusCode);

                        // Example: MaxRetryCount 3 and RetryCount 2 on entry gives 2 < 3, so
                        // RetryCount becomes 3 and the next run is RetryIntervalSeconds from now;
                        // on the next failure 3 < 3 is false and the action ends with status 3.
                        if (action.RetryOnError && shouldRetryForThisStatus && currentRetryCount < action.MaxRetryCount)
                        {
                            action.RetryCount = currentRetryCount + 1;
                            action.NextExecutionDate = DateTime.UtcNow.AddSeconds(action.RetryIntervalSeconds);
                            action.Status = 0;
                            LogInfo(
                                $"Action '{action.Name}' failed (status={statusCode}, attempt {action.RetryCount}/{action.MaxRetryCount}), " +
                                $"retry scheduled in {action.RetryIntervalSeconds}s: {ex.Message}");
                        }
                        else
                        {
                            action.Status = 3;
                            action.NextExecutionDate = null;

                            // The reason text looks only at the status check; when the status is
                            // allowed, the message reports the retry count, whatever else ended
                            // the retries.
                            var reason = !shouldRetryForThisStatus
                                ? $"status {statusCode} not in RetryForStatuses list"
                                : $"exhausted after {currentRetryCount} retries";

                            logger.LogError($"[HttpRequestActionQueueExecuter] Failed to do HTTP action '{action.Name}' ({reason}): {ex.Message}");
                        }
                    }
                    finally
                    {
                        executingTimeWatch.Stop();
                        // Milliseconds are turned into seconds and rounded to two places, e.g.
                        // 1234 ms becomes 1.23.
                        action.ExecutionTimeInSeconds = Math.Round((executingTimeWatch.ElapsedMilliseconds / 1000.0), 2);
                        action.Result = actionResult;
                        action.ExecutedDate = DateTime.UtcNow;

                        // When the exception carried no status, the code falls back to the status
                        // the action recorded, provided the action object was created.
                        if (statusCode == 0 && actionToDo is not null)
                        {
                            statusCode = actionToDo.ResponseStatusCode;
                        }

                        var unifiedJson = action.ToUnifiedHttpJson();

                        // IssueId must have a value here; the history row stores the request as
                        // resolved, after placeholder substitution.
                        await context.IssueHttpRequestHistoryRepository.AddAsync(
                            new IssueHttpRequestHistory(
                                action.IssueId.Value,
                                unifiedJson,
                                actionResult,
                                action.ExecutedDate,
                                action.RuleDefinitionId,
                                statusCode));

                        await context.CommitAsync();

                        // On final failure the children are failed with the parent's error in
                        // their message, and the node is invoked when at least one child was
                        // failed.
                        if (action.Status == 3)
                        {
                            var failedChildren = await context.HttpRequestActionQueueRepository
                                .FailChildren(action.Id, $"Parent action '{action.Name}' failed: {action.Error}");

                            bool hasFailedChildren = failedChildren.Count > 0;
                            await context.CommitAsync();
                            LogInfo($"Action '{action.Name}' failed — child actions cancelled");

                            if (hasFailedChildren)
                            {
                                if (action.NodeId.HasValue)
                                {
                                    await TryInvokeWorkflowAsync(context, action.IssueId!.Value, action.NodeId!.Value);
                                }
                            }
                        }

                        // A node with remaining children waits for the last child to finish; an
                        // action without children advances its node itself. This runs for success
                        // and final failure, but not after scheduling a retry.
                        var hasChildren = await context.HttpRequestActionQueueRepository.HasChildren(action.Id);
                        // Status 0 means a retry was just scheduled, so the node is not advanced.
                        if (action.Status != 0 && action.NodeId.HasValue && !hasChildren)
                        {
                            await TryInvokeWorkflowAsync(context, action.IssueId!.Value, action.NodeId!.Value);
                        }
                    }

                    // Nothing is committed right here; the next action's commit at its start, or
                    // the final commit after the loop, saves this edit.
                    await context.HttpRequestActionQueueRepository.EditAsync(action);

                    actionResult = null;
                    actionToDo = null;
                }

                await context.CommitAsync();
            }
            catch (Exception ex)
            {
                LogError(ex, "HttpRequestActionQueueExecuter error");
            }
            return anyActions;
        }

        /// <summary>
        /// Builds the executable action from the queued row, using the tenant context, the
        /// credentials decoded by Convert and Guid.Empty as the fourth argument.
        /// </summary>
        private IssueHttpRequestAction GetRuleActionWithResult(HttpRequestActionQueue a, DAOContext context)
        {
            var httpClientFactory = serviceProvider.GetService<IHttpClientFactory>();
            var server = serviceProvider.GetService<IServer>();
            var parms = Convert(a);

            return new IssueHttpRequestAction(
                a.IssueId.GetValueOrDefault(),
                parms,
                context,
                Guid.Empty,
                a.RuleDefinitionId,
                httpClientFactory,
                logger,
                server,
                serviceProvider,
                nodeId: a.NodeId);
        }

        /// <summary>
        /// Advances the workflow only for nodes whose invoke mode is ActionCompletion; the Issue
        /// passed on carries only its id, workflow id and workflow stage id.
        /// </summary>
        private async Task TryInvokeWorkflowAsync(DAOContext context, Guid issueId, Guid nodeId)
        {
            // Cancellation of a prepared child request is not done here; only the node mode
            // decides whether automation runs.
            if (await context.WorkflowNodeRepository.GetInvokeMode(nodeId) is WorkflowNodeInvokeMode.ActionCompletion)
            {
                var issue = new Issue { Id = issueId };
                issue.WorkflowId = await context.IssueRepository.GetIssueWorkflowId(issueId);
                issue.WorkflowStageId = await context.IssueRepository.GetIssueWorkflowStageId(issueId);
                var workflowAutomator = new WorkflowAutomator(issue, context, serviceProvider);
                await workflowAutomator.AutomateAction(nodeId, true);
            }
        }

        private void LogInfo(string message)
        {
            logger.LogInformation($"[HttpRequestActionQueueExecuter] {message}");
        }

        private void LogError(Exception ex, string error)
        {
            logger.LogError(ex, "HttpRequestActionQueueExecuter error");
        }

        /// <summary>
        /// The stored authorization JSON is read only when present; missing credential strings
        /// become empty strings, while the two authentication parameter objects stay null.
        /// </summary>
        private static IssueHttpRequestActionParams Convert(HttpRequestActionQueue a)
        {
            AuthorizationParameters? auth = null;
            if (a.AuthorizationParameters != null)
            {
                auth = JsonConvert.DeserializeObject<AuthorizationParameters>(a.AuthorizationParameters);
            }

            var parms = new IssueHttpRequestActionParams
            {
                RequestUrl = a.RequestUrl,
                Contents = a.Content,
                HttpRequestMethod = (int)a.HttpMethodType,
                AuthorizationType = a.AuthorizationType,
                Headers = JsonConvert.DeserializeObject<List<HeaderValue>>(a.Headers),
                DisableSSL = a.DisableSSL,
                RequestTimeoutSeconds = a.RequestTimeoutSeconds,
                BasicAuthPassword = auth?.BasicAuthPassword ?? "",
                BasicAuthUsername = auth?.BasicAuthUsername ?? "",
                BearerToken = auth?.BearerToken ?? "",
                WebconAuthenticationParams = auth?.WebconAuthenticationParams,
                PelbefenAuthenticationParams = auth?.PelbefenAuthenticationParams
            };

            return parms;
        }

        /// <summary>
        /// Null or empty templates are returned unchanged. Example: parent result
        /// {"data":{"id":42}} turns "/items/{{parent.data.id}}" into "/items/42".
        /// </summary>
        private string ResolvePlaceholders(string? template, string parentResultJson)
        {
            if (string.IsNullOrEmpty(template))
            {
                return template!;
            }

            return ParentPlaceholderRegex.Replace(template, match =>
            {
                var jsonPath = match.Groups["path"].Value;

                try
                {
                    // The parent JSON is parsed again for each match; a result that is not a JSON
                    // object makes JObject.Parse throw, so the placeholder text is left in place.
                    var token = JObject.Parse(parentResultJson).SelectToken(jsonPath);

                    if (token == null)
                    {
                        LogInfo($"Placeholder 'parent.{jsonPath}' not found in parent result — leaving as is");
                        return match.Value;
                    }

                    return token.ToString();
                }
                catch (Exception ex)
                {
                    LogError(ex, $"Failed to resolve placeholder parent.{jsonPath}");
                    return match.Value;
                }
            });
        }

        /// <summary>
        /// An empty or blank list allows retries for every status. With "408,503", status 503 gives
        /// true and 500 gives false; an entry such as "5xx" makes int.Parse throw, and the catch
        /// then returns true.
        /// </summary>
        private static bool ShouldRetryForStatus(string? retryForStatuses, int statusCode)
        {
            if (string.IsNullOrWhiteSpace(retryForStatuses))
            {
                return true;
            }

            try
            {
                var statuses = retryForStatuses.Split(',', StringSplitOptions.RemoveEmptyEntries)
                    .Select(x => int.Parse(x))
                    .ToList();

                return statuses == null || statuses.Count == 0 || statuses.Contains(statusCode);
            }
            catch
            {
                return true;
            }
        }
    }
}
