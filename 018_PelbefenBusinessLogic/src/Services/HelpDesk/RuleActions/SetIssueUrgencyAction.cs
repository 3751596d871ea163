/*
 * Rule action that sets an issue's urgency and then reapplies what depends on it. DoActionAsync
 * requires the issue to exist and edits the urgency in storage with the calling identity and rule
 * id. It then reads the issue back and recalculates priority through
 * IssueBuilder.UpdatePriorityByMatrix. Only when the urgency edit returned a non-zero result does
 * it run rules for the UpdatedIssueUrgency event and rebind SLAs.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.SLAs;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetIssueUrgencyActionParams
    {
        public Guid IssueUrgencyId { get; set; }
        public SetIssueUrgencyActionParams()
        {
            
        }
        public SetIssueUrgencyActionParams(Guid issueUrgencyId)
        {
            IssueUrgencyId = issueUrgencyId;
        }
    }

    public class SetIssueUrgencyAction : IssueAction, IRuleAction
    {
        protected Guid issueUrgencyId { get; private set; }
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        public bool IsQueuable { get; set; }
        public Task AddToQueueAsync()
        {
            return null;
        }
        public SetIssueUrgencyAction(Guid issueId, 
            SetIssueUrgencyActionParams _params, 
            DAOContext context, 
            ICallingUserService callingUserService,
            IServiceProvider serviceProvider,
            Guid? ruleId = null, 
            Guid? actionId = null, 
            Guid? workflowNodeId = null) : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            issueUrgencyId = _params.IssueUrgencyId;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }

        public async Task DoActionAsync()
        {
            // A missing issue raises a not-found exception before anything is written.
            if (!await context.IssueRepository.Exists(issueId))
            {
                throw new HttpNotFoundException($"Ticket with Id {issueId} does not exist!");
            }

            var updateResult = await context.IssueRepository.EditIssueUrgency(issueId, issueUrgencyId, callingUserService.IdentityId, ruleId);
            // The issue is read after the urgency edit, and this object is the one handed to
            // RulesInvoker below.
            var issueResult = await context.IssueRepository.GetAsync(issueId);
            var issue = issueResult.Data.FirstOrDefault();

            // Recalculate priority
            var issueBuilder = new IssueBuilder(context, callingUserService);
            // Priority is recalculated on every run, including when the urgency edit returned
            // zero.
            await issueBuilder.UpdatePriorityByMatrix(issueId, ruleId);

            // Handle edited for updates
            if (updateResult != 0)
            {
                var ruleInvoker = new RulesInvoker(EventType.UpdatedIssueUrgency, issue, context, serviceProvider);
                await ruleInvoker.Invoke();
                // SLAs are rebound only after the urgency rules have run.
                var slaBinder = new SLABinder(issue.Id, context, callingUserService, serviceProvider);
                await slaBinder.Bind();
            }
        }
    }
}
