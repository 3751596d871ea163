/*
 * Moves an issue to another mailbox configuration as a rule action. DoActionAsync remembers the
 * old configuration id and saves the new one. Only if that commit reports changed rows does it
 * look up both configuration names and store a history entry with the old and new ids and names. A
 * missing issue raises HttpNotFoundException, and no rules are invoked here.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetIssueMailboxConfigurationActionParams
    {
        public Guid MailboxConfigurationId { get; set; }
        public SetIssueMailboxConfigurationActionParams() { }
        public SetIssueMailboxConfigurationActionParams(Guid mailboxConfigurationId)
        {
            MailboxConfigurationId = mailboxConfigurationId;
        }
    }

    public class SetIssueMailboxConfigurationAction : IssueAction, IRuleAction
    {
        private readonly ICallingUserService userService;

        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync() => null;

        public SetIssueMailboxConfigurationAction(
            Guid issueId, 
            SetIssueMailboxConfigurationActionParams _params, 
            DAOContext context,
            ICallingUserService userService,
            Guid? ruleId = null, 
            Guid? actionId = null, 
            Guid? workflowNodeId = null)
            : base(issueId, actionId, ruleId, workflowNodeId, context) 
        {
            // The id is a value copied out of the payload, so later changes to the params object
            // do not affect this action.
            this.mailboxConfigurationId = _params.MailboxConfigurationId;
            this.userService = userService;
        }

        protected Guid mailboxConfigurationId { get; private set; }

        public async Task DoActionAsync()
        {
            var issueResult = await context.IssueRepository.GetAsync(issueId);
            var issue = issueResult.Data.FirstOrDefault();
            if (issue != null)
            {
                // Captured before the assignment below, because the history entry needs the
                // previous id.
                var oldMailboxConfigurationId = issue.MailBoxConfigurationId;
                issue.MailBoxConfigurationId = mailboxConfigurationId;
                // Edit
                await context.IssueRepository.EditAsync(issue);
                // Commit
                if (await context.CommitAsync() != 0)
                {
                    // Reached only when the commit changed rows, so an unchanged issue gets no
                    // history. All configurations are read without tracking and searched in
                    // memory; an id with no match gives a null name in the history text.
                    var mailboxConfigurations = (await context.MailboxConfiguration.GetAllAsNoTrackingAsync()).Data;
                    var issueHistoryService = new IssueHistoryService(context, userService);
                    var issueHistory = await issueHistoryService.PrepareIssueHistoryDO(
                        issue.Id,
                        SystemAttributeCode.IssueMailboxConfiguration,
                        oldId: oldMailboxConfigurationId,
                        oldText: mailboxConfigurations.FirstOrDefault(x => x.Id == oldMailboxConfigurationId)?.Name,
                        newId: mailboxConfigurationId,
                        newText: mailboxConfigurations.FirstOrDefault(x => x.Id == mailboxConfigurationId)?.Name,
                        changeType: AttributeChangeType.Update,
                        actionId: this.ruleActionId,
                        ruleId: this.ruleId,
                        workflowNodeId: this.workflowNodeId);
                    // The history entry is saved in a second commit, after the issue change itself
                    // has been committed.
                    await context.IssueHistoryRepository.AddAsync(issueHistory);
                    await context.CommitAsync();
                }
            }
            else
            {
                throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
            }
        }
    }
}
