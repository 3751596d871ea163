/*
 * Reverses the confirmation of an issue and notifies listeners that it changed. The issue must
 * currently be confirmed; otherwise the action throws with a localized message that contains the
 * issue number. The edit records the calling user's ids and the triggering rule id. Only after the
 * edit completes is the change pushed through the item change hub service. The action cannot be
 * queued.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class UnconfirmIssueAction : IssueAction, IRuleAction
    {
        private readonly ICallingUserService callingUserService;
        private readonly IStringLocalizer<SharedResource> localizer;
        private readonly IServiceProvider serviceProvider;
        public UnconfirmIssueAction(Guid issueId, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider,
            Guid? ruleId = null, Guid? actionId = null, Guid? workflowNodeId = null) : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            this.callingUserService = callingUserService;
            localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>()!;
            this.serviceProvider = serviceProvider;
        }

        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            throw new NotSupportedException();
        }

        public async Task DoActionAsync()
        {
            if (!await context.IssueRepository.IsIssueConfirmed(issueId))
            {
                // The localized template keeps a {0} slot, which string.Format fills with the
                // issue number fetched in the user's language.
                var message = localizer["Issue with number [{0}] is not confirmed!"].Value;
                var issueNumber = await context.IssueRepository.GetIssueNumber(issueId, context.UserLanguage);
                throw new Exception(string.Format(message, issueNumber));
            }

            // When no calling user service is present, both user ids are passed as null.
            await context.IssueRepository.EditIssueUnconfirmed(issueId, callingUserService?.UserId, callingUserService?.IdentityId, ruleId);
            // Sent after the edit, so listeners that reload the issue see its unconfirmed state.
            await serviceProvider.GetService<IItemChangeHubService>()!.NotiffyItemChanged(BusinessObjectType.Issue, issueId, ItemChangeType.Update);
        }
    }
}
