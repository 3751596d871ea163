/*
 * Adds a comment to an issue as a rule action. DoActionAsync may first append the issue's own
 * attachments to the comment params. It then fills placeholder fields in the params for the
 * context's user language, checks that the issue exists and reads its type. It hands the params
 * and type to an IssueCommentService built with the rule, action and workflow node ids, which adds
 * the comment. The resolved params replace the stored ones, so anything that reads _params
 * afterwards sees the resolved values.
 */
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class AddCommentToIssueActionParams
    {
        public string Contents { get; set; } = null;
        public string Author { get; set; }
        public Guid? PersonId { get; set; }

        public Guid? KnowledgeBasePostId { get; set; }

        public bool IsInternalEntry { get; set; } = false;
        public Guid? IssueStatusId { get; set; }
        public Guid? IssueCommentTypeId { get; set; }
        public Guid? IssuePriorityId { get; set; }
        [SkipOnActionCopy]
        public string RecipientMails { get; set; }
        [SkipOnActionCopy]
        public string RecipientMailsCc { get; set; }
        [SkipOnActionCopy]
        public string RecipientMailsBcc { get; set; }
        [SkipOnActionCopy]
        public string RecipientMailSubject { get; set; }
        [SkipOnActionCopy]
        public List<IssueCommentAttachment> Attachments { get; set; }
        [SkipOnActionCopy]
        public int? IncludeAttachments { get; set; } = null;
        //Jira
        [SkipOnActionCopy]
        public string JiraCommentId { get; set; } = null;
    }

    public class AddCommentToIssueAction :
        IssueAction,
        IRuleAction
    {
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;

        protected new AddCommentToIssueActionParams? _params { get; private set; }

        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            return null;
        }

        public AddCommentToIssueAction(
            Guid issueId,
            AddCommentToIssueActionParams _params,
            DAOContext context,
            IServiceProvider serviceProvider,
            Guid? ruleId = null,
            Guid? actionId = null,
            Guid? workflowNodeId = null
        ) : base(
            issueId,
            actionId,
            ruleId,
            workflowNodeId,
            context
        )
        {
            this._params = _params;
            // Resolved from the provider once, at construction, and later passed to each
            // IssueCommentService this action creates.
            this.callingUserService = serviceProvider.GetService<ICallingUserService>()!;
            this.serviceProvider = serviceProvider;
        }

        public async Task DoActionAsync()
        {
            #region Include Attachments From Issue
            if (_params.IncludeAttachments != null)
            {
                if (_params.IncludeAttachments == 2)
                {
                    // Issue attachment ids are appended after any attachments already in the
                    // params; for example, two given plus three on the issue gives five entries,
                    // and duplicates are not filtered.
                    var attachmentIdsFromIssue = await context.IssueRepository.GetAttachmentIds(issueId);
                    foreach (var attachmentIdFromIssue in attachmentIdsFromIssue)
                    {
                        // The list is created only when the issue has at least one attachment, so
                        // if there are none, Attachments can stay null.
                        _params.Attachments ??= [];
                        _params.Attachments.Add(new IssueCommentAttachment()
                        {
                            FileResourceId = attachmentIdFromIssue
                        });
                    }
                }
            }
            #endregion

            // Placeholders are filled after the attachment step and before the comment is saved,
            // so the service receives the final text.
            _params = await this.ReplacePlaceholderFields(_params, context.UserLanguage);

            // Checked before the type lookup and comment creation; a missing issue ends the action
            // with a not-found exception, and no comment is added.
            if (!await context.IssueRepository.ExistsIssue(issueId))
            {
                throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
            }

            var issueTypeId = await context.IssueRepository.GetIssueTypeId(issueId);

            var service = new IssueCommentService(issueId, context, callingUserService, serviceProvider, ruleId, ruleActionId, workflowNodeId);
            await service.AddComment(_params, issueTypeId);
        }


    }
}
