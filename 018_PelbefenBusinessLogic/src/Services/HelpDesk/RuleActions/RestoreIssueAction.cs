/*
 * Restores a canceled issue through the rule engine. The issue must be canceled, not closed and
 * not yet confirmed; each failed check throws a localized message that carries the issue number.
 * The restore is recorded under the calling user, or with no author when there is none. When the
 * edit changes a row, listeners are told the issue changed and the rules for the RestoredIssue
 * event run on the loaded issue.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Carries no settings; the action reads nothing from it.
    /// </summary>
    public class RestoreIssueActionParams { }

    public class RestoreIssueAction : IssueAction, IRuleAction
    {
        private RestoreIssueActionParams _params;
        /// <summary>
        /// Restoring runs right away and is never queued.
        /// </summary>
        public bool IsQueuable { get; set; } = false;

        private readonly ICallingUserService? callingUserService;
        private readonly IStringLocalizer<SharedResource> localizer;
        private readonly IServiceProvider serviceProvider;

        public Task AddToQueueAsync()
        {
            // This method is not applicable for this action
            return null;
        }

        public RestoreIssueAction(Guid issueId, RestoreIssueActionParams _params, DAOContext context, ICallingUserService? callingUserService, IServiceProvider serviceProvider, Guid? ruleId = null, Guid? actionId = null, Guid? workflowNodeId = null) : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
            this.serviceProvider = serviceProvider;
        }

        public async Task DoActionAsync()
        {
            // The three checks run in a fixed order, so an issue that is not canceled reports that
            // fault even if it is also closed.
            if (!await context.IssueRepository.IsIssueCanceled(issueId))
            {
                var message = localizer["Issue with number [{0}] is not canceled!"].Value;
                var issueNumber = await context.IssueRepository.GetIssueNumber(issueId, context.UserLanguage);
                throw new Exception(string.Format(message, issueNumber));
            }

            if (await context.IssueRepository.IsIssueClosed(issueId))
            {
                var message = localizer["Issue with number [{0}] is closed!"].Value;
                var issueNumber = await context.IssueRepository.GetIssueNumber(issueId, context.UserLanguage);
                throw new Exception(string.Format(message, issueNumber));
            }

            if (await context.IssueRepository.IsIssueConfirmed(issueId))
            {
                var message = localizer["Issue with number [{0}] is already confirmed!"].Value;
                var issueNumber = await context.IssueRepository.GetIssueNumber(issueId, context.UserLanguage);
                throw new Exception(string.Format(message, issueNumber));
            }

            var dataResult = await context.IssueRepository.GetAsync(issueId);
            var issue = dataResult.Data.FirstOrDefault();

            if (issue != null)
            {
                // A missing service gives null on both sides of the test; null differs from
                // Guid.Empty, so the null UserId is chosen. An empty Guid also becomes null.
                Guid? authorPersonId = callingUserService?.UserId != Guid.Empty ? callingUserService?.UserId : null;
                Guid? authorIdentityId = callingUserService?.IdentityId != Guid.Empty ? callingUserService?.IdentityId : null;

                var affected = await context.IssueRepository.EditIssueRestored(issueId, authorPersonId, authorIdentityId, ruleId);
                // Zero affected rows means nothing changed, so no change notice is sent and no
                // rules are triggered.
                if (affected != 0)
                {
                    await serviceProvider.GetService<IItemChangeHubService>().NotiffyItemChanged(BusinessObjectType.Issue, issueId, ItemChangeType.Update);

                    // Rules for the RestoredIssue event run on the issue as loaded before the
                    // edit.
                    RulesInvoker rulesInvoker = new RulesInvoker(EventType.RestoredIssue, issue, context, serviceProvider);
                    await rulesInvoker.Invoke();
                }
            }
            else
            {
                // Reached only when the issue passed the state checks but could not be loaded.
                throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
            }
        }
    }
}
