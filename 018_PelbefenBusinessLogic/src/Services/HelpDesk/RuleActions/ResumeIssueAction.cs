/*
 * Resumes a closed issue through the rule engine. The issue must be closed and not yet confirmed;
 * otherwise a localized message with the issue number is thrown. By default the resume is recorded
 * under the calling user, but with ResumeAuthor set to 0 it is recorded under whoever wrote the
 * issue's last comment. When the edit changes a row, listeners are told the issue changed and the
 * rules for the ResumedIssue event run on the loaded issue.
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
    public class ResumeIssueActionParams
    {
        /// <summary>
        /// 0 is last issue author, 1 is calling user.
        /// </summary>
        public int? ResumeAuthor { get; set; }
    }

    public class ResumeIssueAction : IssueAction, IRuleAction
    {
        private ResumeIssueActionParams _params;
        /// <summary>
        /// Resuming runs right away and is never queued.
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

        public ResumeIssueAction(Guid issueId, ResumeIssueActionParams _params, DAOContext context, ICallingUserService? callingUserService, IServiceProvider serviceProvider, Guid? ruleId = null, Guid? actionId = null, Guid? workflowNodeId=null) : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
            this.serviceProvider = serviceProvider;
        }

        public async Task DoActionAsync()
        {
            // Only closed issues can be resumed; an issue that is also confirmed is refused by the
            // next check.
            if (!await context.IssueRepository.IsIssueClosed(issueId))
            {
                var message = localizer["Issue with number [{0}] is not closed!"].Value;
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
                // A missing calling-user service or an empty Guid both give null, so the edit can
                // be recorded with no author.
                Guid? authorPersonId = callingUserService?.UserId != Guid.Empty ? callingUserService?.UserId : null;
                Guid? authorIdentityId = callingUserService?.IdentityId != Guid.Empty ? callingUserService?.IdentityId : null;

                if (_params.ResumeAuthor.HasValue)
                {
                    // Only 0 changes the author; 1, any other value or null keep the calling user.
                    if (_params.ResumeAuthor == 0)
                    {
                        // When the issue has no comment the identity becomes null, but the person
                        // id set above from the calling user is kept.
                        authorIdentityId = await context.IssueCommentRepository.GetLastIssueCommentIdentityId(issueId);
                        if (authorIdentityId.HasValue)
                        {
                            // The person is looked up from the comment's identity, so both
                            // recorded ids refer to the same commenter.
                            authorPersonId = await context.PersonDAORepository.GetPersonIdByIdentity(authorIdentityId.Value);
                        }
                    }
                }

                var affected = await context.IssueRepository.EditIssueResumed(issueId, authorPersonId, authorIdentityId, ruleId);
                // Zero affected rows means nothing changed, so no change notice is sent and no
                // rules are triggered.
                if (affected != 0)
                {
                    await serviceProvider.GetService<IItemChangeHubService>().NotiffyItemChanged(BusinessObjectType.Issue, issueId, ItemChangeType.Update);

                    // Rules for the ResumedIssue event run on the issue as loaded before the edit.
                    RulesInvoker rulesInvoker = new RulesInvoker(EventType.ResumedIssue, issue, context, serviceProvider);
                    await rulesInvoker.Invoke();
                }
            }
            else
            {
                throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
            }
        }
    }
}
