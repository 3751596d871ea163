/*
 * Sets or clears an issue's due date as a rule action. DoActionAsync loads the issue, builds a
 * history record of the old and new due dates, and saves the new date. Only when that commit
 * changes rows does it store the history and fire the UpdatedIssueDueDate rules. A missing issue
 * raises HttpNotFoundException and nothing is written.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Payload for the action; a null DueDate clears the issue's due date.
    /// </summary>
    public class SetIssueDueDateActionParams
    {
        public DateTime? DueDate {  get; set; }

        public SetIssueDueDateActionParams() { }

        public SetIssueDueDateActionParams(DateTime? dueDate)
        {
            DueDate = dueDate;
        }
    }
    public class SetIssueDueDateAction : IssueAction, IRuleAction
    {
        private readonly ICallingUserService _callingUserService;
        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// Target due date, copied from the payload at construction; null means the due date is
        /// removed.
        /// </summary>
        protected DateTime? issueDueDate { get; private set; }

        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync() => null;

        /// <summary>
        /// The optional rule, action and workflow-node ids go to the base constructor.
        /// DoActionAsync later reads ruleId, ruleActionId and workflowNodeId back from the base
        /// class for the history entry.
        /// </summary>
        public SetIssueDueDateAction(
            Guid issueId, 
            SetIssueDueDateActionParams _params, 
            DAOContext context,
            ICallingUserService callingUserService,
            IServiceProvider serviceProvider,
            Guid? ruleId = null,
            Guid? actionId = null,
            Guid? workflowNodeId = null)
            : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            issueDueDate = _params.DueDate;
            _callingUserService = callingUserService;
            _serviceProvider = serviceProvider;
        }

        public async Task DoActionAsync()
        {
            var issueResult = await context.IssueRepository.GetAsync(issueId);
            var issue = issueResult.Data.FirstOrDefault();

            if (issue != null)
            {
                var dataQueryUrgency = new DataQuery()
                    .AddWith("Name.Entries");

                var urgency = await context.IssueUrgencyRepository.GetAllAsync(dataQueryUrgency);

                var urgencyName = urgency.Data;

                var issueHistoryService = new IssueHistoryService(context, _callingUserService);
                // The history is prepared before the assignment below overwrites DueDate, so
                // oldText still holds the previous value. Dates use the "g" pattern and a null
                // date becomes "-", so clearing a due date records the new text as "-".
                var issueHistory = await issueHistoryService.PrepareIssueHistoryDO(
                    issue.Id,
                    SystemAttributeCode.IssueDueDate,
                    oldId: null,
                    oldText: issue.DueDate?.ToString("g") ?? "-",
                    newId: null,
                    newText: issueDueDate?.ToString("g") ?? "-",
                    changeType: AttributeChangeType.Update,
                    actionId: this.ruleActionId,
                    ruleId: this.ruleId,
                    workflowNodeId: this.workflowNodeId);

                issue.DueDate = issueDueDate;
                await context.IssueRepository.EditAsync(issue);
                // A zero row count means nothing was saved, so no history is written and no rules
                // run. The history entry is committed separately, after the edit.
                if (await context.CommitAsync() != 0)
                {
                    await context.IssueHistoryRepository.AddAsync(issueHistory);
                    await context.CommitAsync();

                    // Invoke Rules
                    var rulesInvoker = new RulesInvoker(EventType.UpdatedIssueDueDate, issue, context, _serviceProvider);
                    // The rules receive the in-memory issue, which already carries the new due
                    // date.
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
