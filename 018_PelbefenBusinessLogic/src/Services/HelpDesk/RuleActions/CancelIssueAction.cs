/*
 * Cancels an issue as a rule action after checking that it is not already canceled, closed or
 * confirmed. Each of those states stops the action with a localized message, with the issue number
 * in the user's language substituted for {0}. Once the issue is loaded, the cancellation is
 * written with the calling user's ids and the rule id. Only when that write returns non-zero are
 * clients notified of the change and the rules for the CanceledIssue event run. A missing issue
 * raises HttpNotFoundException.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using SixLabors.ImageSharp.Processing;
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Common;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
	public class CancelIssueActionParams
    {
    }

    public class CancelIssueAction : IssueAction, IRuleAction
    {
        CancelIssueActionParams _params;
		private readonly ICallingUserService callingUserService;
		private readonly IStringLocalizer<SharedResource> localizer;
        private readonly IServiceProvider serviceProvider;

        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            return null;
        }

        public CancelIssueAction(Guid issueId,
            CancelIssueActionParams _params,
            DAOContext context,
            ICallingUserService callingUserService,
            IServiceProvider serviceProvider,
            Guid? ruleId = null, Guid? actionId = null, Guid? workflowNodeId = null) : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            // The localizer is taken from the service provider here rather than injected;
            // GetService returns null when it is not registered.
            localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
            this.serviceProvider = serviceProvider;
        }

        public async Task DoActionAsync()
        {
            // The three state checks run before the issue is loaded, in this order, and each
            // throws a plain Exception, so the first matching state is the one reported.
            if (await context.IssueRepository.IsIssueCanceled(issueId) == true)
            {
                string error = localizer["Issue with number [{0}] is already canceled!"].Value;
                string number = await context.IssueRepository.GetIssueNumber(issueId, context.UserLanguage);
                throw new Exception(string.Format(error, number));
            }

            if (await context.IssueRepository.IsIssueClosed(issueId) == true)
            {
                string error = localizer["Issue with number [{0}] is closed!"].Value;
                string number = await context.IssueRepository.GetIssueNumber(issueId, context.UserLanguage);
                throw new Exception(string.Format(error, number));
            }

            if (await context.IssueRepository.IsIssueConfirmed(issueId) == true)
            {
                string error = localizer["Issue with number [{0}] is already confirmed!"].Value;
                string number = await context.IssueRepository.GetIssueNumber(issueId, context.UserLanguage);
                throw new Exception(string.Format(error, number));
            }

            var getIssueResult = await context.IssueRepository.GetAsync(issueId);
            var issue = getIssueResult.Data.FirstOrDefault();


            if (issue != null){
                // Guid.Empty for either the user id or the identity id is passed as null, so an
                // empty id is stored as no id.
                if (await context.IssueRepository.EditIssueCanceled(issueId,
                    (callingUserService.UserId != Guid.Empty ? callingUserService.UserId : null), 
                    ( (callingUserService?.IdentityId == Guid.Empty) ? null : callingUserService?.IdentityId),
                    ruleId) != 0) {

                await this.serviceProvider.GetService<IItemChangeHubService>().NotiffyItemChanged(BusinessObjectType.Issue, issueId, ItemChangeType.Update);
                    // Runs the rules for the CanceledIssue event on the issue loaded above, after
                    // the change notification.
                    await new RulesInvoker(EventType.CanceledIssue, issue, context, serviceProvider).Invoke();
                }

            }            
            else
            {
                throw new Pelbefen.Shared.Exceptions.HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
            }
        }
    }
}
