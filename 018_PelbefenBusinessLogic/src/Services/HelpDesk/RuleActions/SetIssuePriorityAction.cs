/*
 * Sets an issue's priority as a rule action. The repository's UpdatePriority call performs the
 * edit. When it reports changed rows, the issue is read back without tracking, the
 * UpdatedIssuePriority rules are invoked and the issue's SLAs are rebound. A missing issue raises
 * HttpNotFoundException before any edit.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.SLAs;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetIssuePriorityActionParams
    {
        public Guid IssuePriorityId { get; set; }
        public SetIssuePriorityActionParams() { }
        public SetIssuePriorityActionParams(Guid issuePriorityId)
        {
            IssuePriorityId = issuePriorityId;
        }
    }
    public class SetIssuePriorityAction : IssueAction, IRuleAction
    {
        private readonly ICallingUserService _callingUserService;
        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// Target priority id, copied from the payload at construction.
        /// </summary>
        protected Guid issuePriorityId { get; private set; }

        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync() => null;

        public SetIssuePriorityAction(
            Guid issueId, 
            SetIssuePriorityActionParams _params, 
            DAOContext context,
            ICallingUserService callingUserService,
            IServiceProvider serviceProvider, 
            Guid? ruleId = null, 
            Guid? actionId = null, 
            Guid? workflowNodeId = null)
            : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            issuePriorityId = _params.IssuePriorityId;
            _callingUserService = callingUserService;
            _serviceProvider = serviceProvider;
        }

        public async Task DoActionAsync()
        {
            var issueExists = await context.IssueRepository.Exists(issueId);

            if (!issueExists)
            {
                throw new HttpNotFoundException($"Ticket with Id {issueId} does not exist!");
            }

            // Edit Priority, with its history entry
            var result = await context.IssueRepository.UpdatePriority(issueId, issuePriorityId, _callingUserService.IdentityId, ruleId);

            // Invoke Rules
            if (result != 0)
            {
                // Runs only when UpdatePriority returned a nonzero count; zero skips both the
                // rules and the SLA rebinding. The issue is read without change tracking, because
                // it is only passed to the rules invoker and used for its id.
                var issueResult = await context.IssueRepository.GetAsNoTrackingAsync(issueId);
                var issue = issueResult.Data.FirstOrDefault();

                var rulesInvoker = new RulesInvoker(EventType.UpdatedIssuePriority, issue, context, _serviceProvider);
                await rulesInvoker.Invoke();
                // Then Rebind Issue SLAs if any...
                var slaBinder = new SLABinder(issue!.Id, context, _callingUserService, _serviceProvider);
                // SLA binding starts after the rules have finished. It is keyed by the issue id,
                // and the calling user and service provider are passed through.
                await slaBinder.Bind();
            }
        }
    }
}
