/*
 * Links several organizations to one issue by running AssignOrganizationToIssueAction once per id,
 * in list order. Every run shares the DAOContext, the calling user service, the service provider,
 * and the rule, action and workflow node ids, so each history entry credits the same rule action.
 * Every organization gets the same RelationContextId, which may be null so the inner action picks
 * the consumer context. Each inner run commits on its own and throws when the relation already
 * exists, so the loop stops there while earlier organizations stay linked.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Pelbefen.BusinessLogic.HelpDesk.Services;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class AssignOrganizationListToIssueActionParams
    {
        public List<Guid> OrganizationIds { get; set; }
        public Guid? RelationContextId { get; set; }
    }
    public class AssignOrganizationListToIssueAction : IssueAction, IRuleAction
    {
        private readonly ICallingUserService callingUserService;
        private System.IServiceProvider serviceProvider;
        protected AssignOrganizationListToIssueActionParams _params { get; private set; }
        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync() => null!;

        public AssignOrganizationListToIssueAction(Guid issueId, AssignOrganizationListToIssueActionParams _params,
            DAOContext context, ICallingUserService callingUserService, System.IServiceProvider serviceProvider,
            Guid? ruleId = null, Guid? actionId = null, Guid? workflowNodeId = null) : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }

        public async Task DoActionAsync()
        {
            foreach (var organizationId in _params.OrganizationIds)
            {
                // Arguments are passed in the inner constructor's order: ruleId, then the action
                // id, then workflowNodeId.
                AssignOrganizationToIssueAction action = new AssignOrganizationToIssueAction(issueId, new AssignOrganizationToIssueActionParams
                {
                    RelationContextId = _params.RelationContextId,
                    OrganizationId = organizationId
                }, context, callingUserService, serviceProvider, ruleId, ruleActionId, workflowNodeId);
                await action.DoActionAsync();
            }
        }
    }
}
