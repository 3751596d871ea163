/*
 * Applies one rule action to a single issue. The constructor fixes the issue id, action type and
 * JSON parameter string. DoActionAsync picks a handler by type, and each handler deserializes the
 * parameters into its own params type and delegates to an action class or to
 * IssueAssignGroupAndPersonService. The status and priority handlers do nothing when the issue
 * already has the target value. The two SLA types, and any type not listed, have no effect here.
 */
using Microsoft.Extensions.Logging;
using MimeKit.Tnef;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    public class ChangeIssueActionService
    {
        private readonly DAOContext context;
        private readonly IServiceProvider serviceProvider;
        private readonly ICallingUserService callingUserService;
        /// <summary>
        /// Type, parameters and issue id are set only in the constructor, so each instance applies
        /// exactly one action to one issue.
        /// </summary>
        private RuleActionTypeEnum type;
        private string _params;
        private Guid issueId;
        public ChangeIssueActionService(DAOContext context, IServiceProvider serviceProvider, ICallingUserService callingUserService, Guid issueId, RuleActionTypeEnum type, string actionParameters)
        {
            this.context = context;
            this.serviceProvider = serviceProvider;
            this.callingUserService = callingUserService;
            this.issueId = issueId;
            this.type = type;
            this._params = actionParameters;
        }
        public async Task DoActionAsync()
        {
            switch (type)
            {
                case RuleActionTypeEnum.SetTicketStatus:
                    await SetIssueStatusActionAsync();
                    break;
                case RuleActionTypeEnum.SetTicketPriority:
                    await SetIssuePriorityActionAsync();
                    break;
                case RuleActionTypeEnum.AssignPersonsToTicket:
                    await AssignPersonsToIssueActionAsync();
                    break;
                case RuleActionTypeEnum.AssignAssigneeGroupAndPersonToTicket:
                    await AssignAssigneeGroupAndPersonToIssueActionAsync();
                    break;
                // The SLA start and stop types are accepted but have no effect in this service.
                case RuleActionTypeEnum.StartSLAOperationAction:
                    break;
                case RuleActionTypeEnum.StopSLAOperationAction:
                    break;
            }
        }


        private async Task SetIssueStatusActionAsync()
        {
            // The current status is read first so that an action setting the same status is
            // skipped. For example, if the issue is in status S and the parameters name S, no
            // action runs.
            var current = await context.IssueRepository.GetIssueStatusId(issueId);


            var actionResult = JsonConvert.DeserializeObject<SetIssueStatusActionParams>(_params);
            if (actionResult.IssueStatusId != current)
            {
                await new SetIssueStatusAction(issueId, actionResult, context, callingUserService, serviceProvider).DoActionAsync();
            }
        }

        /// <summary>
        /// Take parameters and proceed with changing action
        /// </summary>
        private async Task SetIssuePriorityActionAsync()
        {
            // The same same-value check as for status applies here, using the priority id.
            var current = await context.IssueRepository.GetIssuePriorityId(issueId);
            var actionResult = JsonConvert.DeserializeObject<SetIssuePriorityActionParams>(_params);
            if (actionResult.IssuePriorityId != current)
            {
                await new SetIssuePriorityAction(issueId, actionResult, context, callingUserService, serviceProvider).DoActionAsync();
            }
        }

        private async Task AssignPersonsToIssueActionAsync()
        {
            // Person assignment runs with no comparison against the current assignees, so it
            // executes every time it is called.
            var actionResult = JsonConvert.DeserializeObject<AssignPersonListToIssueActionParams>(_params);
            
            await new AssignPersonListToIssueAction(issueId, actionResult, context, callingUserService, serviceProvider).DoActionAsync();
        }

        private async Task AssignAssigneeGroupAndPersonToIssueActionAsync()
        {
            // Here the parameters are deserialized straight into the assignment command DTO and
            // not into a separate params type.
            var actionResult = JsonConvert.DeserializeObject<AssignAssigneeGroupToIssueCommand>(_params);

            await new IssueAssignGroupAndPersonService( context,serviceProvider, callingUserService, issueId).AssignAsync(actionResult);
        }

    }
}
