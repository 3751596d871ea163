/*
 * Rule action that sets an issue's type and handles two situations. The create path applies when
 * the id is empty or no stored issue has that id. It sets the type on the in-memory Issue given to
 * the first constructor and generates that issue's auto number through IssueBuilder. The edit path
 * applies otherwise and edits the stored issue's type by id, recording the calling identity and
 * the rule id.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetIssueTypeActionParams
    {
        public Guid IssueTypeId { get; set; }
        public SetIssueTypeActionParams()
        {
            
        }
        public SetIssueTypeActionParams(Guid issueTypeId)
        {
            IssueTypeId = issueTypeId;
        }
    }

    public class SetIssueTypeAction : IssueAction, IRuleAction
    {
        protected Issue issue { get; private set; }
        protected Guid issueTypeId { get; private set; }
        private readonly ICallingUserService userService;
        public bool IsQueuable { get; set; }
        /// <summary>
        /// Used when the issue may not yet exist in storage. Only this constructor sets the issue
        /// field that the create path of DoActionAsync writes to.
        /// </summary>
        public SetIssueTypeAction(Issue issue, SetIssueTypeActionParams _params, DAOContext context, ICallingUserService userService, Guid? ruleId = null, Guid? actionId = null, Guid? workflowNodeId = null) : base(issue.Id, actionId, ruleId, workflowNodeId, context)
        {
            this.issue = issue;
            issueTypeId = _params.IssueTypeId;
            this.userService = userService;
        }

        /// <summary>
        /// Id-only form for issues already stored. The issue field stays unset here, so the create
        /// path needs the other constructor.
        /// </summary>
        public SetIssueTypeAction(Guid issueId, SetIssueTypeActionParams _params, DAOContext context, ICallingUserService userService, Guid? ruleId = null, Guid? actionId = null, Guid? workflowNodeId = null) : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            issueTypeId = _params.IssueTypeId;
            this.userService = userService;
        }

        public Task AddToQueueAsync()
        {
            return null;
        }

        public async Task DoActionAsync()
        {
            // Rules - trigger create
            if (issueId == default || !(await context.IssueRepository.ExistsIssue(issueId)))
            {
                issue.IssueTypeId = issueTypeId;
                await new IssueBuilder(context, userService).GenerateIssueAutoNumber(issue);

                // Nothing is stored on this path; the type and auto number live only on the
                // in-memory issue object.
                return;
            }

            // Trigger edit
            await context.IssueRepository.EditIssueType(issueId, issueTypeId, userService.IdentityId, ruleId);
        }
    }
}
