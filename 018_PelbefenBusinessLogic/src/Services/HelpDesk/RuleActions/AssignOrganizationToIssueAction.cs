/*
 * Links one organization to a help-desk issue on behalf of a rule, rule action or workflow node.
 * DoActionAsync loads the issue without tracking and resolves the relation context, either the one
 * given or the consumer context. It throws if the organization is already linked, then stages an
 * IssueRelation and an IssueHistory entry and commits them together. Only when the commit returns
 * a positive value does it queue the issue with IssueUserAccessService and raise
 * AssignedServiceCompanyToIssue rules.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class AssignOrganizationToIssueActionParams
    {
        public Guid OrganizationId { get; set; }
        public Guid? RelationContextId { get; set; }
    }
    public class AssignOrganizationToIssueAction : IssueAction, IRuleAction
    {
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        protected AssignOrganizationToIssueActionParams _params { get; private set; }
        public bool IsQueuable { get; set; }

        /// <summary>
        /// Completes at once without doing anything.
        /// </summary>
        public Task AddToQueueAsync() => Task.CompletedTask;

        public AssignOrganizationToIssueAction(Guid issueId, AssignOrganizationToIssueActionParams _params,
            DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider,
            Guid? ruleId = null, Guid? actionId = null, Guid? workflowNodeId = null) : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }

        public async Task DoActionAsync()
        {
            // If the issue is missing, HttpNotFoundException is thrown before anything is staged.
            var issue = (await context.IssueRepository.GetAsNoTrackingAsync(issueId)).Data.FirstOrDefault();
            if (issue is null)
            {
                throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
            }

            // A null RelationContextId falls back to the Id of the consumer relation context.
            Guid relationContextId = _params.RelationContextId ?? (await context.IssueRelationContextRepository.GetConsumerRelationContext())!.Id;

            // Here an existing link is an error, not a silent skip; the repository takes the
            // organization id first, then the issue id.
            if (await context.IssueRelationRepository.ExistsIssueOrganizationRelation(_params.OrganizationId, issueId))
                throw new Exception($"Relation already exists!");


            IssueRelation issueRelation = new IssueRelation()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                IssueId = issueId,
                OrganizationId = _params.OrganizationId,
                IssueRelationContextId = relationContextId,
                CreatedDate = DateTime.UtcNow
            };

            await context.IssueRelationRepository.AddAsync(issueRelation);

            var organizationName = await context.OrganizationsRepository.GetOrganizationName(_params.OrganizationId);

            // The history entry records a Create of the IssueOrganization attribute, with the
            // organization id and name as the new value.
            var issueHistory = await new IssueHistoryService(context, callingUserService).PrepareIssueHistoryDO(issueId, SystemAttributeCode.IssueOrganization, null, string.Empty, _params.OrganizationId, organizationName, AttributeChangeType.Create, ruleActionId, ruleId, workflowNodeId);
            await context.IssueHistoryRepository.AddAsync(issueHistory);

            // Saves the relation and its history entry in one commit.
            var commitResult = await context.CommitAsync();

            // The issue is queued before the rules run, and the rule event carries the detached
            // issue loaded at the start.
            if (commitResult > 0)
            {
                await new IssueUserAccessService(context).AddIssueToQueue(issue.Id);
                await new RulesInvoker(EventType.AssignedServiceCompanyToIssue, issue, context, serviceProvider).Invoke();
            }
        }
    }
}
