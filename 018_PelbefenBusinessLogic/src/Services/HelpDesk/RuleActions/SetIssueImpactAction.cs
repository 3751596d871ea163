/*
 * Changes an issue's impact as a rule action and lets the follow-up steps run. The repository edit
 * is followed by a matrix-based priority recalculation. When the edit reports changed rows, the
 * issue is reloaded, the UpdatedIssueImpact rules are invoked and the issue's SLAs are rebound. A
 * missing issue raises HttpNotFoundException before anything is written.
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
    public class IssueImpactActionParams
    {
        public Guid IssueImpactId { get; set; }
        public IssueImpactActionParams() { }
    }
    public class SetIssueImpactAction : IssueAction, IRuleAction
    {
        private readonly ICallingUserService _callingUserService;
        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// Target impact id, copied from the payload when the action is built.
        /// </summary>
        protected Guid issueImpactId { get; private set; }

        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync() => null;

        public SetIssueImpactAction(
            Guid issueId, 
            IssueImpactActionParams _params, 
            DAOContext context,
            ICallingUserService callingUserService,
            IServiceProvider serviceProvider,
            Guid? ruleId = null,
            Guid? actionId = null,
            Guid? workflowNodeId = null)
            : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            issueImpactId = _params.IssueImpactId;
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

            // Edit Impact
            var result = await context.IssueRepository.EditIssueImpact(issueId, issueImpactId, _callingUserService.IdentityId, ruleId);
            // The priority recalculation runs whether or not the impact edit changed any rows, and
            // it receives ruleId along with the issue id.
            await new IssueBuilder(context, _callingUserService).UpdatePriorityByMatrix(issueId, ruleId);

            // Invoke Rules
            if (result != 0)
            {
                // The issue is read back after the impact and priority edits, so the rules receive
                // it as it now stands in the repository.
                var issueResult = await context.IssueRepository.GetAsync(issueId);
                var issue = issueResult.Data.FirstOrDefault();

                var rulesInvoker = new RulesInvoker(EventType.UpdatedIssueImpact, issue, context, _serviceProvider);
                await rulesInvoker.Invoke();
                // Then Rebind Issue SLAs if any...
                var slaBinder = new SLABinder(issue!.Id, context, _callingUserService, _serviceProvider);
                // SLA rebinding starts only after the rules invoker has finished, and it is keyed
                // by the reloaded issue's id.
                await slaBinder.Bind();
            }
        }
    }
}
