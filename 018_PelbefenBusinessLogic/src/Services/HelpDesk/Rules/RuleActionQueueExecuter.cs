/*
 * Drains queued rule actions for every tenant database in a background loop, recording each
 * action's status, timing, error text and optional string result on its queue row. DoWorkAsync
 * waits for a signal from the host and reads the tenant list through a system context. It then
 * decides once whether this pass purges old rows, opens one context per tenant and passes it to
 * Invoke. Invoke marks each pending row in progress, builds the action through GetRuleAction or
 * GetRuleActionWithResult depending on the row's WithResult flag, runs it, and stages the outcome.
 * Rows linked to a workflow node in after-completion mode then hand control back to
 * WorkflowAutomator with a success flag. The cleaningDue field carries the purge decision from
 * DoWorkAsync into every Invoke call of the same pass, so it must be set before any tenant is
 * visited.
 */
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement.RuleActions;
using Pelbefen.BusinessLogic.Services.CMDB.RuleActions;
using Pelbefen.BusinessLogic.Services.Core.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.DataAccess.Core.Context;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using System.Diagnostics;
using System.Net.Http;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Rules
{
    using DralaDex = Pelbefen.Domain.Entities.DralaDex;
    /// <summary>
    /// The only state that changes from pass to pass is cleaningTimer and cleaningDue. The injected
    /// and resolved services are fixed after construction and shared by every tenant and by every
    /// action this instance builds.
    /// </summary>
    public class RuleActionQueueExecuter
    {
        /// <summary>
        /// Supplies the database contexts: one system-wide context to list tenants, then one
        /// context per tenant id. DoWorkAsync disposes each one when its using block ends, so
        /// nothing read through a context may depend on it afterwards.
        /// </summary>
        private readonly DAOContextFactory contextFactory;
        /// <summary>
        /// Kept for the lifetime of the instance and handed unchanged to most action constructors
        /// and to WorkflowAutomator, so those types resolve their own dependencies from this same
        /// provider.
        /// </summary>
        private readonly IServiceProvider serviceProvider;
        /// <summary>
        /// Resolved once in the constructor and shared by every action whose case passes it. Many
        /// other cases build a new SystemCallingUserService per action instead, so the identity an
        /// action runs under depends on which of the two its case passes.
        /// </summary>
        private readonly ICallingUserService userService;
        /// <summary>
        /// Uses the RulesInvoker category rather than this class. The same instance is passed into
        /// every action constructor here that accepts a logger, so their entries share that
        /// category.
        /// </summary>
        private readonly ILogger<RulesInvoker> logger;
        /// <summary>
        /// Resolved once in the constructor. In this class it is passed only to the AddTagsToTicket
        /// case in GetRuleAction.
        /// </summary>
        private readonly AutoMapper.IMapper mapper;
        private readonly TimeSpan invokeInterval = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Starts at construction, so the first purge waits a full cleaningInterval. With a pass
        /// every 5 minutes, elapsed time reads 5, 10, … 60 minutes at the checks; 60 is not greater
        /// than 60, so the first purge runs on the pass at 65 minutes.
        /// </summary>
        private readonly Stopwatch cleaningTimer = Stopwatch.StartNew();
        /// <summary>
        /// Minimum gap between purges. One stopwatch serves all tenants; it is checked and
        /// restarted once per pass, so every tenant visited in that pass gets purged.
        /// </summary>
        private readonly TimeSpan cleaningInterval = TimeSpan.FromHours(1);  // Expires actions are removed 1 per hour
        /// <summary>
        /// Set once at the start of each pass from cleaningTimer and read by every Invoke call in
        /// that pass. It is a field rather than a parameter, so Invoke relies on DoWorkAsync having
        /// set it for the current pass before calling it.
        /// </summary>
        private bool cleaningDue;
        private readonly TimeSpan cleaningTreshold = TimeSpan.FromDays(30);  // Actions executed before 30 days are considered expired
        /// <summary>
        /// Only contextFactory and serviceProvider are injected; the other three services are
        /// looked up here. IServiceProvider.GetService returns null for an unregistered type, and
        /// no check follows. A missing logger therefore throws NullReferenceException at the first
        /// log call in DoWorkAsync, and a missing user service or mapper is passed on as null to
        /// the actions that take it.
        /// </summary>
        public RuleActionQueueExecuter(DAOContextFactory contextFactory, IServiceProvider serviceProvider)
        {
            this.contextFactory = contextFactory;
            this.serviceProvider = serviceProvider;

            this.userService = (ICallingUserService)serviceProvider.GetService(typeof(ICallingUserService));
            logger = (ILogger<RulesInvoker>)serviceProvider.GetService(typeof(ILogger<RulesInvoker>));
            mapper = (AutoMapper.IMapper)serviceProvider.GetService(typeof(AutoMapper.IMapper));
        }

        /// <summary>
        /// Runs until cancellation, one pass per host signal. Each pass lists tenants, decides
        /// whether it purges, runs Invoke for each tenant in turn, restarts the purge timer if it
        /// purged, then reports the pass status to the host. A pass that throws is logged and
        /// reported as failed, and the loop goes back to waiting, so one bad pass does not end the
        /// service.
        /// </summary>
        public async Task DoWorkAsync(CancellationToken token, IHorizonHostedService host)
        {
            logger.LogInformation("RuleActionQueueExecuter service started");

            // The token is not passed to any call inside the loop, so it is only checked here
            // between passes. A cancellation during a pass ends the method earlier only if an
            // awaited call throws OperationCanceledException.
            while (!token.IsCancellationRequested)
            {
                try
                {
                    // Suspends until the host signals that a pass is due. The spacing between
                    // passes is set by the host, not by this loop.
                    await host.WaitForWork();

                    List<DralaDex> horizons = null;
                    // The tenant list is read from the system context, which is disposed before
                    // any tenant is processed. The DralaDex rows must therefore not rely on
                    // that context afterwards.
                    using (var context = this.contextFactory.CreateContextForSystem())
                    {
                        // Only the Data list of the repository result is used. The list is read
                        // once per pass, so a tenant added after this read is first processed on
                        // the next pass.
                        horizons = (await context.DralaDexRepository.GetAllAsync()).Data;
                    }

                    // The comparison is strictly greater. With a one-hour interval, 59 minutes or
                    // exactly 60 minutes elapsed leaves the flag false, and 61 minutes sets it.
                    // The value stays fixed for the whole pass, so a pass that starts at 59
                    // minutes and runs for ten purges no tenant.
                    cleaningDue = cleaningTimer.Elapsed > cleaningInterval;
                    // Tenants are handled one after another in the order returned, so a slow
                    // tenant delays every tenant after it in the same pass.
                    foreach (var db in horizons)
                    {
                        // Each tenant gets a fresh context, disposed once Invoke returns, so
                        // tracked entities and pending changes do not carry over from one tenant
                        // to the next. Every tenant context is opened with LanguageCode.EN_US.
                        using (var context = this.contextFactory.CreateContextForHorizon(db.Id, LanguageCode.EN_US))
                        {
                            // Invoke catches every exception itself, so a failing tenant is logged
                            // and the loop moves on. Only an exception from opening or disposing
                            // the context reaches the pass-level handlers below.
                            await Invoke(context);
                        }
                    }

                    if (cleaningDue)
                    {
                        // The timer restarts only after every tenant was visited. If the pass
                        // throws before this point, the timer keeps running and cleaningDue is
                        // computed true again on the next pass. Every tenant is then purged again,
                        // including those already purged in the failed pass.
                        cleaningTimer.Restart();
                    }

                    // Reported as success even when some tenants failed inside Invoke, because
                    // those failures were logged and swallowed there.
                    await host.ReportWorkStatus(WorkScheduleStatus.Success);
                }
                catch (OperationCanceledException ex)
                {
                    // This path returns at once, so the "stopped" message at the end of the method
                    // is written only when the loop condition finds the token cancelled.
                    await host.ReportWorkStatus(WorkScheduleStatus.Cancelled);
                    return; // Gracefull shutdown, we are out of here, our service is not needed anymore
                }
                catch (Exception ex)
                {
                    // Any other exception ends only this pass. The error is logged, the host is
                    // put in the Crashed state with the full exception text, and the loop goes
                    // back to WaitForWork for the next pass.
                    logger.LogError(ex, "RuleActionQueueExecuter error");
                    host.SetState(HostedServiceState.Crashed, ex.ToString());
                    // The failed status is reported together with the same full exception text
                    // that was given to SetState.
                    await host.TryReportWorkStatus(WorkScheduleStatus.Failed, ex.ToString());
                }
            }

            logger.LogInformation("RuleActionQueueExecuter stopped");
        }

        /// <summary>
        /// Handles one tenant's queue on the given context: an optional purge, then each pending
        /// row in the order GetAllToExecute returns, then a final commit. Each action has its own
        /// try/catch, so a failing action is recorded and the next one still runs. Anything thrown
        /// outside that inner block, such as in the workflow step, goes to the outer handler and
        /// ends this tenant's queue until the next pass.
        /// </summary>
        private async Task Invoke(DAOContext context)
        {
            try
            {
                // Clean old actions

                if(cleaningDue)
                {
                    // Runs before the pending list is read, and only on passes where DoWorkAsync
                    // found that the interval had elapsed.
                    await context.RuleActionQueueRepository.RemoveExpiredActions(cleaningTreshold);
                }

                // Only Data is used from the repository result. Which rows count as due is decided
                // inside GetAllToExecute.
                var todo = (await context.RuleActionQueueRepository.GetAllToExecute()).Data;

                // Actions run sequentially on one shared context. Changes an action stages on
                // tracked entities stay in that context for the actions after it and are saved by
                // the commits below.
                foreach(var action in todo)
                {
                    // Reset for each action, so a result from the previous action is never written
                    // onto this row.
                    string actionResult = null;
                    try
                    {
                        
                        // The InProgress status and start time are committed before the action
                        // runs, so they are stored even if the action runs long or the process
                        // stops during it. This commit also saves edits still pending from the
                        // previous action, such as its final status.
                        action.Status = (int)ActionExecutionStatusEnum.InProgress;
                        action.ExecutedDate = DateTime.UtcNow;

                        await context.RuleActionQueueRepository.EditAsync(action);
                        await context.CommitAsync();

                        // WithResult chooses between the two factories, and the same code can map
                        // to a different class in each. For AddTicket, GetRuleAction builds
                        // AddIssueAction, while GetRuleActionWithResult builds another class that
                        // uses a different parameter type.
                        if (action.WithResult)
                        {
                            // A null IssueId becomes Guid.Empty; actions built without a subject
                            // never receive it. If the chosen factory has no case for the code, it
                            // returns null, and calling the method on null throws
                            // NullReferenceException. The catch below then records that as an
                            // Error for this row.
                            actionResult = await GetRuleActionWithResult(action.IssueId??default, action.RuleDefinitionId, action.Id, action.ActionCode, action.Parameters, context).DoActionWithResultAsync();
                        }
                        else
                        {
                            // Returns nothing, so actionResult stays null and Result is stored as
                            // null.
                            await GetRuleAction(action.IssueId ?? default, action.RuleDefinitionId, action.Id, action.ActionCode, action.Parameters, context).DoActionAsync();
                        }
                        // Set to an empty string rather than null on success, which overwrites any
                        // error text already on the row.
                        action.Error = String.Empty;
                        action.Status = (int)ActionExecutionStatusEnum.Executed;
                    }
                    catch (Exception ex)
                    {
                        // Stores the full exception text, stack trace included, on the queue row.
                        // Deserialization and construction errors from the factories also land
                        // here, because the factory call sits inside this try.
                        action.Error = ex.ToString();
                        action.Status = (int)ActionExecutionStatusEnum.Error;

                        this.logger.LogError(ex, $"[RuleActionQueueExecuter] Failed to do action '{action.Name}'");

                    }
                    // Non-null only when a with-result action completed and returned a non-null
                    // string. Failures and actions without a result store null.
                    action.Result = actionResult != null ? actionResult.ToString() : null;
                    // Overwrites the start time set before execution, so ExecutedDate ends as the
                    // completion time. For example, an action that starts at second 0 and finishes
                    // at second 7 is stored with the second-7 time.
                    action.ExecutedDate = DateTime.UtcNow;
                    // Only staged here. It is saved by the next row's InProgress commit or by the
                    // commit after the loop, whichever comes first.
                    await context.RuleActionQueueRepository.EditAsync(action);

                    // GetInvokeMode is queried only when the row has a workflow node, because &&
                    // short-circuits. Only nodes in AfterActionCompletion mode are resumed here,
                    // and they are resumed whether the action succeeded or failed.
                    if (action.WorkflowNodeId != null && await context.WorkflowNodeRepository.GetInvokeMode((Guid)action.WorkflowNodeId) == WorkflowNodeInvokeMode.AfterActionCompletion)
                    {
                        // Builds a partial Issue holding only Id, WorkflowId and WorkflowStageId,
                        // each read by its own query, and WorkflowAutomator is given nothing else
                        // about the issue. The casts need IssueId to be set. A null IssueId throws
                        // InvalidOperationException, which reaches the outer catch and ends this
                        // tenant's queue for the pass.
                        Issue? issue = new Issue() { Id = (Guid)action.IssueId };
                        issue.WorkflowId = await context.IssueRepository.GetIssueWorkflowId((Guid)action.IssueId);
                        issue.WorkflowStageId = await context.IssueRepository.GetIssueWorkflowStageId((Guid)action.IssueId);

                        // Created per action with the tenant context and provider, so any changes
                        // it stages join the same unit of work as the queue edits.
                        var workflowAutomator = new WorkflowAutomator(issue, context, serviceProvider);
                        // The second argument is true unless the status was set to Error, so the
                        // workflow learns whether the action succeeded.
                        await workflowAutomator.AutomateAction((Guid)action.WorkflowNodeId, action.Status != (int)ActionExecutionStatusEnum.Error);
                    }

                }
                // Saves the last action's final edits and anything else still pending on the
                // context. With an empty queue, it commits only what the purge left pending, if
                // anything.
                await context.CommitAsync();
            }
            catch(Exception ex)
            {
                // The exception is logged and stops here without being rethrown, so DoWorkAsync
                // still reports the pass as successful.
                this.logger.LogError(ex, $"[RuleActionQueueExecuter] {ex.Message}");

            }
        }

        /// <summary>
        /// Builds actions that return no result. Each case deserializes Parameters into its own
        /// params type with JsonConvert, then constructs the matching action from the subject, the
        /// context and whatever services that constructor takes. Codes with no case leave
        /// ruleAction null. Malformed JSON makes DeserializeObject throw, and since Invoke calls
        /// this method inside its per-action try, the row is marked Error. The order of actionId
        /// and ruleId differs between constructors, so match each signature when adding a case.
        /// </summary>
        private IRuleAction GetRuleAction(Guid subjectId, Guid? ruleId, Guid actionId, int actionCode, string parameters, DAOContext context)
        {
            IRuleAction? ruleAction = null;
            switch (actionCode)
            {
                case (int)RuleActionTypeEnum.SendEmail:
                    var sendEmailActionParams = JsonConvert.DeserializeObject<SendEmailActionParams>(parameters);
                    // AutoSubmitted is forced to true after deserialization, so any value stored
                    // in the row's parameters is overridden for queued sends.
                    sendEmailActionParams.AutoSubmitted = true;
                    // Receives logger and serviceProvider in addition to the ids. The two message
                    // cases below take the logger but not the provider.
                    ruleAction = new SendEmailAction(subjectId, sendEmailActionParams, context, actionId, ruleId, logger, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.SendGoogleChatMessage:
                    var sendGoogleChatMessageActionParams = JsonConvert.DeserializeObject<SendGoogleChatMessageActionParams>(parameters);
                    ruleAction = new SendGoogleChatMessageAction(subjectId, sendGoogleChatMessageActionParams, context, actionId, ruleId, logger);
                    break;
                case (int)RuleActionTypeEnum.SendMicrosoftTeamsMessage:
                    var sendMicrosoftTeamsMessageActionParams = JsonConvert.DeserializeObject<SendMicrosoftTeamsMessageActionParams>(parameters);
                    ruleAction = new SendMicrosoftTeamsMessageAction(subjectId, sendMicrosoftTeamsMessageActionParams, context, actionId, ruleId, logger);
                    break;
                case (int)RuleActionTypeEnum.SynchronizeUsersWithGoogleWorkspace:
                    var synchronizeUsersWithGoogleWorkspaceActionParams = JsonConvert.DeserializeObject<SynchronizeUsersWithGoogleWorkspaceActionParams>(parameters);
                    // This case and the other synchronization and import cases take no subjectId,
                    // so the row's IssueId plays no part for them.
                    ruleAction = new SynchronizeUsersWithGoogleWorkspaceAction(synchronizeUsersWithGoogleWorkspaceActionParams, context, actionId, ruleId, logger);
                    break;
                case (int)RuleActionTypeEnum.SynchronizeUsersWithMicrosoftGraph:
                    var synchronizeUsersWithMicrosoftGraphActionParams = JsonConvert.DeserializeObject<SynchronizeUsersWithMicrosoftGraphActionParams>(parameters);
                    ruleAction = new SynchronizeUsersWithMicrosoftGraphAction(synchronizeUsersWithMicrosoftGraphActionParams, context, actionId, ruleId, logger);
                    break;
                case (int)RuleActionTypeEnum.SendSMS:
                    var sendSmsParams = JsonConvert.DeserializeObject<SendSMSActionParams>(parameters);
                    // Gets only the subject, params and context. No services, action id or rule id
                    // are passed, which also holds for several asset, CI and document cases below.
                    ruleAction = new SendSMSAction(subjectId, sendSmsParams, context);
                    break;
                case (int)RuleActionTypeEnum.SendPortalMessage:
                    var sendPortalMessageParams = JsonConvert.DeserializeObject<SendPortalMessageActionParams>(parameters);
                    ruleAction = new SendPortalMessageAction(subjectId, sendPortalMessageParams, context);
                    break;
                case (int)RuleActionTypeEnum.SetTicketStatus:
                    var setIssueStatusParams = JsonConvert.DeserializeObject<SetIssueStatusActionParams>(parameters);
                    // The argument order here is ruleId, then actionId.
                    // AssignPersonListToIssueAction below takes actionId, then ruleId.
                    ruleAction = new SetIssueStatusAction(subjectId, setIssueStatusParams, context, new SystemCallingUserService(), serviceProvider, ruleId, actionId);
                    break;
                case (int)RuleActionTypeEnum.SetTicketPriority:
                    var setIssuePriorityParams = JsonConvert.DeserializeObject<SetIssuePriorityActionParams>(parameters);
                    ruleAction = new SetIssuePriorityAction(subjectId, setIssuePriorityParams, context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.AddTagsToTicket:
                    var addTagsToIssueParams = JsonConvert.DeserializeObject<AddTagsToIssueActionParams>(parameters);
                    // The only case that uses the mapper field. It gets the shared userService
                    // rather than a new SystemCallingUserService.
                    ruleAction = new AddTagsToIssueAction(subjectId, addTagsToIssueParams, context, userService, logger, mapper);
                    break;
                case (int)RuleActionTypeEnum.SetTicketUrgency:
                    var setIssueUrgencyParams = JsonConvert.DeserializeObject<SetIssueUrgencyActionParams>(parameters);
                    ruleAction = new SetIssueUrgencyAction(subjectId, setIssueUrgencyParams, context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.SetTicketImpact:
                    var setIssueImpactParams = JsonConvert.DeserializeObject<IssueImpactActionParams>(parameters);
                    ruleAction = new SetIssueImpactAction(subjectId, setIssueImpactParams, context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.AssignPersonsToTicket:
                    var assignPersonListToIssueParams = JsonConvert.DeserializeObject<AssignPersonListToIssueActionParams>(parameters);
                    // The literal true is a positional argument of this constructor. The
                    // AssignObserversToTicket case passes the same value.
                    ruleAction = new AssignPersonListToIssueAction(subjectId, assignPersonListToIssueParams, context, new SystemCallingUserService(), serviceProvider, true, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.RemoveAssigneePersonsFromTicket:
                    var removeAssigneePersonsFromIssueParams = JsonConvert.DeserializeObject<RemoveAssigneePersonsFromIssueActionParams>(parameters);
                    ruleAction = new RemoveAssigneePersonsFromIssueAction(subjectId, removeAssigneePersonsFromIssueParams, context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.AssignAssigneeGroupToTicket:
                    var assignAssigneeGroupToIssueParams = JsonConvert.DeserializeObject<AssignAssigneeGroupToIssueActionParams>(parameters);
                    // Passes the named argument triggerRuleEvent: true. The next case sets a
                    // parameter named invoke instead.
                    ruleAction = new AssignAssigneeGroupToIssueAction(subjectId, assignAssigneeGroupToIssueParams, context, new SystemCallingUserService(), serviceProvider, triggerRuleEvent: true);
                    break;
				case (int)RuleActionTypeEnum.AssignAssigneeGroupAndPersonToTicket:
					var assignAssigneeGroupAndPersonToIssueActionParams = JsonConvert.DeserializeObject<AssignAssigneeGroupAndPersonToIssueActionParams>(parameters);
                    ruleAction = new AssignAssigneeGroupAndPersonToIssueAction(subjectId, assignAssigneeGroupAndPersonToIssueActionParams, context, new SystemCallingUserService(), serviceProvider, invoke: true);
					break;
                case (int)RuleActionTypeEnum.AssignOrganizationsToTicket:
                    var assignOrganizationListToIssueParams = JsonConvert.DeserializeObject<AssignOrganizationListToIssueActionParams>(parameters);
                    ruleAction = new AssignOrganizationListToIssueAction(subjectId, assignOrganizationListToIssueParams, context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.AddCommentToTicket:
                    var addCommentToIssueParams = JsonConvert.DeserializeObject<AddCommentToIssueActionParams>(parameters);
                    // Gets serviceProvider and then ruleId before actionId, and no calling-user
                    // service.
                    ruleAction = new AddCommentToIssueAction(subjectId, addCommentToIssueParams, context, serviceProvider, ruleId, actionId);
                    break;
                case (int)RuleActionTypeEnum.AddTicket:
                    var addIssueParams = JsonConvert.DeserializeObject<AddIssueActionParams>(parameters);
                    // Takes actionId before ruleId, the reverse of SetIssueStatusAction above.
                    ruleAction = new AddIssueAction(subjectId, addIssueParams, context, new SystemCallingUserService(), serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.CloseTicket:
                    var closeIssueParams = JsonConvert.DeserializeObject<CloseIssueActionParams>(parameters);
                    ruleAction = new CloseIssueAction(subjectId, closeIssueParams, context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.CloseAllTicketSubIssues:
                    var closeAllIssueSubIssuesParams = JsonConvert.DeserializeObject<CloseAllIssueSubIssuesActionParams>(parameters);
                    ruleAction = new CloseAllIssueSubIssuesAction(subjectId, closeAllIssueSubIssuesParams, context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.ResumeTicket:
                    var resumeIssueParams = JsonConvert.DeserializeObject<ResumeIssueActionParams>(parameters);
                    ruleAction = new ResumeIssueAction(subjectId, resumeIssueParams, context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.SetTicketCategory:
                    var setIssueCategoryParams = JsonConvert.DeserializeObject<SetIssueCategoryActionParams>(parameters);
                    ruleAction = new SetIssueCategoryAction(subjectId, setIssueCategoryParams, context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.SetAssetState:
                    var setAssetStateParams = JsonConvert.DeserializeObject<SetAssetStateActionParams>(parameters);
                    // Gets the shared userService, while most ticket-changing cases above create a
                    // SystemCallingUserService.
                    ruleAction = new SetAssetStateAction(subjectId, setAssetStateParams, context, userService);
                    break;
                case (int)RuleActionTypeEnum.ConfirmTicket:
                    var confirmIssueParams = JsonConvert.DeserializeObject<ConfirmIssueActionParams>(parameters);
                    ruleAction = new ConfirmIssueAction(subjectId, confirmIssueParams, context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.CreateCIRelation:
                    var createCIRelationParams = JsonConvert.DeserializeObject<CIRelationActionParams>(parameters);
                    // The same params type, CIRelationActionParams, is used by UpdateCIRelation
                    // further down.
                    ruleAction = new CreateCIRelationAction(subjectId, createCIRelationParams, context, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.AssignAssetsToTicket:
                    var assignAssetsParams = JsonConvert.DeserializeObject<AssignAssetsToIssueActionParams>(parameters);
                    ruleAction = new AssignAssetsToIssueAction(subjectId, assignAssetsParams, context);
                    break;
                case (int)RuleActionTypeEnum.AssignCIsToTicket:
                    var assignConfigurationItemsParams = JsonConvert.DeserializeObject<AssignConfigurationItemsToIssueActionParams>(parameters);
                    ruleAction = new AssignConfigurationItemsToIssueAction(subjectId, assignConfigurationItemsParams, context);
                    break;
                case (int)RuleActionTypeEnum.TicketHttpRequest:
                    var issueHttpRequestParams = JsonConvert.DeserializeObject<IssueHttpRequestActionParams>(parameters);
                    // IHttpClientFactory and IServer are resolved per action with GetService<T>,
                    // which returns null when the type is not registered. The same construction
                    // appears in GetRuleActionWithResult.
                    ruleAction = new IssueHttpRequestAction(subjectId, issueHttpRequestParams, context, actionId, ruleId, serviceProvider.GetService<IHttpClientFactory>(), logger, serviceProvider.GetService<IServer>(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.AssignTasksToTicket:
                    var assignTaskParams = JsonConvert.DeserializeObject<AssignTasksToIssueActionParams>(parameters);
                    ruleAction = new AssignTasksToIssueAction(subjectId, assignTaskParams, context);
                    break;
                case (int)RuleActionTypeEnum.SendAssetEmail:
                    var sendEmailAssetParams = JsonConvert.DeserializeObject<SendEmailAssetActionParams>(parameters);
                    ruleAction = new SendEmailAssetAction(subjectId, sendEmailAssetParams, context, logger, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.SendCIRelationEmail:
                    var sendEmailCIRelationParams = JsonConvert.DeserializeObject<SendEmailCIRelationActionParams>(parameters);
                    ruleAction = new SendEmailCIRelationAction(subjectId, sendEmailCIRelationParams, context);
                    break;
                case (int)RuleActionTypeEnum.SendEmailCI:
                    var sendEmailCIParams = JsonConvert.DeserializeObject<SendEmailCIActionParams>(parameters);
                    ruleAction = new SendEmailCIAction(subjectId, sendEmailCIParams, context);
                    break;
                case (int)RuleActionTypeEnum.SendDocumentEmail:
                    var sendDocumentEmailParams = JsonConvert.DeserializeObject<SendDocumentEmailActionParams>(parameters);
                    ruleAction = new SendDocumentEmailAction(subjectId, sendDocumentEmailParams, context);
                    break;
                case (int)RuleActionTypeEnum.SendDocumentSMS:
                    var sendDocumentSMSParams = JsonConvert.DeserializeObject<SendDocumentSMSActionParams>(parameters);
                    ruleAction = new SendDocumentSMSAction(subjectId, sendDocumentSMSParams, context);
                    break;
                case (int)RuleActionTypeEnum.SetDocumentColor:
                    var setColorRelatedDocumentsParams = JsonConvert.DeserializeObject<SetDocumentColorActionParams>(parameters);
                    // Passes userService before serviceProvider. SetDocumentStatusAction below
                    // takes them in the opposite order.
                    ruleAction = new SetDocumentColorAction(subjectId, setColorRelatedDocumentsParams, context, userService, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.GenerateTicketProtocol:
                    var generateIssueProtocolParams = JsonConvert.DeserializeObject<GenerateIssueProtocolActionParams>(parameters);
                    // Takes serviceProvider, then actionId before ruleId.
                    ruleAction = new GenerateIssueProtocolAction(subjectId, generateIssueProtocolParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.AssignObserversToTicket:
                    var assignObserverPersonListToIssueParams = JsonConvert.DeserializeObject<AssignPersonListToIssueActionParams>(parameters);
                    // Builds the same class with the same arguments as AssignPersonsToTicket.
                    // Nothing at this level tells the two apart except the parameter JSON stored
                    // on the row.
                    ruleAction = new AssignPersonListToIssueAction(subjectId, assignObserverPersonListToIssueParams, context, new SystemCallingUserService(), serviceProvider, true, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.RemoveObserversFromTicket:
                    var removeObserversFromIssueParams = JsonConvert.DeserializeObject<RemoveObserversFromIssueActionParams>(parameters);
                    ruleAction = new RemoveObserversFromIssueAction(subjectId, removeObserversFromIssueParams, context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.CopyReporterAttributesToTicket:
                    var copyReporterAttributesParams = JsonConvert.DeserializeObject<CopyReporterAttributesToIssueActionParams>(parameters);
                    ruleAction = new CopyReporterAttributesToIssueAction(subjectId, copyReporterAttributesParams, context);
                    break;
                case (int)RuleActionTypeEnum.SetTicketMailboxConfiguration:
                    var setIssueMailboxConfigurationParams = JsonConvert.DeserializeObject<SetIssueMailboxConfigurationActionParams>(parameters);
                    ruleAction = new SetIssueMailboxConfigurationAction(subjectId, setIssueMailboxConfigurationParams, context, userService);
                    break;
                case (int)RuleActionTypeEnum.AddUserToDomain:
                    var addUserToDomainParams = JsonConvert.DeserializeObject<AddUserToDomainActionParams>(parameters);
                    // AddUserToDomain also has a case in GetRuleActionWithResult, so the row's
                    // WithResult flag decides which factory builds it.
                    ruleAction = new AddUserToDomainAction(subjectId, addUserToDomainParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.AddUserToDomainGroup:
                    var addUserToDomainGroupParams = JsonConvert.DeserializeObject<AddUserToDomainGroupActionParams>(parameters);
                    ruleAction = new AddUserToDomainGroupAction(subjectId, addUserToDomainGroupParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.AddUserToDomainGroupBasedOnCIRelation:
                    var addUserToDomainGroupBasedOnCIRelationParams = JsonConvert.DeserializeObject<AddUserToDomainGroupBasedOnCIRelationActionParams>(parameters);
                    ruleAction = new AddUserToDomainGroupBasedOnCIRelationAction(subjectId, addUserToDomainGroupBasedOnCIRelationParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.AddPersonAbsenceBasedOnIssue:
                    var addPersonAbsenceBasedOnIssueParams = JsonConvert.DeserializeObject<AddPersonAbsenceBasedOnIssueActionParams>(parameters);
                    ruleAction = new AddPersonAbsenceBasedOnIssueAction(subjectId, addPersonAbsenceBasedOnIssueParams, context, new SystemCallingUserService());
                    break;
                case (int)RuleActionTypeEnum.RemoveUserFromDomainGroup:
                    var removeUserFromDomainGroupParams = JsonConvert.DeserializeObject<RemoveUserFromDomainGroupActionParams>(parameters);
                    // Gets the logger, but neither the provider nor the ids, unlike the
                    // domain-group cases around it.
                    ruleAction = new RemoveUserFromDomainGroupAction(subjectId, removeUserFromDomainGroupParams, context, logger);
                    break;
                case (int)RuleActionTypeEnum.RemoveUserFromDomainGroupBasedOnCIRelation:
                    var removeUserFromDomainGroupBasedOnCIRelationParams = JsonConvert.DeserializeObject<RemoveUserFromDomainGroupBasedOnCIRelationActionParams>(parameters);
                    ruleAction = new RemoveUserFromDomainGroupBasedOnCIRelationAction(subjectId, removeUserFromDomainGroupBasedOnCIRelationParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.GrantMailboxPermissionsForUser:
                    var grantMailboxPermissionsForUserParams = JsonConvert.DeserializeObject<GrantMailboxPermissionsForUserActionParams>(parameters);
                    ruleAction = new GrantMailboxPermissionsForUserAction(subjectId, grantMailboxPermissionsForUserParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.AssignObserverGroupToTicket:
                    var assignObserverGroupToIssueParams = JsonConvert.DeserializeObject<AssignObserverGroupToIssueActionParams>(parameters);
                    ruleAction = new AssignObserverGroupToIssueAction(subjectId, assignObserverGroupToIssueParams, context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.RemoveObserverGroupFromTicket:
                    var removeObserverGroupFromIssueParams = JsonConvert.DeserializeObject<RemoveObserverGroupFromIssueActionParams>(parameters);
                    ruleAction = new RemoveObserverGroupFromIssueAction(subjectId, removeObserverGroupFromIssueParams, context, userService);
                    break;
                case (int)RuleActionTypeEnum.SetTicketType:
                    var setIssueTypeParams = JsonConvert.DeserializeObject<SetIssueTypeActionParams>(parameters);
                    ruleAction = new SetIssueTypeAction(subjectId, setIssueTypeParams, context, userService);
                    break;
                case (int)RuleActionTypeEnum.UpdateTicketSubject:
                    var updateIssueSubjectParams = JsonConvert.DeserializeObject<UpdateIssueSubjectActionParams>(parameters);
                    ruleAction = new UpdateIssueSubjectAction(subjectId, updateIssueSubjectParams, context, userService);
                    break;
                case (int)RuleActionTypeEnum.UpdateTicketDescription:
                    var updateIssueDescriptionParams = JsonConvert.DeserializeObject<UpdateIssueDescriptionActionParams>(parameters);
                    ruleAction = new UpdateIssueDescriptionAction(subjectId, updateIssueDescriptionParams, context, userService);
                    break;
                case (int)RuleActionTypeEnum.AddTicketApproval:
                    var addIssueApprovalActionParams = JsonConvert.DeserializeObject<AddIssueApprovalActionParams>(parameters);
                    // Takes ruleId before actionId, as SetIssueStatusAction does.
                    ruleAction = new AddIssueApprovalAction(subjectId, addIssueApprovalActionParams, context, new SystemCallingUserService(), serviceProvider, ruleId, actionId);
                    break;
                case (int)RuleActionTypeEnum.RemoveCIRelation:
                    var removeCIRelationParams = JsonConvert.DeserializeObject<RemoveCIRelationActionParams>(parameters);
                    ruleAction = new RemoveCIRelationAction(subjectId, removeCIRelationParams, context, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.UpdateCIRelation:
                    var updateCIRelationParams = JsonConvert.DeserializeObject<CIRelationActionParams>(parameters);
                    ruleAction = new UpdateCIRelationAction(subjectId, updateCIRelationParams, context, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.ImportPersonAbsences:
                    var importPersonAbsences = JsonConvert.DeserializeObject<ImportPersonAbsencesActionParams>(parameters);
                    // Takes no subject, only params, context and logger.
                    ruleAction = new ImportPersonAbsencesAction(importPersonAbsences, context, logger);
                    break;
                case (int)RuleActionTypeEnum.SetAssetOrganizationalStructure:
                    var setAssetOrganizationalStructure = JsonConvert.DeserializeObject<SetAssetOrganizationalStructureActionParams>(parameters);
                    ruleAction = new SetAssetOrganizationalStructureAction(subjectId, setAssetOrganizationalStructure, context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.SetAssetLocationStructure:
                    var setAssetLocationStructure = JsonConvert.DeserializeObject<SetAssetLocationStructureActionParams>(parameters);
                    ruleAction = new SetAssetLocationStructureAction(subjectId, setAssetLocationStructure, context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.RemoveAssetOrganizationalStructure:
                    // The Parameters string is not read for this case. The same holds for
                    // RemoveAssetLocationStructure, TryAssignWorkflowToTicket,
                    // DispatchTicketToSubTicketsByConfigurationItems and the two Veltatia cases
                    // below.
                    ruleAction = new RemoveAssetOrganizationalStructureAction(subjectId, context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.RemoveAssetLocationStructure:
                    ruleAction = new RemoveAssetLocationStructureAction(subjectId, context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.SetAssetDictionaryAttributeValue:
                    var setAssetDictParams = JsonConvert.DeserializeObject<SetAssetDictionaryAttributeValueActionParams>(parameters);
                    ruleAction = new SetAssetDictionaryAttributeValueAction(subjectId, setAssetDictParams, context);
                    break;
                case (int)RuleActionTypeEnum.AssignAssetUser:
                    var assignUsedByParams = JsonConvert.DeserializeObject<AssignUsedByToAssetActionParams>(parameters);
                    ruleAction = new AssignUsedByToAssetAction(subjectId, assignUsedByParams, context, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.AssignAssetManager:
                    var assignManagedByParams = JsonConvert.DeserializeObject<AssignManagedByToAssetActionParams>(parameters);
                    ruleAction = new AssignManagedByToAssetAction(subjectId, assignManagedByParams, context, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.AssignAssetUserAndManager:
                    var assignUsedByAndManagedByParams = JsonConvert.DeserializeObject<AssignUsedByAndManagedByToAssetActionParams>(parameters);
                    ruleAction = new AssignUsedByAndManagedByToAssetAction(subjectId, assignUsedByAndManagedByParams, context, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.SetTicketCommunicationChannel:
                    var issueCommunicationChannelParams = JsonConvert.DeserializeObject<SetIssueCommunicationChannelActionParams>(parameters);
                    ruleAction = new SetIssueCommunicationChannelAction(subjectId, issueCommunicationChannelParams, context, userService);
                    break;
                case (int)RuleActionTypeEnum.DellWarrantyEndDateUpdate:
                    var dellWarrantyEndDateParams = JsonConvert.DeserializeObject<DellWarrantyEndDateUpdateActionParams>(parameters);
                    // Takes only params and context, with no subject, services or ids.
                    ruleAction = new DellWarrantyEndDateUpdateAction(dellWarrantyEndDateParams, context);
                    break;
                case (int)RuleActionTypeEnum.EZDUsersSynchronizationAction:
                    var eZDUsersSynchronizationActionParams = JsonConvert.DeserializeObject<EZDUsersSynchronizationActionParams>(parameters);
                    // This code also has a case in GetRuleActionWithResult with identical
                    // construction, as do several synchronization and import cases below.
                    ruleAction = new EZDUsersSynchronizationAction(eZDUsersSynchronizationActionParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.AddTicketAuthorToMailFilter:
                    var addIssueAuthorToMailFilterParams = JsonConvert.DeserializeObject<AddIssueAuthorToMailFilterActionParams>(parameters);
                    ruleAction = new AddIssueAuthorToMailFilterAction(subjectId, addIssueAuthorToMailFilterParams, context, logger);
                    break;
                case (int)RuleActionTypeEnum.AddPersonAccessPermissionListToTicket:
                    var addPersonAccessPermissionListToIssueParams = JsonConvert.DeserializeObject<AddPersonAccessPermissionListToIssueActionParams>(parameters);
                    ruleAction = new AddPersonAccessPermissionListToIssueAction(subjectId, addPersonAccessPermissionListToIssueParams, context);
                    break;
                case (int)RuleActionTypeEnum.AddAccessPermissionListToTicketBasedOnPermissionGroup:
                    var addAccessPermissionListToIssueBasedOnPermissionGroupParams = JsonConvert.DeserializeObject<AddAccessPermissionListToIssueBasedOnPermissionGroupParams>(parameters);
                    ruleAction = new AddAccessPermissionListToIssueBasedOnPermissionGroupAction(subjectId, addAccessPermissionListToIssueBasedOnPermissionGroupParams, context);
                    break;
                case (int)RuleActionTypeEnum.SynchronizeWithDomain:
                    var synchronizeWithDomainParams = JsonConvert.DeserializeObject<SynchronizeWithDomainActionParams>(parameters);
                    ruleAction = new SynchronizeWithDomainAction(subjectId, synchronizeWithDomainParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.SetAssetBitAttributeValue:
                    var setAssetBitAtributeValue = JsonConvert.DeserializeObject<SetAssetBitAttributeValueActionParams>(parameters);
                    ruleAction = new SetAssetBitAttributeValueAction(subjectId, setAssetBitAtributeValue, context);
                    break;
                case (int)RuleActionTypeEnum.ELRENOSendSecurityIncidentRegister:
                    var elrenoSendSecurityIncidentRegisterParams = JsonConvert.DeserializeObject<ELRENOSendSecurityIncidentRegisterActionParams>(parameters);
                    ruleAction = new ELRENOSendSecurityIncidentRegisterAction(elrenoSendSecurityIncidentRegisterParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ELRENOSendEnovaReport:
                    var elrenoSendEnovaReportParams = JsonConvert.DeserializeObject<ELRENOSendEnovaReportActionParams>(parameters);
                    ruleAction = new ELRENOSendEnovaReportAction(elrenoSendEnovaReportParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.MiveLinImportUsersFromExternalDb:
                    var miveLinOracleUserSynchronizationActionParams = JsonConvert.DeserializeObject<MiveLinOracleUserSynchronizationActionParams>(parameters);
                    ruleAction = new MiveLinOracleUserSynchronizationAction(miveLinOracleUserSynchronizationActionParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ImportUsersFromDeveloperSystem:
                    var importUsersFromDeveloperSystemActionParams = JsonConvert.DeserializeObject<ImportUsersFromDeveloperSystemActionParams>(parameters);
                    ruleAction = new ImportUsersFromDeveloperSystemAction(importUsersFromDeveloperSystemActionParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.EdenUsersSynchronization:
                    var edenUsersSynchronizationActionParams = JsonConvert.DeserializeObject<EdenUsersSynchronizationActionParams>(parameters);
                    ruleAction = new EdenUsersSynchronizationAction(edenUsersSynchronizationActionParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.TryAssignWorkflowToTicket:
                    ruleAction = new TryAssignWorkflowToIssueAction(subjectId, context, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.DispatchTicketToSubTicketsByConfigurationItems:
                    // Reads no parameters, but gets a new SystemCallingUserService together with
                    // actionId and ruleId.
                    ruleAction = new DispatchTicketToSubTicketsByConfigurationItemsAction(subjectId, context, new SystemCallingUserService(), serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.SetIssueDictionaryAttributeValue:
                    var setIssueDictParams = JsonConvert.DeserializeObject<SetIssueDictionaryAttributeValueActionParams>(parameters);
                    ruleAction = new SetIssueDictionaryAttributeValueAction(subjectId, setIssueDictParams, context);
                    break;
                case (int)RuleActionTypeEnum.SetIssueRelatedAssetsState:
                    var setIssueRelatedAssetsStateParams = JsonConvert.DeserializeObject<SetIssueRelatedAssetsStateActionParams>(parameters);
                    ruleAction = new SetIssueRelatedAssetsStateAction(subjectId, setIssueRelatedAssetsStateParams, context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.LiquidateAsset:
                    var liquidateAssetParams = JsonConvert.DeserializeObject<LiquidateAssetActionParams>(parameters);
                    ruleAction = new LiquidateAssetAction(subjectId, liquidateAssetParams, context, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.ArchiveAsset:
                    var archiveAssetAction = JsonConvert.DeserializeObject<ArchiveAssetActionParams>(parameters);
                    ruleAction = new ArchiveAssetAction(subjectId, archiveAssetAction, context, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.AssignPersonToAssetsBasedOnIssue:
                    var assignPersonToAssetsParams = JsonConvert.DeserializeObject<AssignPersonToAssetsBasedOnIssueActionParams>(parameters);
                    // Gets both serviceProvider and the shared userService, followed by actionId
                    // and ruleId. The return case below has the same shape.
                    ruleAction = new AssignPersonToAssetsBasedOnIssueAction(subjectId, assignPersonToAssetsParams, context, serviceProvider, userService, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ReturnAssetsFromPersonBasedOnIssue:
                    var returnAssetsFromPersonParams = JsonConvert.DeserializeObject<ReturnAssetsFromPersonBasedOnIssueActionParams>(parameters);
                    ruleAction = new ReturnAssetsFromPersonBasedOnIssueAction(subjectId, returnAssetsFromPersonParams, context, serviceProvider, userService, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.PelbefenTransferIssueComment:
                    var pelbefenTransferIssueCommentParams = JsonConvert.DeserializeObject<PelbefenTransferIssueCommentActionParams>(parameters);
                    ruleAction = new PelbefenTransferIssueCommentAction(subjectId, pelbefenTransferIssueCommentParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.PelbefenTransferIssue:
                    var pelbefenTransferIssueParams = JsonConvert.DeserializeObject<PelbefenTransferIssueActionParams>(parameters);
                    ruleAction = new PelbefenTransferIssueAction(subjectId, pelbefenTransferIssueParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.GitLabGetProjects:
                    var gitLabGetProjectParams = JsonConvert.DeserializeObject<GitLabGetProjectsActionParams>(parameters);
                    ruleAction = new GitLabGetProjectsAction(subjectId, gitLabGetProjectParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ALNEBEXOracleAssetDataSynchronization:
                    var alneBexOracleAssetDataSynchronizationActionParams = JsonConvert.DeserializeObject<ALNEBEXOracleAssetDataSynchronizationActionParams>(parameters);
                    ruleAction = new ALNEBEXOracleAssetDataSynchronizationAction(alneBexOracleAssetDataSynchronizationActionParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.SetIssueRelatedKnowledgeBasePostStatus:
                    var setIssueRelKBPostStatusActionParams = JsonConvert.DeserializeObject<SetIssueRelatedKnowledgeBasePostStatusActionParams>(parameters);
                    ruleAction = new SetIssueRelatedKnowledgeBasePostStatusAction(subjectId, setIssueRelKBPostStatusActionParams, context, userService, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.SetOrganizationToRelatedAssets:
                    var setOrganizationToRelatedAssetsParams = JsonConvert.DeserializeObject<SetOrganizationToRelatedAssetsParams>(parameters);
                    ruleAction = new SetOrganizationToRelatedAssetsAction(subjectId, setOrganizationToRelatedAssetsParams, context, userService, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.AddIssueWorkTime:
                    var addIssueWorkTimeActionParams = JsonConvert.DeserializeObject<AddIssueWorkTimeActionParams>(parameters);
                    ruleAction = new AddIssueWorkTimeAction(subjectId, addIssueWorkTimeActionParams, context, userService, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.JiraSynchronizeData:
                    var jiraSynchronizeDataActionParams = JsonConvert.DeserializeObject<JiraSynchronizeDataParams>(parameters);
                    ruleAction = new JiraSynchronizeDataAction(subjectId, jiraSynchronizeDataActionParams, context, userService, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.VeltatiaSetIssueLocation:
                    // No parameters are deserialized. The action is built from the subject,
                    // context and the two services only.
                    ruleAction = new VeltatiaSetIssueLocationAction(subjectId, context, userService, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.VeltatiaSetIssueInventoryNumber:
                    ruleAction = new VeltatiaSetIssueInventoryNumberAction(subjectId, context, userService, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.SetDocumentStatus:
                    var setDocumentStatusParams = JsonConvert.DeserializeObject<SetDocumentStatusActionParams>(parameters);
                    // Takes serviceProvider before userService, the reverse of
                    // SetDocumentColorAction above.
                    ruleAction = new SetDocumentStatusAction(subjectId, setDocumentStatusParams, context, serviceProvider, userService);
                    break;
                case (int)RuleActionTypeEnum.AddWorflowStageActionToIssue:
                    var addWorkflowStageParams = JsonConvert.DeserializeObject<AddWorflowStageActionToIssueActionParams>(parameters);
                    ruleAction = new AddWorflowStageActionToIssueAction(subjectId, addWorkflowStageParams, context, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.GenerateIssueRelatedPersonProtocol:
                    var generateIssueRelPersonProtocolParams = JsonConvert.DeserializeObject<GenerateIssueRelatedPersonProtocolActionParams>(parameters);
                    ruleAction = new GenerateIssueRelatedPersonProtocolAction(subjectId, generateIssueRelPersonProtocolParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.SetIssueChangeNumber:
                    var setIssueChangeNumberParams = JsonConvert.DeserializeObject<SetIssueChangeNumberActionParams>(parameters);
                    ruleAction = new SetIssueChangeNumberAction(subjectId, setIssueChangeNumberParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.SetIssueReporter:
                    var setIssueReporterParams = JsonConvert.DeserializeObject<SetIssueReporterActionParams>(parameters);
                    ruleAction = new SetIssueReporterAction(subjectId, setIssueReporterParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.SetIssueReporterOrganization:
                    var setIssueReporterOrgParams = JsonConvert.DeserializeObject<SetIssueReporterOrganizationActionParams>(parameters);
                    ruleAction = new SetIssueReporterOrganizationAction(subjectId, setIssueReporterOrgParams, context, userService, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ArchiveIssue:
                    var archiveIssueActionParams = JsonConvert.DeserializeObject<ArchiveIssueActionParams>(parameters);
                    ruleAction = new ArchiveIssueAction(subjectId, archiveIssueActionParams, context, userService, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.SetAttributesFromIssueContent:
                    var setIssueAttributesActionParams = JsonConvert.DeserializeObject<SetIssueAttributesFromIssueContentActionParams>(parameters);
                    ruleAction = new SetIssueAttributesFromIssueContentAction(subjectId, setIssueAttributesActionParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.UpdateBaseVulnerabilities:
                    var upadateBaseVulnerabilitiesActionParams = JsonConvert.DeserializeObject<UpadateBaseVulnerabilitiesActionParams>(parameters);
                    // ruleId is cast to Guid here and in the next case. A row without
                    // RuleDefinitionId makes the cast throw InvalidOperationException, which
                    // Invoke records as an Error.
                    ruleAction = new UpadateBaseVulnerabilitiesAction(upadateBaseVulnerabilitiesActionParams, context, actionId, (Guid)ruleId);
                    break;
                case (int)RuleActionTypeEnum.EvaluateSoftwareVulnerabilities:
                    var evaluateSoftwareVulnerabilitiesActionParams = JsonConvert.DeserializeObject<EvaluateSoftwareVulnerabilitiesActionParams>(parameters);
                    ruleAction = new EvaluateSoftwareVulnerabilitiesAction(evaluateSoftwareVulnerabilitiesActionParams, context, actionId, (Guid)ruleId);
                    break;
                case (int)RuleActionTypeEnum.PelbefenSynchronizeData:
                    var pelbefenSynchronizeDataActionParams = JsonConvert.DeserializeObject<PelbefenSynchronizeDataActionParams>(parameters);
                    // The last constructor argument is passed as null.
                    ruleAction = new PelbefenSynchronizeDataAction(pelbefenSynchronizeDataActionParams, context, serviceProvider, actionId, ruleId, null);
                    break;
                case (int)RuleActionTypeEnum.GalratorCIRelationSyncFromDb:
                    var sandanderCIRelationSyncFromDbParams = JsonConvert.DeserializeObject<GalratorCIRelationSyncFromDbParams>(parameters);
                    ruleAction = new GalratorCIRelationSyncFromDbAction(sandanderCIRelationSyncFromDbParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ObviTecImportUsersFromMSSQL:
                    var obviTecDatabaseUserSynchronizationActionParams = JsonConvert.DeserializeObject<ObviTecDatabaseUserSynchronizationActionParams>(parameters);
                    ruleAction = new ObviTecDatabaseUserSynchronizationAction(obviTecDatabaseUserSynchronizationActionParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.CancelIssue:
                    var cancelIssueActionParams = JsonConvert.DeserializeObject<CancelIssueActionParams>(parameters);
                    // Cancel and restore take ruleId before actionId, like SetIssueStatusAction.
                    ruleAction = new CancelIssueAction(subjectId, cancelIssueActionParams, context, new SystemCallingUserService(), serviceProvider, ruleId, actionId);
                    break;
                case (int)RuleActionTypeEnum.RestoreIssue:
                    var restoreIssueActionParams = JsonConvert.DeserializeObject<RestoreIssueActionParams>(parameters);
                    ruleAction = new RestoreIssueAction(subjectId, restoreIssueActionParams, context, new SystemCallingUserService(), serviceProvider, ruleId, actionId);
                    break;
                case (int)RuleActionTypeEnum.MantisAddIssue:
                    var addMantisIssueParams = JsonConvert.DeserializeObject<AddMantisIssueActionParams>(parameters);
                    ruleAction = new AddMantisIssueAction(subjectId, addMantisIssueParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.JiraTransferIssue:
                    // Deserialization happens inline in the constructor call. This case passes
                    // ruleId and a new SystemCallingUserService, unlike its counterpart in
                    // GetRuleActionWithResult.
                    ruleAction = new JiraTransferIssueAction(subjectId, JsonConvert.DeserializeObject<JiraTransferIssueCommand>(parameters), actionId, ruleId, null, context, serviceProvider, new SystemCallingUserService());
                    break;
            }

            // Null for any code not matched above. Invoke then turns the call on it into an Error
            // on the row.
            return ruleAction;
        }
        /// <summary>
        /// Builds actions whose DoActionWithResultAsync returns a string that Invoke stores in
        /// Result. It follows the same pattern as GetRuleAction and returns null for unmatched
        /// codes. A code that has a case only in GetRuleAction, such as SendEmail, yields null
        /// here, so a row flagged WithResult with that code ends as Error.
        /// </summary>
        private IRuleAction<string> GetRuleActionWithResult(Guid subjectId, Guid? ruleId, Guid actionId, int actionCode, string parameters, DAOContext context)
        {
            IRuleAction<string> ruleAction = null;
            switch (actionCode)
            {
                case (int)RuleActionTypeEnum.SyvafenCreateNewTicket:
                    // The three cases here share SyvafenActionParams, and the ITM cases below
                    // share ITMActionParams. Within each group, only the class constructed
                    // differs.
                    var syvafenCreateNewTicketParams = JsonConvert.DeserializeObject<SyvafenActionParams>(parameters);
                    ruleAction = new SyvafenCreateNewTicketAction(subjectId, syvafenCreateNewTicketParams, context, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.SyvafenUpdateTicket:
                    var syvafenUpdateTicketParams = JsonConvert.DeserializeObject<SyvafenActionParams>(parameters);
                    ruleAction = new SyvafenUpdateTicketAction(subjectId, syvafenUpdateTicketParams, context, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.SyvafenAddCommentToTicket:
                    var syvafenAddCommentToTicketParams = JsonConvert.DeserializeObject<SyvafenActionParams>(parameters);
                    ruleAction = new SyvafenAddCommentToTicketAction(subjectId, syvafenAddCommentToTicketParams, context, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMUpdatePersonToWorkstationAssignment:
                    var itmUpdatePersonToWorkstationAssignment = JsonConvert.DeserializeObject<ITMActionParams>(parameters);
                    // Every ITM case gets only the subject, params, context, actionId and ruleId,
                    // with no services.
                    ruleAction = new ITMUpdatePersonToWorkstationAssignmentAction(subjectId, itmUpdatePersonToWorkstationAssignment, context, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMRemovePersonToWorkstationAssignment:
                    var itmRemovePersonToWorkstationAssignment = JsonConvert.DeserializeObject<ITMActionParams>(parameters);
                    ruleAction = new ITMRemovePersonToWorkstationAssignmentAction(subjectId, itmRemovePersonToWorkstationAssignment, context, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMAddOrUpdateWorkstation:
                    var itmAddOrUpdateWorkstation = JsonConvert.DeserializeObject<ITMActionParams>(parameters);
                    ruleAction = new ITMAddOrUpdateWorkstationAction(subjectId, itmAddOrUpdateWorkstation, context, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMAddOrUpdatePerson:
                    var itmAddOrUpdatePerson = JsonConvert.DeserializeObject<ITMActionParams>(parameters);
                    ruleAction = new ITMAddOrUpdatePersonAction(subjectId, itmAddOrUpdatePerson, context, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMAddOrUpdateOu:
                    var itmAddOrUpdateOu = JsonConvert.DeserializeObject<ITMActionParams>(parameters);
                    ruleAction = new ITMAddOrUpdateOuAction(subjectId, itmAddOrUpdateOu, context, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMAddOrUpdateLocUnit:
                    var itmAddOrUpdateLocUnit = JsonConvert.DeserializeObject<ITMActionParams>(parameters);
                    ruleAction = new ITMAddOrUpdateLocUnitAction(subjectId, itmAddOrUpdateLocUnit, context, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMArchiveResource:
                    var itmArchiveResource = JsonConvert.DeserializeObject<ITMActionParams>(parameters);
                    ruleAction = new ITMArchiveResourceAction(subjectId, itmArchiveResource, context, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMLiquidateResource:
                    var itmLiquidateResource = JsonConvert.DeserializeObject<ITMActionParams>(parameters);
                    ruleAction = new ITMLiquidateResourceAction(subjectId, itmLiquidateResource, context, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMLiquidateAgent:
                    var itmLiquidateAgent = JsonConvert.DeserializeObject<ITMActionParams>(parameters);
                    ruleAction = new ITMLiquidateAgentAction(subjectId, itmLiquidateAgent, context, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMAddOrUpdateDomainPC:
                    var itmAddOrUpdateDomainPC = JsonConvert.DeserializeObject<ITMActionParams>(parameters);
                    ruleAction = new ITMAddOrUpdateDomainPCAction(subjectId, itmAddOrUpdateDomainPC, context, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMAddOrUpdateUserGroup:
                    var itmAddOrUpdateUserGroupAction = JsonConvert.DeserializeObject<ITMActionParams>(parameters);
                    ruleAction = new ITMAddOrUpdateUserGroupAction(subjectId, itmAddOrUpdateUserGroupAction, context, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMRemoveUnit:
                    var itmRemoveOU = JsonConvert.DeserializeObject<ITMActionParams>(parameters);
                    ruleAction = new ITMRemoveUnitAction(subjectId, itmRemoveOU, context, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.InstallProducts:
                    var installProductaParam = JsonConvert.DeserializeObject<InstallProductsActionParams>(parameters);
                    // Gets no services, only the subject, params, context and the two ids.
                    ruleAction = new InstallProductsAction(subjectId, installProductaParam, context, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.EZDUsersSynchronizationAction:
                    var edzSyncParams = JsonConvert.DeserializeObject<EZDUsersSynchronizationActionParams>(parameters);
                    // Identical to the same code in GetRuleAction, so the row's WithResult flag
                    // only decides whether a result string is stored.
                    ruleAction = new EZDUsersSynchronizationAction(edzSyncParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.AddUserToDomain:
                    var addUserToDomainParams = JsonConvert.DeserializeObject<AddUserToDomainActionParams>(parameters);
                    ruleAction = new AddUserToDomainAction(subjectId, addUserToDomainParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.SynchronizeWithDomain:
                    var synchronizeWithDomainParams = JsonConvert.DeserializeObject<SynchronizeWithDomainActionParams>(parameters);
                    ruleAction = new SynchronizeWithDomainAction(subjectId, synchronizeWithDomainParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.AddTicket:
                    var addIssueParams = JsonConvert.DeserializeObject<AddJiraIssueActionParams>(parameters);
                    // Same code as the AddTicket case in GetRuleAction, but a different class and
                    // parameter type, so the WithResult flag changes what AddTicket does.
                    ruleAction = new AddJiraIssueAction(subjectId, addIssueParams, actionId, ruleId, null, context);
                    break;
                case (int)RuleActionTypeEnum.AddJiraComment:
                    var addCommentParams = JsonConvert.DeserializeObject<AddJiraCommentActionParams>(parameters);
                    ruleAction = new AddJiraCommentAction(subjectId, addCommentParams, actionId, ruleId, null, context, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.TransitionJiraTicket:
                    var transitionIssueParams = JsonConvert.DeserializeObject<TransitionJiraIssueActionParams>(parameters);
                    ruleAction = new TransitionJiraIssueAction(subjectId, transitionIssueParams, actionId, ruleId, null, context);
                    break;
                case (int)RuleActionTypeEnum.ELRENOSendSecurityIncidentRegister:
                    var elrenoSendSecurityIncidentRegisterParams = JsonConvert.DeserializeObject<ELRENOSendSecurityIncidentRegisterActionParams>(parameters);
                    ruleAction = new ELRENOSendSecurityIncidentRegisterAction(elrenoSendSecurityIncidentRegisterParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ELRENOSendEnovaReport:
                    var elrenoSendEnovaReportParams = JsonConvert.DeserializeObject<ELRENOSendEnovaReportActionParams>(parameters);
                    ruleAction = new ELRENOSendEnovaReportAction(elrenoSendEnovaReportParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.MiveLinImportUsersFromExternalDb:
                    var parameterObject = JsonConvert.DeserializeObject<MiveLinOracleUserSynchronizationActionParams>(parameters);
                    ruleAction = new MiveLinOracleUserSynchronizationAction(parameterObject, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ImportUsersFromDeveloperSystem:
                    var importUsersFromDeveloperSystemParamsObject = JsonConvert.DeserializeObject<ImportUsersFromDeveloperSystemActionParams>(parameters);
                    ruleAction = new ImportUsersFromDeveloperSystemAction(importUsersFromDeveloperSystemParamsObject, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.EdenUsersSynchronization:
                    var edenUsersSynchronizationActionParams = JsonConvert.DeserializeObject<EdenUsersSynchronizationActionParams>(parameters);
                    ruleAction = new EdenUsersSynchronizationAction(edenUsersSynchronizationActionParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.TicketHttpRequest:
                    var issueHttpRequestParams = JsonConvert.DeserializeObject<IssueHttpRequestActionParams>(parameters);
                    // Identical to the TicketHttpRequest case in GetRuleAction. With WithResult
                    // set, the same kind of request action runs and its string result is stored.
                    ruleAction = new IssueHttpRequestAction(subjectId, issueHttpRequestParams, context, actionId, ruleId, serviceProvider.GetService<IHttpClientFactory>(), logger, serviceProvider.GetService<IServer>(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.ALNEBEXOracleAssetDataSynchronization:
                    var alneBexOracleAssetDataSynchronizationActionParams = JsonConvert.DeserializeObject<ALNEBEXOracleAssetDataSynchronizationActionParams>(parameters);
                    ruleAction = new ALNEBEXOracleAssetDataSynchronizationAction(alneBexOracleAssetDataSynchronizationActionParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.JiraTransferIssue:
                    var jiraTransferIssueRequestParams = JsonConvert.DeserializeObject<JiraTransferIssueCommand>(parameters);
                    // Unlike the same code in GetRuleAction, null is passed where ruleId would go,
                    // and the shared userService is used instead of a new
                    // SystemCallingUserService.
                    ruleAction = new JiraTransferIssueAction(subjectId, jiraTransferIssueRequestParams, actionId, null, null, context, serviceProvider, userService);
                    break;
                case (int)RuleActionTypeEnum.AISetIssueCategory:
                    var aiSetIssueCategoryParam = JsonConvert.DeserializeObject<AISetIssueCategoryActionParams>(parameters);
                    // Both AI cases pass ruleId, then null, then the shared userService after
                    // context and serviceProvider.
                    ruleAction = new AISetIssueCategoryAction(subjectId, aiSetIssueCategoryParam, actionId, ruleId, null, context, serviceProvider, userService);
                    break;
                case (int)RuleActionTypeEnum.AISetIssueSubject:
                    var aiSetIssueSubjectParam = JsonConvert.DeserializeObject<AISetIssueSubjectActionParams>(parameters);
                    ruleAction = new AISetIssueSubjectAction(subjectId, aiSetIssueSubjectParam, actionId, ruleId, null, context, serviceProvider, userService);
                    break;
                case (int)RuleActionTypeEnum.JiraIssueTransferAttachments:
                    var issueTransferAttachmentParams = JsonConvert.DeserializeObject<JiraIssueTransferAttachmentsParams>(parameters);
                    ruleAction = new JiraIssueTransferAttachmentsAction(subjectId, issueTransferAttachmentParams, actionId, ruleId, null, context, serviceProvider, userService);
                    break;
                case (int)RuleActionTypeEnum.GalratorCIRelationSyncFromDb:
                    var sandanderCIRelationSyncFromDbParams = JsonConvert.DeserializeObject<GalratorCIRelationSyncFromDbParams>(parameters);
                    ruleAction = new GalratorCIRelationSyncFromDbAction(sandanderCIRelationSyncFromDbParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.BrivolorRun:
                    var brivolorRunParams = JsonConvert.DeserializeObject<BrivolorRunActionParams>(parameters);
                    // Gets the shared userService and serviceProvider along with actionId and
                    // ruleId.
                    ruleAction = new BrivolorRunAction(subjectId, brivolorRunParams, context, userService, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ObviTecImportUsersFromMSSQL:
                    var obviTecDatabaseUserSynchronizationActionParams = JsonConvert.DeserializeObject<ObviTecDatabaseUserSynchronizationActionParams>(parameters);
                    ruleAction = new ObviTecDatabaseUserSynchronizationAction(obviTecDatabaseUserSynchronizationActionParams, context, serviceProvider, actionId, ruleId);
                    break;
                case (int)RuleActionTypeEnum.MantisAddIssue:
                    var addMantisIssueParams = JsonConvert.DeserializeObject<AddMantisIssueActionParams>(parameters);
                    // Same construction as the MantisAddIssue case in GetRuleAction.
                    ruleAction = new AddMantisIssueAction(subjectId, addMantisIssueParams, context, serviceProvider, actionId, ruleId);
                    break;

            }
            // Null for any code not matched above, which Invoke records as an Error on the row.
            return ruleAction;
        }
    }
}
