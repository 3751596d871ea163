/*
 * Changes an issue's reporter organization to the organization given in the params, which may be
 * null to clear it. The action throws when the issue is missing and does nothing when both the
 * current and the new organization are empty. After the change is committed, it records one
 * history entry whose change type depends on which side has an organization. It then runs
 * SLABinder.Bind for the issue.
 */
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.SLAs;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetIssueReporterOrganizationActionParams
    {
        public Guid? OrganizationId { get; set; }
    }

    public class SetIssueReporterOrganizationAction : IssueAction, IRuleAction
    {
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        private readonly bool triggerRuleEvent;
        protected SetIssueReporterOrganizationActionParams _params { get; private set; }
        public bool IsQueuable { get; set; } = false;
        public Task AddToQueueAsync()
        {
            return null;
        }
        /// <summary>
        /// The optional action, rule and workflow node ids default to null and are passed to the
        /// base for use in history entries.
        /// </summary>
        public SetIssueReporterOrganizationAction(Guid issueId, SetIssueReporterOrganizationActionParams _params, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider, Guid? actionId = null, Guid? ruleId = null, Guid? workflowNodeId = null)
            : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }

        public async Task DoActionAsync()
        {
            // The no-tracking read supplies the current organization id before the edit.
            var issueQuery = await context.IssueRepository.GetAsNoTrackingAsync(issueId);
            var issue = issueQuery.Data.FirstOrDefault();
            if (issue == null)
            {
                throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
            }
            // Clearing an organization that is already empty is skipped entirely.
            if (issue.ReporterOrganizationId == null && _params.OrganizationId == null)
            {
                return;
            }
            Domain.Entities.Organizations.Organization oldOrganization = null;
            Domain.Entities.Organizations.Organization newOrganization = null;

            // Both organizations are loaded only to get their names and ids for history. A lookup
            // that finds nothing leaves the variable null.
            if (issue.ReporterOrganizationId != null)
            {
                var oldOrganizationQuery = await context.OrganizationsRepository.GetAsync(issue.ReporterOrganizationId.Value);
                oldOrganization = oldOrganizationQuery.Data.FirstOrDefault();
            }
            if (_params.OrganizationId != null)
            {
                var newOrganizationQuery = await context.OrganizationsRepository.GetAsync(_params.OrganizationId.Value);
                newOrganization = newOrganizationQuery.Data.FirstOrDefault();
            }

            // The edit goes through the repository by issue id rather than through the no-tracking
            // entity.
            await context.IssueRepository.EditIssueReporterOrganization(issueId, _params.OrganizationId);
            var result = await context.CommitAsync();
            // A commit result of zero skips both the history entry and the SLA binding.
            if (result != 0)
            {
                var historyItem = await new IssueHistoryService(context, this.callingUserService)
                    .PrepareIssueHistoryDO(issue.Id,
                                    SystemAttributeCode.IssueReporterOrganization,
                                    oldOrganization?.Id,
                                    oldOrganization?.Name ?? "",
                                    newOrganization?.Id,
                                    newOrganization?.Name ?? "",
                                    oldOrganization != null && newOrganization != null
                                        ? AttributeChangeType.Update
                                        : oldOrganization == null
                                        ? AttributeChangeType.Create
                                        : AttributeChangeType.Delete,
                                    actionId: ruleActionId, ruleId: ruleId, workflowNodeId: workflowNodeId);


                await context.IssueHistoryRepository.AddAsync(historyItem);
                await context.CommitAsync();
                // SLA binding runs after the history entry is committed.
                var slaBinder = new SLABinder(issue.Id, context, callingUserService, serviceProvider);
                await slaBinder.Bind();
            }
        }
    }
}
