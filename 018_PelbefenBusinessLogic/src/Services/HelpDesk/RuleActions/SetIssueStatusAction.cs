/*
 * Rule action that moves an issue to the fixed status taken from SetIssueStatusActionParams.
 * DoActionAsync reads the issue and returns without changes when it already has that status.
 * Otherwise it writes the new status and commits. Only when that commit reports saved rows does it
 * go on: it records a history entry with the old and new status names, commits again, runs
 * RulesInvokerHelper.UpdatedIssueStatus and rebinds SLAs through SLABinder.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.SLAs;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetIssueStatusAction : IssueAction, IRuleAction
    {
        /// <summary>
        /// Target status, fixed at construction and compared with the stored status to decide
        /// whether anything is written.
        /// </summary>
        protected Guid issueStatusId { get; private set; }

        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;

        public bool IsQueuable { get; set; }
        public Task AddToQueueAsync()
        {
            return null;
        }

        public SetIssueStatusAction(Guid issueId, SetIssueStatusActionParams _params, 
            DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider, Guid? ruleId = null, Guid? actionId = null, Guid? workflowNodeId = null) : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            issueStatusId = _params.IssueStatusId;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }

        public async Task DoActionAsync()
        {
            var issueQuery = await context.IssueRepository.GetAsNoTrackingAsync(issueId);
            var issue = issueQuery.Data.FirstOrDefault();
            
            if (issue == null)
            {
                // A missing issue raises a not-found exception instead of being skipped, so the
                // caller receives the failure.
                throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
            }

            if (issue.IssueStatusId != issueStatusId)
            {
                // The previous status is captured before the assignment below overwrites it,
                // because the history entry needs both the old and new values.
                var oldStatus = issue.IssueStatusId;
                var statusChanged = issue.IssueStatusId != issueStatusId;

                // EDIT
                issue.IssueStatusId = issueStatusId;
                // The stored change goes through EditIssueStatus by issue id rather than through
                // the loaded issue object.
                await context.IssueRepository.EditIssueStatus(issue.Id, issueStatusId);
                
                var saveResult = await context.CommitAsync();

                // A zero result from CommitAsync means nothing was saved, and then no history,
                // rules or SLA binding follow.
                if (saveResult != 0)
                {
                    // Get current statuses
                    var statuses = (await context.IssueStatusRepository.GetAllAsync(new DataQuery().AddWith("Name.Entries"))).Data;

                    // Save to history
                    var history = await new IssueHistoryService(context, callingUserService).PrepareIssueHistoryDO(issue.Id, SystemAttributeCode.IssueStatus, oldStatus, statuses.FirstOrDefault(x => oldStatus != null && x.Id == oldStatus.Value)?.Name?.GetText(context.UserLanguage), issueStatusId, statuses.FirstOrDefault(x => x.Id == issueStatusId)?.Name?.GetText(context.UserLanguage), AttributeChangeType.Update, ruleActionId, ruleId, workflowNodeId);
                    // The history entry built above carries both status ids and their names in
                    // context.UserLanguage. A null old status, or an id not among the loaded
                    // statuses, gives a null name instead of an exception.
                    await context.IssueHistoryRepository.AddAsync(history);
                    // A second commit stores the history row separately from the status change.
                    await context.CommitAsync();

                    // Rules bound to a status update run only after both commits.
                    await RulesInvokerHelper.UpdatedIssueStatus(issue.Id, context, serviceProvider);


                    //-----------------------------------------------------------------------------------------------
                    // SLA stuff
                    //-----------------------------------------------------------------------------------------------
                    if (statusChanged)
                    {
                        // SLAs are rebound for the issue after the status-update rules above have
                        // run.
                        var slaBinder = new SLABinder(issue.Id, context, callingUserService, serviceProvider);
                        await slaBinder.Bind();
                    }
                }
            }
        }

    }
}
