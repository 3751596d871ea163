/*
 * Applies a configured knowledge base status to the posts linked as solutions to an issue. The
 * scope value in the params selects either every solution post of the issue or only the last
 * assigned one. Each selected post is then updated in turn by
 * SetKnowledgeBasePostArticleStatusAction, which shares this action's data context, calling user
 * service and service provider. Queuing is not supported, so the work runs only through
 * DoActionAsync.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetIssueRelatedKnowledgeBasePostStatusAction : IssueAction, IRuleAction
    {
        SetIssueRelatedKnowledgeBasePostStatusActionParams _params;
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        public bool IsQueuable { get; set; }

        /// <summary>
        /// The params carry the scope as an int, so DoActionAsync compares it against these members
        /// cast to int: All is 0 and LastAssigned is 1.
        /// </summary>
        public enum KnowledgeBasePostsScope
        {
            All,
            LastAssigned
        }
        public SetIssueRelatedKnowledgeBasePostStatusAction(Guid issueId, SetIssueRelatedKnowledgeBasePostStatusActionParams _params, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider) : base(issueId, context)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }

        public Task AddToQueueAsync()
        {
            // Callers must run this action through DoActionAsync.
            throw new NotSupportedException();
        }

        public async Task DoActionAsync()
        {
            List<Guid> postIdsToStatusUpdate = new List<Guid>();
            // A scope value other than 0 or 1 leaves the list empty, so the method returns without
            // changes.
            if (_params.KnowledgeBasePostsScope == (int)KnowledgeBasePostsScope.All)
            {
                postIdsToStatusUpdate = await context.IssueRepository.GetSolutionIds(issueId);
            }
            else if (_params.KnowledgeBasePostsScope == (int)KnowledgeBasePostsScope.LastAssigned)
            {
                // The list stays empty when the issue has no last assigned solution.
                var lastAssignedSolution = await context.IssueRepository.GetLastAssignedSolutionId(issueId);
                if (lastAssignedSolution.HasValue)
                {
                    postIdsToStatusUpdate.Add(lastAssignedSolution.Value);
                }
            }
            // The null check covers the repository result from the All branch. An empty list means
            // there is nothing to update.
            if (postIdsToStatusUpdate == null || postIdsToStatusUpdate.Count <= 0)
            {
                return;
            }
            foreach (var id in postIdsToStatusUpdate)
            {
                // KnowledgeBasePostStatusId must be set whenever posts are found, because
                // Nullable.Value throws otherwise. Posts are awaited one after another on the
                // shared context, not in parallel.
                var attributeUpdator = new SetKnowledgeBasePostArticleStatusAction(id, callingUserService, serviceProvider, new SetKnowledgeBasePostArticleStatusParams()
                {
                    StatusId = _params.KnowledgeBasePostStatusId.Value,
                }, context);
                await attributeUpdator.DoActionAsync();
            }
        }
    }
}
