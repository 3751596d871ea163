/*
 * Replaces an issue's subject with rule-supplied text after resolving its placeholders. The change
 * is recorded with the caller's identity and the rule id. A missing issue throws
 * HttpNotFoundException before any substitution or write happens.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Helpers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Exceptions;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class UpdateIssueSubjectActionParams
    {
        public string Content { get; set; }
    }

    public class UpdateIssueSubjectAction : IssueAction, IRuleAction
    {
        private readonly ICallingUserService userService;
        protected UpdateIssueSubjectActionParams _params { get; private set; }
        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            return null;
        }

        public UpdateIssueSubjectAction(Guid issueId, UpdateIssueSubjectActionParams _params, DAOContext context, ICallingUserService userService,
            Guid? ruleId = null, Guid? actionId = null, Guid? workflowNodeId = null) : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            this._params = _params;
            this.userService = userService;
        }

        public async Task DoActionAsync()
        {
            // The existence check runs before placeholder substitution, so a missing issue fails
            // without resolving any fields.
            if (!await context.IssueRepository.Exists(issueId))
            {
                throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
            }
            // The resolved parameters replace the field, and the whole of Content becomes the new
            // subject.
            _params = await ReplacePlaceholderFields(_params, context.UserLanguage);
            await context.IssueRepository.EditIssueSubject(issueId, _params.Content, userService.IdentityId, ruleId);
        }
    }

}
