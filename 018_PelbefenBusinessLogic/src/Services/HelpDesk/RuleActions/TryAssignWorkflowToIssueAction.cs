/*
 * Assigns a workflow to an issue that has none yet and starts its automation. The action runs only
 * inline, because queuing throws NotSupportedException.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.DataAccess.Core.Context;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class TryAssignWorkflowToIssueAction : IssueAction, IRuleAction
    {
        protected readonly IServiceProvider serviceProvider;
        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            throw new NotSupportedException();
        }

        public TryAssignWorkflowToIssueAction(Guid issueId, DAOContext context, IServiceProvider serviceProvider) : base(issueId, context)
        {
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// The workflow check comes first, so an issue already bound to a workflow throws before
        /// any automation starts. Otherwise the issue is read without tracking and handed to
        /// WorkflowAutomator, which assigns the workflow and automates it.
        /// </summary>
        public async Task DoActionAsync()
        {
            if ((await context.IssueRepository.GetIssueWorkflowId(issueId)) != null)
            {
                throw new Exception("Workflow has already been assigned to this issue!");
            }
            var issue = (await context.IssueRepository.GetAsNoTrackingAsync(issueId)).Data.FirstOrDefault();
            await new WorkflowAutomator(issue, context, serviceProvider).AssignAndAutomate();
        }

    }

}
