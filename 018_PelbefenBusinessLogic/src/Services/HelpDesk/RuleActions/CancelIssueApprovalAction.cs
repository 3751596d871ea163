/*
 * Cancels one approval of an issue by stamping it with the current UTC time. When that update
 * returns non-zero, the issue is added to the queue through IssueUserAccessService and the rules
 * for the CanceledIssueApproval event run.
 */
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class CancelIssueApprovalActionParams
    {
        public CancelIssueApprovalActionParams()
        {
        }

        public CancelIssueApprovalActionParams(Guid? approvalId)
        {
            ApprovalId = approvalId;
        }

        public Guid? ApprovalId { get; set; }
    }

    public class CancelIssueApprovalAction : IssueAction, IRuleAction
    {
        CancelIssueApprovalActionParams _params;
        private readonly IServiceProvider serviceProvider;

        public bool IsQueuable { get; set; }

        /// <summary>
        /// Built without rule, action or workflow-node ids; DoActionAsync calls no CommitAsync of
        /// its own.
        /// </summary>
        public CancelIssueApprovalAction(Guid issueId,
            CancelIssueApprovalActionParams _params,
            DAOContext context, IServiceProvider serviceProvider) : base(issueId, context)
        {
            this._params = _params;
            this.serviceProvider = serviceProvider;
        }

        public Task AddToQueueAsync()
        {
            throw new NotImplementedException();
        }

        public async Task DoActionAsync()
        {
            // ApprovalId must be set, because reading Value of a null Guid? throws
            // InvalidOperationException before anything is written.
            if (await context.IssueApprovalRepository.EditIssueApprovalCanceledDate(_params.ApprovalId.Value,DateTime.UtcNow) != 0)
            {
                await new IssueUserAccessService(context).AddIssueToQueue(issueId);
                // The rules receive a new Issue that carries only its Id, not a loaded issue.
                await new RulesInvoker(EventType.CanceledIssueApproval, new Issue() { Id = issueId }, context, serviceProvider).Invoke();
            }
        }
    }
}
