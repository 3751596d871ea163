/*
 * Adds one or more user groups as observers of a help-desk issue on behalf of a rule, rule action
 * or workflow node. DoActionAsync loads the issue without tracking and takes the group ids from
 * one of three parameter sources. For each id it calls CreateRelation, commits, and raises
 * AssignedObserverGroupToIssue rules when that commit returns non-zero. CreateRelation skips
 * groups already observing the issue; otherwise it stages an IssueRelation in the ObserverGroup
 * context plus a history entry. If any commit returned a positive total, the issue is passed to
 * IssueUserAccessService.AddIssueToQueue once at the end.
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
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Three alternative ways to name the groups; DoActionAsync uses one source, checked in the
    /// order relation type, then list, then single id.
    /// </summary>
    public class AssignObserverGroupToIssueActionParams
    {
        public Guid? ObserverGroupId { get; set; }
        public List<Guid>? ObserverGroupIds { get; set; }
        public Guid? UserGroupRelatedToCIRelationTypeId { get; set; }
    }
    public class AssignObserverGroupToIssueAction : IssueAction, IRuleAction
    {
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        protected AssignObserverGroupToIssueActionParams _params { get; private set; }

        public AssignObserverGroupToIssueAction(
            Guid issueId,
            AssignObserverGroupToIssueActionParams _params,
            DAOContext context,
            ICallingUserService callingUserService,
            IServiceProvider serviceProvider,
            Guid? ruleId = null,
            Guid? actionId = null,
            Guid? workflowNodeId = null
            ) : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }

        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync() => null!;

        public async Task DoActionAsync()
        {
            // The detached issue is used for its Id and as the rule-event payload; if it is
            // missing, HttpNotFoundException is thrown before any change is made.
            var issue = (await context.IssueRepository.GetAsNoTrackingAsync(issueId)).Data.FirstOrDefault();
            if (issue is null)
            {
                throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
            }


            List<Guid> observerGroupIds = new List<Guid>();

            // A relation type id wins even when it resolves to Guid.Empty; in that case the list
            // stays empty and nothing is saved. ObserverGroupIds is used only when it is
            // non-empty, and ObserverGroupId is the last fallback.
            if (_params.UserGroupRelatedToCIRelationTypeId is not null)
            {
                Guid observerGroupId = await GetUserGroupIdRelatedToConfigurationItemsWithRelationType((Guid)_params.UserGroupRelatedToCIRelationTypeId);
                if (observerGroupId != Guid.Empty)
                    observerGroupIds.Add(observerGroupId);
            }
            else if (_params.ObserverGroupIds?.Any() ?? false)
            {
                observerGroupIds.AddRange(_params.ObserverGroupIds);
            }
            else if (_params.ObserverGroupId is not null)
            {
                observerGroupIds.Add((Guid)_params.ObserverGroupId);
            }

            // Committing per group means each group's rules run after its own relation is saved.
            // result sums the values each CommitAsync returns.
            int result = 0;
            foreach (var id in observerGroupIds)
            {
                await CreateRelation(issue.Id, id);
                var commitResult = await context.CommitAsync();

                if (commitResult != 0)
                    await new RulesInvoker(EventType.AssignedObserverGroupToIssue, issue, context, serviceProvider).Invoke();

                result += commitResult;
            }


            // The issue is queued once for the whole action, not per group, and only when the
            // summed commit results are positive.
            if (result > 0)
                await new IssueUserAccessService(context).AddIssueToQueue(issue.Id);
        }

        /// <summary>
        /// Stages changes without committing; the caller's CommitAsync saves the relation and its
        /// history row together.
        /// </summary>
        private async Task CreateRelation(Guid issueId, Guid observerGroupId)
        {
            // An existing observer link returns early, so repeating the same group adds no
            // duplicate and throws nothing.
            if (await context.IssueRelationRepository.ExistsIssueObserverGroupRelation(issueId, observerGroupId))
                return;

            // The context id is looked up by system code and stays nullable, matching
            // IssueRelationContextId.
            Guid? relationContextId = await context.IssueRelationContextRepository.GetRelationContextIdBySystemCode(IssueUserGroupRelationContextCode.ObserverGroup);

            IssueRelation issueRelation = new IssueRelation()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                IssueId = issueId,
                UserGroupId = observerGroupId,
                IssueRelationContextId = relationContextId,
                CreatedDate = DateTime.UtcNow
            };

            await context.IssueRelationRepository.AddAsync(issueRelation);

            var observerGroupName = await context.UserGroupRepository.GetUserGroupName(observerGroupId);

            // The history entry records a Create of the IssueObserverGroup attribute, with the
            // group id and name as the new value, plus the rule, action and workflow node ids.
            var issueHistory = await new IssueHistoryService(context, callingUserService).PrepareIssueHistoryDO(issueId, SystemAttributeCode.IssueObserverGroup, null, string.Empty, observerGroupId, observerGroupName, AttributeChangeType.Create, ruleActionId, ruleId, workflowNodeId);
            await context.IssueHistoryRepository.AddAsync(issueHistory);
        }
        /// <summary>
        /// Uses only the issue's first configuration item and the first matching group. With no
        /// item, Guid.Empty is passed as ciId; with no match, Guid.Empty is returned, and
        /// DoActionAsync skips it.
        /// </summary>
        private async Task<Guid> GetUserGroupIdRelatedToConfigurationItemsWithRelationType(Guid relationTypeId)
        {
            Guid ciId = (await context.IssueRepository.GetConfigurationItemIds(issueId)).FirstOrDefault();
            return (await context.CIRelationRepository.GetUserGroupIdsRelatedToConfigurationItemWithRelationType(ciId, relationTypeId)).FirstOrDefault();
        }
    }
}
