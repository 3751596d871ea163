/*
 * Drives a help-desk issue through a workflow graph of stage, condition, rule-action, approval and
 * form nodes, and moves the issue's stored stage as stage nodes are reached. Each public entry
 * point reacts to one event, such as a new issue, a submitted approval, a processed stage action,
 * a filled form, or an action or condition result. It loads the nodes wired to the triggering node
 * and hands each one to AutomateNodePath, which dispatches by node type and recurses. A path stops
 * at a manual stage action, a pending approval, a form or a queued condition, or when no nodes
 * follow, and a later call resumes it. The workflowId and workflowStageId fields carry the current
 * workflow and stage through the recursion.
 */
using AutoMapper;
using Google.Apis.Admin.Directory.directory_v1.Data;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared;
using Pelbefen.Shared.Workflow;
using Pelbefen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Workflows
{
    /// <summary>
    /// Each instance holds mutable state for one issue: the issue copy and the current workflow and
    /// stage. Every method reads this state and the walk rewrites it, so the order of calls on one
    /// instance matters.
    /// </summary>
    public class WorkflowAutomator
    {
        /// <summary>
        /// The issue being automated. AssignAndAutomate replaces it with a freshly loaded copy. Its
        /// Id scopes almost every repository call, and the issue itself is the single subject of
        /// every condition built here.
        /// </summary>
        private Issue initIssue;
        private DAOContext context;
        /// <summary>
        /// Kept so that rule invokers, services, rule actions and HTTP dependencies can be created
        /// later in the walk.
        /// </summary>
        private readonly IServiceProvider serviceProvider;
        private ICallingUserService userService;
        /// <summary>
        /// Although typed for RulesInvoker, this logger is used by this class to record exceptions
        /// caught in InvokeRuleAction, and it is handed to several rule actions.
        /// </summary>
        private Microsoft.Extensions.Logging.ILogger<RulesInvoker> logger;
        /// <summary>
        /// A workflow-scoped debug logger created with the issue and workflow ids. Its WorkflowId
        /// is reassigned once AssignAndAutomate picks a workflow.
        /// </summary>
        private WorkflowLogger wfLogger;
        private readonly IMapper mapper;
        /// <summary>
        /// The workflow the issue belongs to. It is seeded from the issue, cleared and re-chosen by
        /// AssignAndAutomate, and written back to the issue by UpdateIssueWorkflowStage on each
        /// stage change.
        /// </summary>
        private Guid? workflowId;
        /// <summary>
        /// The stage the walk is currently in, overwritten by AutomateStagePath. Approvals, forms
        /// and manual stage actions created afterwards read its Value to tie themselves to a stage,
        /// so it must be set before those helpers run.
        /// </summary>
        private Guid? workflowStageId;

        /// <summary>
        /// Resolves collaborators from the provider and snapshots the issue's workflow and stage,
        /// so entry points other than AssignAndAutomate continue within the issue's existing
        /// workflow. A null issue is accepted here: the null-conditional reads leave both ids null.
        /// </summary>
        public WorkflowAutomator(Issue issue, DAOContext context, IServiceProvider serviceProvider)
        {
            this.initIssue = issue;
            this.context = context;
            this.serviceProvider = serviceProvider;

            // GetService returns null for a service that is not registered rather than throwing,
            // so a missing registration only shows up where the service is later used.
            userService = (ICallingUserService)serviceProvider.GetService(typeof(ICallingUserService));
            logger = (Microsoft.Extensions.Logging.ILogger<RulesInvoker>)serviceProvider.GetService(typeof(Microsoft.Extensions.Logging.ILogger<RulesInvoker>));
            mapper = (IMapper)serviceProvider.GetService(typeof(IMapper));
            workflowId = issue?.WorkflowId;
            workflowStageId = issue?.WorkflowStageId;
            // The logger starts with the issue's current workflow id. For a fresh issue that is
            // null until AssignAndAutomate sets it.
            wfLogger = new WorkflowLogger(serviceProvider.GetService<ILoggerFactory>(), issue?.Id, issue?.WorkflowId);
        }

        /// <summary>
        /// Picks the first workflow whose start conditions all hold for the issue, assigns that
        /// workflow's first stage and walks from it. Example: workflow A has conditions c1 and c2,
        /// and workflow B has c3. If c1 holds but c2 fails, A is dropped at c2 and B is tried; if
        /// c3 holds, B is assigned. When no workflow matches, nothing is written and workflowId
        /// stays null.
        /// </summary>
        public async Task AssignAndAutomate()
        {
            // Without an issue there is nothing to refresh or match, so the method returns before
            // touching any repository.
            if (initIssue == null)
            {
                return;
            }

            //refresh issue
            var issueDb = await context.IssueRepository.GetAsync(initIssue.Id);
            // The stored copy replaces the one passed to the constructor, so start conditions are
            // checked against current values. Data is a collection, and its first element is
            // taken.
            initIssue = issueDb.Data.FirstOrDefault();

            // Collects the start conditions of all workflows, grouped into one list per workflow
            // id. GroupBy never yields an empty group, so each list has at least one condition and
            // the inner loop sets isConditionMet at least once per workflow.
            var workflowStartConditions = (await context.WorkflowConditionRepository.GetAllStartConditions()).Data
                                                        .GroupBy(x => x.WorkflowId)
                                                        .ToDictionary(x => x.Key, x => x.ToList());
            // The chosen workflow is kept in the field, which the stage updates of the walk write.
            workflowId = null;
            Guid? stageId = null;

            // The loop stops at the first matching workflow, so the dictionary's enumeration order
            // decides which workflow wins when several match.
            foreach (var w in workflowStartConditions) //for each workflow find fired start conditions
            {
                bool isConditionMet = false;
                foreach (var c in w.Value)
                {
                    // Conditions of one workflow are combined with AND. The loop breaks at the
                    // first false result with isConditionMet still false, so a workflow is chosen
                    // only when every one of its conditions returned true.
                    isConditionMet = await new SubjectConditionFactory().Create(new List<BaseModel>() { initIssue }, c, context, userService)
                                                                                  .CheckConditionAsync();
                    if (isConditionMet == false)
                    {
                        break;
                    }
                }
                if (isConditionMet)
                {
                    workflowId = w.Key;
                    // Stores the workflow and its first stage on the issue and returns that stage
                    // id as the starting point of the walk below.
                    stageId = await AssignWorkflowToIssue(workflowId.Value);
                    break;
                }
            }
            if (workflowId.HasValue)
            {
                // Debug entries written from here on are tagged with the chosen workflow instead
                // of the issue's earlier value.
                wfLogger.WorkflowId = workflowId; //now we have assigned workflow id
                // issueStageUpdate is false because AssignWorkflowToIssue already stored the first
                // stage. AutomateStagePath still sets workflowStageId, so records created for this
                // stage attach to it.
                await AutomateStagePath(stageId.Value, issueStageUpdate: false); //just automate, its first stage
            }
        }

        /// <summary>
        /// Handles an approval event. It stores a submitted decision, then checks the current
        /// iteration of the same workflow approval node. Only when nothing in that round is pending
        /// does it resolve the node, to approved unless any approver rejected, and walk the
        /// matching branch. With approvalResult null, only the round evaluation and continuation
        /// run.
        /// </summary>
        public async Task AutomateApproval(Guid issueApprovalId, bool? approvalResult = null)
        {
            wfLogger.Debug("[WorkflowAutomator.AutomateApproval] Starting for IssueApprovalId={IssueApprovalId} ApprovalResult={ApprovalResult}",
                           issueApprovalId, approvalResult);

            // A closed approval stops the call, so a repeated submission neither changes the
            // stored result nor re-runs any branch.
            if (await context.IssueApprovalRepository.IsApprovalApprovedOrRejectedOrCanceled(issueApprovalId))
            {
                wfLogger.Debug("[WorkflowAutomator.AutomateApproval] Approval {issueApprovalId} is approved, rejected or canceled -> stopping further processing", issueApprovalId);
                return;
            }

            //If result is defined, then this is an existing approval from issueApproval
            if (approvalResult.HasValue)
            {
                // The decision is stored before the round is checked, so this approval already
                // counts as decided when pending approvals are counted below.
                await UpdateApproval(issueApprovalId, approvalResult.Value);
            }

            //1 get approval node
            var workflowApprovalId = await context.IssueApprovalRepository.GetWorkflowApprovalIdWithIgnoreQueryFilters(issueApprovalId);

            // Without a linked workflow approval node there are no connected nodes to walk, so
            // processing ends after the result was stored.
            if (!workflowApprovalId.HasValue)
            {
                wfLogger.Debug("[WorkflowAutomator.AutomateApproval] No WorkflowApprovalId found for {issueApprovalId} -> stopping further processing", issueApprovalId);
                return;
            }

            // Per-decision side effects run on every submission, even while other approvals of the
            // same round are still pending.
            if (approvalResult.HasValue) //if approval submited
            {
                //CancelOthersPendingApprovals
                if (await context.IssueApprovalRepository.GetApprovalCancelOthersPendingAfterApproveOrReject(issueApprovalId))
                {
                    // Runs before the pending check below, so approvals cancelled here are already
                    // cancelled when that check queries the round.
                    await CancelOthersPendingApprovals(issueApprovalId, workflowApprovalId);
                }

                //InvokeRuleActionsIfRequired
                var approvalParams = await context.WorkflowApprovalRepository.GetWorkflowApprovalParams(issueApprovalId);
                // Runs the acceptance or rejection rule actions configured on the workflow
                // approval for this single decision, before the combined outcome of the round is
                // known.
                await InvokeApprovalRuleActionsIfRequired(approvalParams, approvalResult.Value);
            }

            //2 load approval iteration
            var iterationNumber = await context.IssueApprovalRepository.GetLastWorkflowNodeIterationNumber(initIssue.Id, workflowApprovalId.Value);

            //Check if approval have no pending approvals
            if (await context.IssueApprovalRepository.AnyPendingApproval(initIssue.Id, workflowApprovalId.Value, iterationNumber))
            {
                wfLogger.Debug("[WorkflowAutomator.AutomateApproval] Pending approvals exist -> stopping further processing. IssueId={IssueId} WorkflowApprovalId={WorkflowApprovalId} IterationNumber={IterationNumber}",
                               initIssue.Id, workflowApprovalId.Value, iterationNumber);

                // The remaining approvers still have to decide. The walk resumes when a later call
                // for one of them finds nothing pending.
                return;
            }

            wfLogger.Debug("[WorkflowAutomator.AutomateApproval] No pending approvals found. Continuing evaluation. IssueId={IssueId} WorkflowApprovalId={WorkflowApprovalId} IterationNumber={IterationNumber}",
                           initIssue.Id, workflowApprovalId.Value, iterationNumber);

            // From here on, approvalResult holds the outcome of the whole round rather than the
            // submitted vote: approved unless any approval in the iteration was rejected. Example:
            // X and Y approve and Z rejects. After the last of them submits, nothing is pending,
            // AnyRejectApproval is true, and the rejected branch is walked.
            approvalResult = true;
            //4 Check if approval have any reject
            if (await context.IssueApprovalRepository.AnyRejectApproval(initIssue.Id, workflowApprovalId.Value, iterationNumber))
            {
                wfLogger.Debug("[WorkflowAutomator.AutomateApproval] Reject approval detected -> forcing approvalResult=false. IssueId={IssueId} WorkflowApprovalId={WorkflowApprovalId} IterationNumber={IterationNumber}",
                               initIssue.Id, workflowApprovalId.Value, iterationNumber);
                approvalResult = false;
            }

            //5 get all nodes connected the approval and approval result
            var connectedNodes = await context.WorkflowNodeRepository.GetAllNodesConnectedToApproval(workflowApprovalId.Value, approvalResult.Value);

            wfLogger.Debug("[WorkflowAutomator.AutomateApproval] Found connected nodes: {ConnectedNodes}", connectedNodes.Select(x => x.Id));

            //6 for each connected node to process, check to which node (path) will go
            foreach (var workflowNode in connectedNodes)
            {
                Guid? previousNodeId = null;

                // Each branch starts without a previous node and receives the combined round
                // result as its node result.
                await AutomateNodePath(workflowNode, previousNodeId, approvalResult);
            }
        }

        /// <summary>
        /// Handles a person processing a manual stage action. It returns unless the action is still
        /// open and assigned to the calling user. It then marks the action processed, gives a
        /// cancel date to the other unprocessed instances of the same stage action on the issue,
        /// and walks the nodes wired after the stage action.
        /// </summary>
        public async Task AutomateInvokeStageAction(Guid issueWorkflowStageActionId)
        {
            wfLogger.Debug("[WorkflowAutomator.AutomateInvokeStageAction] Starting for IssueWorkflowStageActionId={IssueWorkflowStageActionId}", issueWorkflowStageActionId);

            // A cancelled stage action ends the call before any state is changed.
            if (await context.IssueWorkflowStageActionRepository.IsCanceled(issueWorkflowStageActionId) == true)
            {
                return;
            }
            // The repository decides assignment from the calling user's id and whether that user
            // is an agent. A false result ends the call without changes.
            if (await context.IssueWorkflowStageActionRepository.AssignedToPerson(issueWorkflowStageActionId, userService.UserId, userService.UserIsAgent()) == false)
            {
                return;
            }

            var stageActionId = await context.IssueWorkflowStageActionRepository.GetWorkflowStageActionIdByIssueWorkflowStageActionId(issueWorkflowStageActionId);

            // FillProcessing returns the number of updated rows. The
            // ProcessedIssueWorkflowStageAction rule event fires only when that count is positive,
            // so a call that changed no row raises no event.
            if (await context.IssueWorkflowStageActionRepository.FillProcessing(issueWorkflowStageActionId, userService.UserId) > 0) //change change it to processing
            {
                await new RulesInvoker (EventType.ProcessedIssueWorkflowStageAction, initIssue, context, serviceProvider).Invoke();
            }

            //If canceled by other action, add custom field to issue that will remember the date and assigned person
            await context.IssueWorkflowStageActionRepository.FillCanceledDateWhereNotProcessed(initIssue.Id, stageActionId.Value);

            // The stage action's own node id becomes the previous node for every branch walked
            // below.
            var stageActionNodeId = await context.WorkflowNodeRepository.GetStageActionNodeId(stageActionId.Value);

            //get all connected nodes
            var connectedNodes = await context.WorkflowNodeRepository.GetAllNodesConnectedToStageAction(stageActionId.Value);

            wfLogger.Debug("[WorkflowAutomator.AutomateInvokeStageAction] Found connected nodes: {ConnectedNodes}", connectedNodes.Select(x => x.Id));

            //automate each path
            foreach (var c in connectedNodes)
            {
                await AutomateNodePath(c, stageActionNodeId, null);
            }
        }
        /// <summary>
        /// Walks the nodes after an automatic stage action right away, with no cancellation,
        /// assignment or processing checks, because no person handles it. AutomateStagePath calls
        /// this for each automatic action of a stage it enters.
        /// </summary>
        public async Task AutomateInvokeAutoStageAction(Guid stageActionId, Guid stageId)
        {
            wfLogger.Debug("[WorkflowAutomator.AutomateInvokeAutoStageAction] Starting for StageActionId={StageActionId} StageId={StageId}", stageActionId, stageId);

            var stageActionNodeId = await context.WorkflowNodeRepository.GetStageActionNodeId(stageActionId);

            //get all connected nodes
            var connectedNodes = await context.WorkflowNodeRepository.GetAllNodesConnectedToStageAction(stageActionId);

            wfLogger.Debug("[WorkflowAutomator.AutomateInvokeAutoStageAction] Found connected nodes: {ConnectedNodes}", connectedNodes.Select(x => x.Id));

            //automate each path
            foreach (var c in connectedNodes)
            {
                // Branches are walked depth-first. A branch that enters another stage may reach
                // more automatic stage actions before this loop moves on to the next branch.
                await AutomateNodePath(c, stageActionNodeId, null);
            }
        }


        /// <summary>
        /// Handles a filled form instance. It returns unless the instance is still open and
        /// assigned to the caller. It then records the filling date, gives a cancel date to the
        /// other unfilled instances of the same workflow form, and walks the nodes wired after the
        /// form.
        /// </summary>
        public async Task AutomateForm(Guid issueWorkflowFormId)
        {
            if (await context.IssueWorkflowFormRepository.IsCanceled(issueWorkflowFormId) == true)
            {
                return;
            }

            // Unlike stage actions, form assignment is checked by user id alone, with no agent
            // flag.
            if (await context.IssueWorkflowFormRepository.AssignedToPerson(issueWorkflowFormId, userService.UserId) == false)
            {
                return;
            }

            var workflowFormId = await context.IssueWorkflowFormRepository.GetWorkflowFormIdByIssueWorkflowFormId(issueWorkflowFormId);

            // The filling date is recorded before sibling instances get their cancel date and
            // before the walk continues.
            await context.IssueWorkflowFormRepository.EditIssueWorkflowFormFillingDate(issueWorkflowFormId);

            //If canceled by other action, add custom field to issue that will remember the date and assigned person
            await context.IssueWorkflowFormRepository.FillCanceledDateWhereNotFilling(initIssue.Id, workflowFormId.Value);

            //get all connected nodes
            var connectedNodes = await context.WorkflowNodeRepository.GetAllNodesConnectedToForm(workflowFormId.Value);

            //automate each path
            foreach (var c in connectedNodes)
            {
                // Form branches are walked with no previous node and no node result.
                await AutomateNodePath(c, null, null);
            }
        }

        /// <summary>
        /// Walks every node wired after an action node, passing the given result as the node result
        /// of each branch. AutomateActionPath does not walk the successors of ContinueOnSuccessOnly
        /// nodes, and this public method is the one in this class that walks them with a supplied
        /// result.
        /// </summary>
        public async Task AutomateAction(Guid actionNodeId, bool actionResult)
        {
            //get all connected nodes
            var connectedNodes = await context.WorkflowNodeRepository.GetAllNodesConnectedToAction(actionNodeId);
            foreach (var c in connectedNodes)
            {
                //automate each path
                await AutomateNodePath(c, actionNodeId, actionResult);
            }
        }

        /// <summary>
        /// Walks only the nodes wired to the branch of the condition node that conditionResult
        /// selects. nodeId must have a value, because its Value is read. Being public, it also
        /// accepts a condition result supplied from outside the walk.
        /// </summary>
        public async Task AutomateCondition(Guid? nodeId, bool conditionResult)
        {
            //get all connected nodes
            var connectedNodes = await context.WorkflowNodeRepository.GetAllNodesConnectedToCondition(nodeId.Value, conditionResult);

            wfLogger.Debug("[WorkflowAutomator.AutomateCondition] ConditionResult={ConditionResult} Found connected nodes={ConnectedNodes}", conditionResult, connectedNodes.Select(x => x.Id));

            foreach (var c in connectedNodes)
            {
                // The condition node becomes the previous node of each following branch.
                await AutomateNodePath(c, nodeId, conditionResult);
            }
        }

        /// <summary>
        /// Enters a stage: optionally writes it to the issue, makes it the current stage, then
        /// handles every stage-action node wired to it. Automatic actions are walked at once.
        /// Manual ones become issue stage-action records to be processed later, and one
        /// AddedIssueWorkflowStageActionsForStage rule event is raised if any were created. Nodes
        /// of other types wired to a stage are not acted on here.
        /// </summary>
        public async Task AutomateStagePath(Guid stageId, bool issueStageUpdate = true)
        {
            wfLogger.Debug("[WorkflowAutomator.AutomateStagePath] Starting for StageId={StageId} IssueStageUpdate={IssueStageUpdate}", stageId, issueStageUpdate);

            // Stages reached through the graph keep the default true, so the issue's stored stage
            // follows the walk. AssignAndAutomate passes false because it has already stored the
            // stage.
            if (issueStageUpdate)
                await UpdateIssueWorkflowStage(stageId);

            // Set after the issue update and before the loop, because AddIssueWorkflowStageAction
            // reads this field to link the records it creates.
            workflowStageId = stageId;

            //get all connected nodes
            var connectedNodes = await context.WorkflowNodeRepository.GetAllNodesConnectedToStage(stageId);

            wfLogger.Debug("[WorkflowAutomator.AutomateStagePath] Found connected nodes: {ConnectedNodes}", connectedNodes.Select(x => x.Id));

            // Example: a stage wired to one automatic and two manual stage actions walks the
            // automatic branch, creates two sets of records, ends with a count of 2, and raises
            // the rule event once.
            var notAutomaticActionsAdded = 0;
            foreach (var nextNodes in connectedNodes)
            {
                if (nextNodes.StageActionId.HasValue) //do it only when node is having stage action
                {
                    // An automatic action is walked depth-first inside this loop, so everything it
                    // leads to finishes before the next connected node is examined.
                    if (nextNodes.StageAction.IsAutomatic) //if stage action is automatic
                    {
                        await AutomateInvokeAutoStageAction(nextNodes.StageActionId.Value, stageId);
                    }
                    else
                    {
                        // Creates the manual action records for this stage action from its stored
                        // parameters.
                        await AddIssueWorkflowStageAction(nextNodes.StageAction.Parameters, nextNodes.StageActionId.Value);
                        notAutomaticActionsAdded++;
                    }
                }
            }

            wfLogger.Debug("[WorkflowAutomator.AutomateStagePath] Added {Count} not automatic actions", notAutomaticActionsAdded);

            // Raised once for the whole stage after the loop, not once per manual action.
            if (notAutomaticActionsAdded > 0)
            {
                await new RulesInvoker (EventType.AddedIssueWorkflowStageActionsForStage, initIssue, context, serviceProvider).Invoke();
            }
        }

        /// <summary>
        /// Either defers a condition to the check queue or evaluates it now and continues along the
        /// branch that matches its result.
        /// </summary>
        private async Task AutomateConditionPath(WorkflowCondition c, Guid? nodeId)
        {
            wfLogger.Debug("[WorkflowAutomator.AutomateConditionPath] Starting for NodeId={NodeId}", nodeId);

            // A condition waiting for an expected result is queued instead of evaluated, and this
            // path of the walk stops.
            if (c.PendingForExpectedResult)
            {
                await AddConditionToCheckQueueIfNoExists(c, nodeId);

                wfLogger.Debug("[WorkflowAutomator.AutomateConditionPath] PendingForExpectedResult={PendingForExpectedResult} end automate", c.PendingForExpectedResult);

                return;
            }

            // Defaults to false, so when no condition object can be built, the false branch is
            // walked.
            var conditionResult = false;
            var condition = GetCondition(c);
            if (condition != null)
            {
                conditionResult = condition.CheckCondition();
            }

            //we need to do another cycle for possible nodes that need to be invoked
            await AutomateCondition(nodeId, conditionResult);
        }

        /// <summary>
        /// Runs a rule-action node. Unless the node is ContinueOnSuccessOnly, it then walks the
        /// node's successors at once, passing true as the node result whatever the action did.
        /// </summary>
        private async Task AutomateActionPath(RuleActionDefinition action, Guid nodeId, WorkflowNodeInvokeMode invokeMode)
        {
            wfLogger.Debug("[WorkflowAutomator.AutomateActionPath] Starting for ActionId={ActionId} ActionName={ActionName} NodeId={NodeId}", action.Id, action.Name, nodeId);

            // Exceptions thrown while queueing or running the action are caught and logged inside
            // InvokeRuleAction, so the walk below continues after a failed action.
            await InvokeRuleAction(action, nodeId);

            wfLogger.Debug("[WorkflowAutomator.AutomateActionPath] InvokeMode={InvokeMode}", invokeMode);

            // For this mode the path ends here. Its successors are left to AutomateAction, which
            // is called with an explicit result.
            if (invokeMode == WorkflowNodeInvokeMode.ContinueOnSuccessOnly)
            {
                return;
            }
            //invoke recursive
            var nextNodes = await context.WorkflowNodeRepository.GetAllNodesConnectedToAction(nodeId);

            wfLogger.Debug("[WorkflowAutomator.AutomateActionPath] Found connected nodes: {ConnectedNodes}", nextNodes.Select(x => x.Id));

            foreach (var n in nextNodes)
            {
                await AutomateNodePath(n, nodeId, true);
            }
        }

        /// <summary>
        /// Creates the approvals of an approval node as a new iteration. The path then waits for
        /// AutomateApproval, unless no approval was created.
        /// </summary>
        private async Task AutomateApprovalPath(WorkflowNode node)
        {
            wfLogger.Debug("[WorkflowAutomator.AutomateApprovalPath] Starting for ApprovalNodeName={ApprovalNodeName} NodeId={NodeId}", node.Name, node.Id);

            var addedApprovals = await AddApprovals(node.Approval.Parameters, node.ApprovalId);
            wfLogger.Debug("[WorkflowAutomator.AutomateApprovalPath] Added approvals: {AddedApprovals}", addedApprovals);

            // When nothing was added, the node is treated as approved and only the approved-side
            // nodes are walked, with the approval node as previous node and true as the result.
            if (addedApprovals == false) //if approval not added, continue automate because no need to wait for approval
            {
                wfLogger.Debug("[WorkflowAutomator.AutomateApprovalPath] No approvals added. Continue automate");

                var connectedNodes = await context.WorkflowNodeRepository.GetAllNodesConnectedToApproval(node.ApprovalId.Value, true);

                wfLogger.Debug("[WorkflowAutomator.AutomateApprovalPath] Found connected nodes: {ConnectedNodes}", connectedNodes.Select(x => x.Id));

                foreach (var n in connectedNodes)
                {
                    await AutomateNodePath(n, node.Id, true);
                }
            }
        }

        /// <summary>
        /// The central dispatcher of the recursion. Each node type hands off to its path method,
        /// which may call back here for the nodes that follow. A node type without a branch here
        /// ends its path with no effect.
        /// </summary>
        private async Task AutomateNodePath(WorkflowNode n, Guid? previousNodeId, bool? nodeResult)
        {
            wfLogger.Debug("[WorkflowAutomator.AutomateNodePath] Starting for NodeId={NodeId} NodeType={NodeType} PreviousNodeId={PreviousNodeId} NodeResult={NodeResult}", n.Id, n.NodeType.ToString(), previousNodeId, nodeResult);

            // Stage nodes keep AutomateStagePath's default issueStageUpdate, so the issue's stored
            // stage moves along with the walk.
            if (n.NodeType == WorkflowNodeType.Stage)
            {
                //call recursive each children
                await AutomateStagePath(n.StageId.Value);
            }
            else if (n.NodeType == WorkflowNodeType.Condition)
            {
                //add one more interation
                await AutomateConditionPath(n.Condition, n.Id);
            }
            else if (n.NodeType == WorkflowNodeType.RuleAction)
            {
                await AutomateActionPath(n.RuleAction, n.Id, n.InvokeMode);
            }
            else if (n.NodeType == WorkflowNodeType.Approval)
            {
                //add one more interation
                await AutomateApprovalPath(n);
            }
            else if (n.NodeType == WorkflowNodeType.Form)
            {
                // Form nodes only create form records for the current stage. The path resumes in
                // AutomateForm once a form is filled.
                await AddIssueWorkflowForm(n.Form.Parameters, n.FormId.Value);
            }
        }

        /// <summary>
        /// Looks up the workflow's first stage and stores the workflow and stage on the issue as
        /// the system identity. Returns that stage id for the first walk.
        /// </summary>
        private async Task<Guid> AssignWorkflowToIssue(Guid workflowId)
        {
            // The lookup returns a nullable id, and its Value is read, so the workflow must have a
            // first stage.
            var stageId = await context.WorkflowStageRepository.GetFirstWorkflowStageId(workflowId);
            await context.IssueRepository.EditWorkflowStage(this.initIssue.Id, stageId.Value, workflowId, new SystemCallingUserService().IdentityId);
            return stageId.Value;
        }

        #region approvals
        /// <summary>
        /// Creates the approvals of a workflow approval node as a new iteration and reports whether
        /// any were added. Example: if the last stored iteration of this node on the issue is 2,
        /// the new approvals get 3. AutomateApproval then reads 3 as the last iteration, so its
        /// pending and reject checks cover only this round.
        /// </summary>
        public async Task<bool> AddApprovals(string _params, Guid? approvalId)
        {
            var iterationNumber = await context.IssueApprovalRepository.GetLastWorkflowNodeIterationNumber(initIssue.Id, approvalId.Value);
            iterationNumber++;

            wfLogger.Debug("[WorkflowAutomator.AddApprovals] Starting for ApprovalId={ApprovalId} IterationNumber={IterationNumber}", approvalId, iterationNumber);

            // The approval service runs as the system user and receives the current stage and this
            // workflow logger, linking the new approvals to the stage the walk is in.
            var service = new IssueApprovalService(initIssue, context, new Pelbefen.BusinessLogic.Common.Services.SystemCallingUserService(), serviceProvider, approvalId, workflowStageId, wfLogger);
            return await service.AddApprovals(_params, iterationNumber, false);
        }
        #endregion

        #region forms
        /// <summary>
        /// Creates the forms to fill for a form node, linked to the current stage through
        /// workflowStageId, via the form service acting as the system user.
        /// </summary>
        private async Task AddIssueWorkflowForm(string _params, Guid workflowFormId)
        {
            var service = new IssueWorkflowFormService(initIssue, context, new Pelbefen.BusinessLogic.Common.Services.SystemCallingUserService(), serviceProvider);
            await service.AddFormsToFill(_params, workflowFormId, workflowStageId.Value);
        }
        #endregion

        #region actions
        /// <summary>
        /// Creates the manual stage-action records for a stage action, linked to the current stage,
        /// via the stage-action service acting as the system user.
        /// </summary>
        private async Task AddIssueWorkflowStageAction(string _params, Guid stageActionId)
        {
            var service = new IssueWorkflowStageActionService(initIssue, context, new Pelbefen.BusinessLogic.Common.Services.SystemCallingUserService(), serviceProvider);
            await service.AddActionsToBeProcessed(_params, stageActionId, workflowStageId.Value);
        }
        #endregion

        /// <summary>
        /// Queues a condition check at most once per issue, condition and node. Reaching the same
        /// node again while an entry exists adds nothing.
        /// </summary>
        private async Task AddConditionToCheckQueueIfNoExists(WorkflowCondition c, Guid? nodeId)
        {
            if (await context.WorkflowConditionCheckQueueRepository.ExistsInChecking(initIssue.Id, c.Id, nodeId) == false)
            {
                var newConditionCheck = new WorkflowConditionCheckQueue();
                // Exactly one of the two flags is set. ExpectedResult true gives CheckUntilTrue
                // true and CheckUntilFalse false; ExpectedResult false gives the reverse.
                newConditionCheck.CheckUntilTrue = c.ExpectedResult;
                newConditionCheck.CheckUntilFalse = c.ExpectedResult == false;
                newConditionCheck.CreatedDate = DateTime.UtcNow;
                newConditionCheck.IssueId = initIssue.Id;
                newConditionCheck.WorkflowConditionId = c.Id;
                newConditionCheck.WorkflowNodeId = nodeId;
                newConditionCheck.PeriodicCheckEnabled = c.PeriodicCheckEnabled;
                await context.WorkflowConditionCheckQueueRepository.AddAsync(newConditionCheck);
                // Committed immediately, so the queue entry is stored before the walk moves on.
                await context.CommitAsync();
            }
        }

        private async Task AddHistory(Guid? stageActionId, Guid nodeId, Guid? previousNodeId, bool? nodeResult)
        {
            var item = new WorkflowHistory();
            item.NodeId = nodeId;
            item.PreviousNodeId = previousNodeId;
            item.NodeResult = nodeResult;
            item.StageId = workflowStageId.Value;
            item.StageActionId = stageActionId;
            item.IssueId = initIssue.Id;
            item.WorkflowId = workflowId.Value;
            item.CreatedDate = DateTime.UtcNow;
            await context.WorkflowHistoryRepository.AddAsync(item);
            await context.CommitAsync();
        }

        /// <summary>
        /// Stores the decision on the issue approval, then raises the ApproveIssue or RejectIssue
        /// rule event. When the repository reports no updated row, no event is raised.
        /// </summary>
        private async Task UpdateApproval(Guid issueApprovalId, bool approvalResult)
        {
            //update IsApproved field in table to save result of approval
            var rowsUpdated = await context.IssueApprovalRepository.EditIssueApprovalResult(issueApprovalId, approvalResult);
            if (rowsUpdated != 0)
            {
                wfLogger.Debug("[WorkflowAutomator.UpdateApproval] Updated {IssueApprovalId} issue approval with result {ApprovalResult}", issueApprovalId, approvalResult);

                //invoke rule
                await new RulesInvoker(approvalResult ? EventType.ApproveIssue : EventType.RejectIssue, initIssue, context, serviceProvider).Invoke();
            }
        }

        /// <summary>
        /// Writes the stage with the workflowId field as the system identity, so stage changes
        /// during a walk started by AssignAndAutomate are recorded under the workflow it chose.
        /// </summary>
        private async Task UpdateIssueWorkflowStage(Guid stageId)
        {
            await context.IssueRepository.EditWorkflowStage(initIssue.Id, stageId, workflowId, new SystemCallingUserService().IdentityId);
        }

        /// <summary>
        /// Cancels the other pending approvals of the same workflow approval node. They are
        /// selected by GetPendingApprovalIdsCoveredByCiSet from the configuration item ids of the
        /// submitted approval.
        /// </summary>
        private async Task CancelOthersPendingApprovals(Guid issueApprovalId, Guid? workflowApprovalId)
        {
            var ciIds = await context.IssueApprovalRepository.GetRelatedConfigurationItemIds(issueApprovalId);

            wfLogger.Debug("[WorkflowAutomator.CancelOthersPendingApprovals] Starting for CIs: {CiIds}", ciIds);

            var toCancel = await context.IssueApprovalRepository.GetPendingApprovalIdsCoveredByCiSet(initIssue.Id, workflowApprovalId.Value, ciIds);

            wfLogger.Debug("[WorkflowAutomator.CancelOthersPendingApprovals] Found approval to cancel: {PendingApprovalIds}", toCancel);

            // Each selected approval is cancelled by running a CancelIssueApprovalAction directly,
            // not by queueing it.
            foreach (var pendingId in toCancel)
            {
                var ruleAction = new CancelIssueApprovalAction(initIssue.Id, new CancelIssueApprovalActionParams(pendingId), context, serviceProvider);
                await ruleAction.DoActionAsync();
            }
        }

        /// <summary>
        /// Runs the acceptance rule actions after an approval and the rejection rule actions after
        /// a rejection. The breaks make each loop all-or-nothing: with approvalResult true the
        /// rejection loop exits on its first item, and with false the acceptance loop does. Missing
        /// id lists become empty lists, and ids without a stored definition are skipped.
        /// </summary>
        private async Task InvokeApprovalRuleActionsIfRequired(string approvalParams, bool approvalResult)
        {
            // The parameters stored on the workflow approval are parsed from JSON on every call.
            var p = JsonConvert.DeserializeObject<WorkflowApprovalParameters>(approvalParams);

            p.AcceptanceRuleActionIds = p.AcceptanceRuleActionIds ?? new List<Guid>();

            foreach (var ruleActionId in p.AcceptanceRuleActionIds)
            {
                if (approvalResult == false) break;

                var actionDb = await context.RuleActionDefinitionRepository.GetAsNoTrackingAsync(ruleActionId);
                var action = actionDb.Data.FirstOrDefault();
                if (action != null)
                {
                    await InvokeRuleAction(action, default);
                }
            }

            p.RejectionRuleActionIds = p.RejectionRuleActionIds ?? new List<Guid>();

            foreach (var ruleActionId in p.RejectionRuleActionIds)
            {
                if (approvalResult) break;

                var actionDb = await context.RuleActionDefinitionRepository.GetAsNoTrackingAsync(ruleActionId);
                var action = actionDb.Data.FirstOrDefault();
                if (action != null)
                {
                    await InvokeRuleAction(action, default);
                }
            }
        }

        /// <summary>
        /// Queues or runs an action according to IsQueuable and logs any exception from that step,
        /// so one failing action does not stop the walk. GetRuleAction, including parameter
        /// deserialization, runs before the try, so its exceptions reach the caller. When it
        /// returns null, the IsQueuable access throws inside the try and is logged.
        /// </summary>
        private async Task InvokeRuleAction(RuleActionDefinition action, Guid nodeId)
        {
            var ruleAction = GetRuleAction(action, nodeId);

            try
            {
                // A queueable action is only added to a queue here. A non-queueable one runs to
                // completion within this call.
                if (ruleAction.IsQueuable)
                {
                    await ruleAction.AddToQueueAsync();
                }
                else
                {
                    await ruleAction.DoActionAsync();
                }
            }
            catch (Exception ex)
            {
                // The full exception text is logged as an error and not rethrown.
                logger.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Maps the stored action code to a concrete rule action. It deserializes the JSON
        /// parameters into that action's parameter type and binds most actions to the issue id.
        /// Actions differ in the identity they get: many receive a new SystemCallingUserService,
        /// others the calling userService. Codes without a case return null.
        /// </summary>
        private IRuleAction GetRuleAction(RuleActionDefinition a, Guid workflowNodeId)
        {
            IRuleAction ruleAction = null;
            var issueId = this.initIssue.Id;
            switch (a.ActionCode)
            {
                case (int)RuleActionTypeEnum.SendEmail:
                    var iparams = JsonConvert.DeserializeObject<SendEmailActionParams>(a.Parameters);
                    // Emails sent by the workflow are flagged as auto-submitted before the action
                    // is built.
                    iparams.AutoSubmitted = true;
                    ruleAction = new SendEmailAction(issueId, iparams, context, a.Id, null, logger, serviceProvider); break;
                case (int)RuleActionTypeEnum.SendSMS:
                    ruleAction = new SendSMSAction(issueId, JsonConvert.DeserializeObject<SendSMSActionParams>(a.Parameters), context); break;
                case (int)RuleActionTypeEnum.SendPortalMessage:
                    ruleAction = new SendPortalMessageAction(issueId, JsonConvert.DeserializeObject<SendPortalMessageActionParams>(a.Parameters), context); break;
                case (int)RuleActionTypeEnum.SetTicketStatus:
                    ruleAction = new SetIssueStatusAction(issueId, JsonConvert.DeserializeObject<SetIssueStatusActionParams>(a.Parameters), context,
                        new SystemCallingUserService(), serviceProvider, null, null, null); break;
                case (int)RuleActionTypeEnum.SetTicketPriority:
                    ruleAction = new SetIssuePriorityAction(issueId, JsonConvert.DeserializeObject<SetIssuePriorityActionParams>(a.Parameters), context,
                        new SystemCallingUserService(), serviceProvider, null, null, null); break;
                case (int)RuleActionTypeEnum.AddTagsToTicket:
                    ruleAction = new AddTagsToIssueAction(issueId, JsonConvert.DeserializeObject<AddTagsToIssueActionParams>(a.Parameters), context, userService, logger, mapper, null, null, null); break;
                case (int)RuleActionTypeEnum.SetTicketUrgency:
                    ruleAction = new SetIssueUrgencyAction(issueId, JsonConvert.DeserializeObject<SetIssueUrgencyActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, null, null, null); break;
                case (int)RuleActionTypeEnum.SetTicketImpact:
                    ruleAction = new SetIssueImpactAction(issueId, JsonConvert.DeserializeObject<IssueImpactActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, null, null, null); break;
                case (int)RuleActionTypeEnum.AssignPersonsToTicket:
                    ruleAction = new AssignPersonListToIssueAction(issueId, JsonConvert.DeserializeObject<AssignPersonListToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, true, null, null, null); break;
                case (int)RuleActionTypeEnum.RemoveAssigneePersonsFromTicket:
                    ruleAction = new RemoveAssigneePersonsFromIssueAction(issueId, JsonConvert.DeserializeObject<RemoveAssigneePersonsFromIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider); break;
                case (int)RuleActionTypeEnum.AssignAssigneeGroupToTicket:
                    ruleAction = new AssignAssigneeGroupToIssueAction(issueId, JsonConvert.DeserializeObject<AssignAssigneeGroupToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, true, null, null, null); break;
                case (int)RuleActionTypeEnum.AssignAssigneeGroupAndPersonToTicket:
                    ruleAction = new AssignAssigneeGroupAndPersonToIssueAction(issueId, JsonConvert.DeserializeObject<AssignAssigneeGroupAndPersonToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, true, null, null, null); break;
                case (int)RuleActionTypeEnum.AssignOrganizationsToTicket:
                    ruleAction = new AssignOrganizationListToIssueAction(issueId, JsonConvert.DeserializeObject<AssignOrganizationListToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, null, null, null); break;
                case (int)RuleActionTypeEnum.AddCommentToTicket:
                    ruleAction = new AddCommentToIssueAction(issueId, JsonConvert.DeserializeObject<AddCommentToIssueActionParams>(a.Parameters), context, serviceProvider, null, a.Id, workflowNodeId); break;
                case (int)RuleActionTypeEnum.AddTicket:
                    ruleAction = new AddIssueAction(issueId, JsonConvert.DeserializeObject<AddIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, a.Id, null, null); break;
                case (int)RuleActionTypeEnum.CloseTicket:
                    ruleAction = new CloseIssueAction(issueId, JsonConvert.DeserializeObject<CloseIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, null, null, null); break;
                case (int)RuleActionTypeEnum.CloseAllTicketSubIssues:
                    ruleAction = new CloseAllIssueSubIssuesAction(issueId, JsonConvert.DeserializeObject<CloseAllIssueSubIssuesActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider); break;
                case (int)RuleActionTypeEnum.ResumeTicket:
                    ruleAction = new ResumeIssueAction(issueId, JsonConvert.DeserializeObject<ResumeIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, null, null, null); break;
                case (int)RuleActionTypeEnum.SetTicketCategory:
                    ruleAction = new SetIssueCategoryAction(issueId, JsonConvert.DeserializeObject<SetIssueCategoryActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, null, null, null); break;
                case (int)RuleActionTypeEnum.ConfirmTicket:
                    ruleAction = new ConfirmIssueAction(issueId, JsonConvert.DeserializeObject<ConfirmIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider); break;
                case (int)RuleActionTypeEnum.AssignAssetsToTicket:
                    ruleAction = new AssignAssetsToIssueAction(issueId, JsonConvert.DeserializeObject<AssignAssetsToIssueActionParams>(a.Parameters), context); break;
                case (int)RuleActionTypeEnum.AssignCIsToTicket:
                    ruleAction = new AssignConfigurationItemsToIssueAction(issueId, JsonConvert.DeserializeObject<AssignConfigurationItemsToIssueActionParams>(a.Parameters), context); break;
                case (int)RuleActionTypeEnum.CreateCIRelation:
                    ruleAction = new CreateCIRelationAction(issueId, JsonConvert.DeserializeObject<CIRelationActionParams>(a.Parameters), context, serviceProvider); break;
                case (int)RuleActionTypeEnum.TicketHttpRequest:
                    // The HTTP action resolves IHttpClientFactory and the server from the
                    // provider. GetService returns null for either one when it is not registered.
                    var _httpClientFactory = serviceProvider.GetService<System.Net.Http.IHttpClientFactory>();
                    var _server = serviceProvider.GetService<Microsoft.AspNetCore.Hosting.Server.IServer>();
                    Guid? payloadRecordId = new Guid?(issueId);
                    ruleAction = new IssueHttpRequestAction(payloadRecordId.GetValueOrDefault(), JsonConvert.DeserializeObject<IssueHttpRequestActionParams>(a.Parameters), context, a.Id, null, _httpClientFactory, logger, _server, serviceProvider, workflowNodeId);
                    break;
                case (int)RuleActionTypeEnum.AssignTasksToTicket:
                    ruleAction = new AssignTasksToIssueAction(issueId, JsonConvert.DeserializeObject<AssignTasksToIssueActionParams>(a.Parameters), context); break;
                case (int)RuleActionTypeEnum.GenerateTicketProtocol:
                    ruleAction = new GenerateIssueProtocolAction(issueId, JsonConvert.DeserializeObject<GenerateIssueProtocolActionParams>(a.Parameters), context, serviceProvider, a.Id, null); break;
                // Shares its action class and parameter type with AssignPersonsToTicket.
                case (int)RuleActionTypeEnum.AddIssueApprovalPersons:
                    ruleAction = new AssignPersonListToIssueAction(issueId, JsonConvert.DeserializeObject<AssignPersonListToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, true, null, null, null); break;
                case (int)RuleActionTypeEnum.RemoveObserversFromTicket:
                    ruleAction = new RemoveObserversFromIssueAction(issueId, JsonConvert.DeserializeObject<RemoveObserversFromIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider); break;
                case (int)RuleActionTypeEnum.CopyReporterAttributesToTicket:
                    ruleAction = new CopyReporterAttributesToIssueAction(issueId, JsonConvert.DeserializeObject<CopyReporterAttributesToIssueActionParams>(a.Parameters), context); break;
                case (int)RuleActionTypeEnum.AssignObserverGroupToTicket:
                    ruleAction = new AssignObserverGroupToIssueAction(issueId, JsonConvert.DeserializeObject<AssignObserverGroupToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, null, null, null); break;
                case (int)RuleActionTypeEnum.RemoveObserverGroupFromTicket:
                    ruleAction = new RemoveObserverGroupFromIssueAction(issueId, JsonConvert.DeserializeObject<RemoveObserverGroupFromIssueActionParams>(a.Parameters), context, userService, null, null, null); break;
                case (int)RuleActionTypeEnum.AddUserToDomain:
                    ruleAction = new AddUserToDomainAction(issueId, JsonConvert.DeserializeObject<AddUserToDomainActionParams>(a.Parameters), context, serviceProvider, a.Id, null, workflowNodeId); break;
                case (int)RuleActionTypeEnum.AddUserToDomainGroup:
                    ruleAction = new AddUserToDomainGroupAction(issueId, JsonConvert.DeserializeObject<AddUserToDomainGroupActionParams>(a.Parameters), context, serviceProvider, a.Id, null); break;
                case (int)RuleActionTypeEnum.AddUserToDomainGroupBasedOnCIRelation:
                    ruleAction = new AddUserToDomainGroupBasedOnCIRelationAction(issueId, JsonConvert.DeserializeObject<AddUserToDomainGroupBasedOnCIRelationActionParams>(a.Parameters), context, serviceProvider, a.Id, null); break;
                case (int)RuleActionTypeEnum.AddPersonAbsenceBasedOnIssue:
                    ruleAction = new AddPersonAbsenceBasedOnIssueAction(issueId, JsonConvert.DeserializeObject<AddPersonAbsenceBasedOnIssueActionParams>(a.Parameters), context, new SystemCallingUserService()); break;
                case (int)RuleActionTypeEnum.RemoveUserFromDomainGroup:
                    ruleAction = new RemoveUserFromDomainGroupAction(issueId, JsonConvert.DeserializeObject<RemoveUserFromDomainGroupActionParams>(a.Parameters), context, logger); break;
                case (int)RuleActionTypeEnum.RemoveUserFromDomainGroupBasedOnCIRelation:
                    ruleAction = new RemoveUserFromDomainGroupBasedOnCIRelationAction(issueId, JsonConvert.DeserializeObject<RemoveUserFromDomainGroupBasedOnCIRelationActionParams>(a.Parameters), context, serviceProvider, a.Id, null); break;
                case (int)RuleActionTypeEnum.GrantMailboxPermissionsForUser:
                    ruleAction = new GrantMailboxPermissionsForUserAction(issueId, JsonConvert.DeserializeObject<GrantMailboxPermissionsForUserActionParams>(a.Parameters), context, serviceProvider, a.Id, null); break;
                case (int)RuleActionTypeEnum.SetTicketType:
                    ruleAction = new SetIssueTypeAction(issueId, JsonConvert.DeserializeObject<SetIssueTypeActionParams>(a.Parameters), context, userService, null, null, null); break;
                case (int)RuleActionTypeEnum.UpdateTicketSubject:
                    ruleAction = new UpdateIssueSubjectAction(issueId, JsonConvert.DeserializeObject<UpdateIssueSubjectActionParams>(a.Parameters), context, userService, null, null, null); break;
                case (int)RuleActionTypeEnum.UpdateTicketDescription:
                    ruleAction = new UpdateIssueDescriptionAction(issueId, JsonConvert.DeserializeObject<UpdateIssueDescriptionActionParams>(a.Parameters), context, userService, null, null, null); break;
                case (int)RuleActionTypeEnum.AddTicketApproval:
                    ruleAction = new AddIssueApprovalAction(issueId, JsonConvert.DeserializeObject<AddIssueApprovalActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, null, a.Id, workflowNodeId); break;
                case (int)RuleActionTypeEnum.RemoveCIRelation:
                    ruleAction = new RemoveCIRelationAction(issueId, JsonConvert.DeserializeObject<RemoveCIRelationActionParams>(a.Parameters), context, serviceProvider); break;
                case (int)RuleActionTypeEnum.UpdateCIRelation:
                    ruleAction = new UpdateCIRelationAction(issueId, JsonConvert.DeserializeObject<CIRelationActionParams>(a.Parameters), context, serviceProvider); break;
                case (int)RuleActionTypeEnum.ImportPersonAbsences:
                    // Built from its parameters without the issue id.
                    ruleAction = new Core.RuleActions.ImportPersonAbsencesAction(JsonConvert.DeserializeObject<Core.RuleActions.ImportPersonAbsencesActionParams>(a.Parameters), context, logger); break;
                case (int)RuleActionTypeEnum.SetTicketCommunicationChannel:
                    ruleAction = new SetIssueCommunicationChannelAction(issueId, JsonConvert.DeserializeObject<SetIssueCommunicationChannelActionParams>(a.Parameters), context, userService, null, null, null); break;
                case (int)RuleActionTypeEnum.InstallProducts:
                    ruleAction = new InstallProductsAction(issueId, JsonConvert.DeserializeObject<InstallProductsActionParams>(a.Parameters), context, a.Id, null); break;
                case (int)RuleActionTypeEnum.DellWarrantyEndDateUpdate:
                    ruleAction = new Services.CMDB.RuleActions.DellWarrantyEndDateUpdateAction(JsonConvert.DeserializeObject<Services.CMDB.RuleActions.DellWarrantyEndDateUpdateActionParams>(a.Parameters), context); break;
                case (int)RuleActionTypeEnum.EZDUsersSynchronizationAction:
                    ruleAction = new Core.RuleActions.EZDUsersSynchronizationAction(JsonConvert.DeserializeObject<Core.RuleActions.EZDUsersSynchronizationActionParams>(a.Parameters), context, serviceProvider, a.Id, null); break;
                case (int)RuleActionTypeEnum.AddTicketAuthorToMailFilter:
                    ruleAction = new AddIssueAuthorToMailFilterAction(issueId, JsonConvert.DeserializeObject<AddIssueAuthorToMailFilterActionParams>(a.Parameters), context, logger); break;
                case (int)RuleActionTypeEnum.AddPersonAccessPermissionListToTicket:
                    ruleAction = new AddPersonAccessPermissionListToIssueAction(issueId, JsonConvert.DeserializeObject<AddPersonAccessPermissionListToIssueActionParams>(a.Parameters), context); break;
                case (int)RuleActionTypeEnum.AddAccessPermissionListToTicketBasedOnPermissionGroup:
                    ruleAction = new AddAccessPermissionListToIssueBasedOnPermissionGroupAction(issueId, JsonConvert.DeserializeObject<AddAccessPermissionListToIssueBasedOnPermissionGroupParams>(a.Parameters), context); break;
                case (int)RuleActionTypeEnum.SynchronizeWithDomain:
                    ruleAction = new SynchronizeWithDomainAction(issueId, JsonConvert.DeserializeObject<SynchronizeWithDomainActionParams>(a.Parameters), context, serviceProvider, a.Id, null, workflowNodeId); break;
                case (int)RuleActionTypeEnum.ELRENOSendSecurityIncidentRegister:
                    ruleAction = new ELRENOSendSecurityIncidentRegisterAction(JsonConvert.DeserializeObject<ELRENOSendSecurityIncidentRegisterActionParams>(a.Parameters), context, serviceProvider, a.Id, null); break;
                case (int)RuleActionTypeEnum.ELRENOSendEnovaReport:
                    ruleAction = new ELRENOSendEnovaReportAction(JsonConvert.DeserializeObject<ELRENOSendEnovaReportActionParams>(a.Parameters), context, serviceProvider, a.Id, null); break;
                // Takes no parameters: only the issue id, the context and the provider.
                case (int)RuleActionTypeEnum.TryAssignWorkflowToTicket:
                    ruleAction = new TryAssignWorkflowToIssueAction(issueId, context, serviceProvider); break;
                case (int)RuleActionTypeEnum.DispatchTicketToSubTicketsByConfigurationItems:
                    ruleAction = new DispatchTicketToSubTicketsByConfigurationItemsAction(issueId, context, new SystemCallingUserService(), serviceProvider, a.Id, null); break;
                case (int)RuleActionTypeEnum.SetIssueDictionaryAttributeValue:
                    ruleAction = new SetIssueDictionaryAttributeValueAction(issueId, JsonConvert.DeserializeObject<SetIssueDictionaryAttributeValueActionParams>(a.Parameters), context); break;
                case (int)RuleActionTypeEnum.SetIssueRelatedAssetsState:
                    ruleAction = new SetIssueRelatedAssetsStateAction(issueId, JsonConvert.DeserializeObject<SetIssueRelatedAssetsStateActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider); break;
                case (int)RuleActionTypeEnum.AssignPersonToAssetsBasedOnIssue:
                    ruleAction = new AssignPersonToAssetsBasedOnIssueAction(issueId, JsonConvert.DeserializeObject<AssignPersonToAssetsBasedOnIssueActionParams>(a.Parameters), context, serviceProvider, userService, null, null, null); break;
                case (int)RuleActionTypeEnum.ReturnAssetsFromPersonBasedOnIssue:
                    ruleAction = new ReturnAssetsFromPersonBasedOnIssueAction(issueId, JsonConvert.DeserializeObject<ReturnAssetsFromPersonBasedOnIssueActionParams>(a.Parameters), context, serviceProvider, userService, null, null, null); break;
                case (int)RuleActionTypeEnum.SetIssueRelatedKnowledgeBasePostStatus:
                    ruleAction = new SetIssueRelatedKnowledgeBasePostStatusAction(issueId, JsonConvert.DeserializeObject<SetIssueRelatedKnowledgeBasePostStatusActionParams>(a.Parameters), context, userService, serviceProvider); break;
                case (int)RuleActionTypeEnum.SetOrganizationToRelatedAssets:
                    ruleAction = new SetOrganizationToRelatedAssetsAction(issueId, JsonConvert.DeserializeObject<SetOrganizationToRelatedAssetsParams>(a.Parameters), context, userService, serviceProvider); break;
                case (int)RuleActionTypeEnum.AddIssueWorkTime:
                    ruleAction = new AddIssueWorkTimeAction(issueId, JsonConvert.DeserializeObject<AddIssueWorkTimeActionParams>(a.Parameters), context, userService, serviceProvider); break;
                case (int)RuleActionTypeEnum.AddWorflowStageActionToIssue:
                    ruleAction = new AddWorflowStageActionToIssueAction(issueId, JsonConvert.DeserializeObject<AddWorflowStageActionToIssueActionParams>(a.Parameters), context, serviceProvider); break;                   
                case (int)RuleActionTypeEnum.GenerateIssueRelatedPersonProtocol:
                    ruleAction = new GenerateIssueRelatedPersonProtocolAction(issueId, JsonConvert.DeserializeObject<GenerateIssueRelatedPersonProtocolActionParams>(a.Parameters), context, serviceProvider, a.Id, null); break;
                case (int)RuleActionTypeEnum.SetIssueReporter:
                    ruleAction = new SetIssueReporterAction(issueId, JsonConvert.DeserializeObject<SetIssueReporterActionParams>(a.Parameters), context, serviceProvider, a.Id, null); break;
                case (int)RuleActionTypeEnum.SetIssueChangeNumber:
                    ruleAction = new SetIssueChangeNumberAction(issueId, JsonConvert.DeserializeObject<SetIssueChangeNumberActionParams>(a.Parameters), context, serviceProvider, a.Id, null); break;
                case (int)RuleActionTypeEnum.JiraIssueTransferAttachments:
                    ruleAction = new JiraIssueTransferAttachmentsAction(
                        issueId,
                        JsonConvert.DeserializeObject<Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.JiraIssueTransferAttachmentsParams>(a.Parameters),
                        a.Id,
                        null,
                        null,
                        context,
                        serviceProvider,
                        userService
                        );
                    break;
                case (int)RuleActionTypeEnum.SetJiraIssueLabels:
                    ruleAction = new SetJiraIssueLabelsAction(issueId, JsonConvert.DeserializeObject<SetJiraIssueLabelsParams>(a.Parameters), context, userService, serviceProvider); break;
                case (int)RuleActionTypeEnum.JiraIssueAssignPerson:
                    ruleAction = new JiraIssueAssignPersonAction(issueId, context, userService, serviceProvider); break;
                case (int)RuleActionTypeEnum.JiraSynchronizeData:
                    ruleAction = new JiraSynchronizeDataAction(issueId, JsonConvert.DeserializeObject<JiraSynchronizeDataParams>(a.Parameters), context, userService, serviceProvider, a.Id, null); break;
                case (int)RuleActionTypeEnum.AddJiraComment:
                    ruleAction = new AddJiraCommentAction(issueId, JsonConvert.DeserializeObject<AddJiraCommentActionParams>(a.Parameters), a.Id, null, null, context, serviceProvider); break;
                case (int)RuleActionTypeEnum.TransitionJiraTicket:
                    ruleAction = new TransitionJiraIssueAction(issueId, JsonConvert.DeserializeObject<TransitionJiraIssueActionParams>(a.Parameters), a.Id, null, null, context); break;
                case (int)RuleActionTypeEnum.AddJiraTicket:
                    ruleAction = new AddJiraIssueAction(issueId, JsonConvert.DeserializeObject<AddJiraIssueActionParams>(a.Parameters), a.Id, null, null, context); break;
                     case (int)RuleActionTypeEnum.InheritIssueAttributes:
                    ruleAction = new InheritIssueAttributesAction(issueId, JsonConvert.DeserializeObject<InheritIssueAttributesActionParams>(a.Parameters), context, userService, serviceProvider, a.Id, null, null); break;
                   case (int)RuleActionTypeEnum.SetIssueReporterOrganization:
                    ruleAction = new SetIssueReporterOrganizationAction(issueId, JsonConvert.DeserializeObject<SetIssueReporterOrganizationActionParams>(a.Parameters), context, userService, serviceProvider, new Guid?(a.Id), null, new Guid?(workflowNodeId)); break;
                case (int)RuleActionTypeEnum.ArchiveIssue:
                    ruleAction = new ArchiveIssueAction(issueId, JsonConvert.DeserializeObject<ArchiveIssueActionParams>(a.Parameters), context, userService, serviceProvider, new Guid?(a.Id), null, new Guid?(workflowNodeId)); break;
                case (int)RuleActionTypeEnum.SetAttributesFromIssueContent:
                    ruleAction = new SetIssueAttributesFromIssueContentAction(issueId, JsonConvert.DeserializeObject<SetIssueAttributesFromIssueContentActionParams>(a.Parameters), context, serviceProvider, a.Id, null); break;
                case (int)RuleActionTypeEnum.PelbefenSynchronizeData:
                    ruleAction = new Services.CMDB.RuleActions.PelbefenSynchronizeDataAction(JsonConvert.DeserializeObject<Services.CMDB.RuleActions.PelbefenSynchronizeDataActionParams>(a.Parameters), context, serviceProvider, a.Id, null, workflowNodeId); break;
                case (int)RuleActionTypeEnum.BrivolorRun:
                    ruleAction = new BrivolorRunAction(issueId, JsonConvert.DeserializeObject<BrivolorRunActionParams>(a.Parameters), context, userService, serviceProvider, new Guid?(a.Id), null, new Guid?(workflowNodeId)); break;
                case (int)RuleActionTypeEnum.CancelIssue:
                    ruleAction = new CancelIssueAction(issueId, JsonConvert.DeserializeObject<CancelIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, null, new Guid?(a.Id), new Guid?(workflowNodeId)); break;
                case (int)RuleActionTypeEnum.RestoreIssue:
                    ruleAction = new RestoreIssueAction(issueId, JsonConvert.DeserializeObject<RestoreIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, null, new Guid?(a.Id), new Guid?(workflowNodeId)); break;
                case (int)RuleActionTypeEnum.MantisAddIssue:
                    ruleAction = new AddMantisIssueAction(issueId, JsonConvert.DeserializeObject<AddMantisIssueActionParams>(a.Parameters), context, serviceProvider, new Guid?(a.Id), null, new Guid?(workflowNodeId)); break;
                default:
                    break;
            }
            return ruleAction;
        }
        /// <summary>
        /// Builds a condition with the issue as its only subject, the same way AssignAndAutomate
        /// builds the start conditions.
        /// </summary>
        private ISubjectCondition GetCondition(WorkflowCondition c)
        {
            return new SubjectConditionFactory().Create(new List<BaseModel>() { this.initIssue }, c, context, userService);
        }
    }
}
