/*
 * Rule action that moves an issue to a given stage of the workflow it is already in. DoActionAsync
 * loads the issue and checks, in order, that it has a current stage, that this stage belongs to a
 * workflow, that the configured node resolves to a stage, and that this stage exists in the same
 * workflow. Any failed check is logged and the method returns without a change. When all pass,
 * WorkflowAutomator moves the issue to the target stage and IssueUserAccessService adds it to the
 * queue; exceptions there are logged and rethrown. AddToQueueAsync runs the action directly.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetWorkflowStageActionParams
    {
        /// <summary>
        /// Id of a workflow node; DoActionAsync maps it to a stage id with GetStageId before using
        /// it.
        /// </summary>
        public Guid IssueWorkflowStageId { get; set; }
        public SetWorkflowStageActionParams()
        {
            
        }
    }

    public class SetWorkflowStageAction : IssueAction, IRuleAction
    {
        private readonly SetWorkflowStageActionParams _params;
        private readonly ICallingUserService _callingUserService;
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<SetWorkflowStageAction> _logger;
        private readonly DAOContext _context;

        public SetWorkflowStageAction(Guid issueId, SetWorkflowStageActionParams @params, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider) : base(issueId, context)
        {
            _params = @params;
            _callingUserService = callingUserService;
            _serviceProvider = serviceProvider;
            _context = context;
            
            _logger = serviceProvider.GetService<ILogger<SetWorkflowStageAction>>();
        }

        public bool IsQueuable { get; set; }
        public Task AddToQueueAsync()
        {
            return DoActionAsync();
        }

        public async Task DoActionAsync()
        {
            var issue = (await context.IssueRepository.GetAsync(issueId)).Data.FirstOrDefault();
            // A missing issue is logged and skipped rather than thrown, unlike failures in the try
            // block further down.
            if (issue is null)
            {
                _logger.LogError($"[SetWorkflowStageAction] Cannot find issue '{issueId}'");
                return;
            }

            // The current stage is used both to find the workflow and in the log message after the
            // change.
            var previous = issue.WorkflowStageId;

            if (previous == null)
            {
                _logger.LogError($"[SetWorkflowStageAction] Issue '{issueId}' don't have workflow stage");
                return;
            }

            // The workflow is found through the issue's current stage, so the target has to lie in
            // that same workflow.
            var workflowId = await context.WorkflowNodeRepository.GetWorkflowIdForStageId(previous.Value);
            if (workflowId == null)
            {
                _logger.LogError($"[SetWorkflowStageAction] Workflow stage '{previous}' is not on workflow");
                return;
            }
            // A null result means the configured node is not a stage node.
            var workflowStageId = await context.WorkflowNodeRepository.GetStageId(_params.IssueWorkflowStageId);
            if(workflowStageId == null)
            {
                _logger.LogError($"[SetWorkflowStageAction] Workflow node '{_params.IssueWorkflowStageId}' is not a stage node!");
                return;
            }

            // Stops the issue from being moved to a stage that belongs to a different workflow.
            if ((await context.WorkflowNodeRepository.ExistsStageForWorkflowId(workflowId.Value, workflowStageId.Value)) == false)
            {
                _logger.LogError($"[SetWorkflowStageAction] Workflow {workflowId} don't have workflow stage '{_params.IssueWorkflowStageId}'");
                return;
            }


            try
            {
                var workflowAutomator = new WorkflowAutomator(issue, context, _serviceProvider);
                // AutomateStagePath receives the resolved stage id, not the node id from the
                // params.
                await workflowAutomator.AutomateStagePath(workflowStageId.Value, issueStageUpdate: true);
                
                _logger.LogInformation($"[SetWorkflowStageAction] Changed workflow stage from '{previous}' to '{workflowStageId}' for issue '{issueId}' - workflow: '{workflowId}'");

                // Add to queue
                var queueService = new IssueUserAccessService(context);
                // The issue is queued only after AutomateStagePath returns without an exception.
                await queueService.AddIssueToQueue(issueId);
            }
            catch (Exception e)
            {
                // Unlike the checks above, errors here are logged with their full text and then
                // rethrown, so the caller still receives them.
                _logger.LogError($"[SetWorkflowStageAction] " + e.ToString());
                throw;
            }
        }
    }
}
