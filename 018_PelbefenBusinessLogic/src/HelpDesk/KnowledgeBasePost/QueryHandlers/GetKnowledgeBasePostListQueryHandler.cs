/*
 * Lists knowledge base posts in one of several modes, chosen by which fields of the query are set.
 * It first loads the caller's concrete groups to collect their conditional group ids and resolves
 * the knowledge base access levels. It then takes the first branch that matches: posts linked to
 * an issue, posts for a given post id, posts of a base with no category filter, posts of a
 * category, or the latest posts across bases. If none matches, it falls back to a general list.
 * Only the issue branch checks data permissions, and it returns Forbidden when the caller cannot
 * read that issue.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePost.QueryHandlers {
    public class GetKnowledgeBasePostListQueryHandler : GetListQueryHandler<GetKnowledgeBasePostListQuery, Domain.Entities.HelpDesk.KnowledgeBasePost> {
        private readonly ICallingUserService callingUser;
        private readonly UserConditionalGroupService conditionalGroupService;
        private readonly DataPermissionService dataPermissionService;

        public GetKnowledgeBasePostListQueryHandler(DAOContext context, ICallingUserService callingUser, UserConditionalGroupService conditionalGroupService, IMapper mapper,
            DataPermissionService dataPermissionService) : 
            base(context, mapper) {
            this.callingUser = callingUser;
            this.conditionalGroupService = conditionalGroupService;
            this.dataPermissionService = dataPermissionService;
        }

        protected override IReadDAORepository<Pelbefen.Domain.Entities.HelpDesk.KnowledgeBasePost> GetReadDAORepository() {
            return _context.KnowledgeBasePostRepository;
        }

        public override async Task<ICommandResult> Handle(GetKnowledgeBasePostListQuery request, CancellationToken cancellationToken) {
            
            // The caller's identity id must be present, or .Value throws an
            // InvalidOperationException before any branch runs.
            var groups = await _context.UserConcreteGroupRepository.GetAllByUserIdentityAsync(callingUser.IdentityId!.Value, null);

            // Concrete groups without a conditional group id are skipped. For example, a user in
            // group A with conditional id 5 and group B with none ends up with userGroupIds = [5].
            var userGroupIds = groups.Data.Where(x => x.UserConditionalGroupId.HasValue).Select(x => x.UserConditionalGroupId!.Value).ToList();
            
            var levels = await conditionalGroupService.GetKnowledgeBaseDataAccessLevel();

            DataAccessResult<KnowledgeBasePostSummaryDto>? command = null;
            // Branch order decides the outcome. A request with both AssignedToIssueId and
            // KnowledgeBaseId set is served only by the issue branch, and its other filters are
            // never consulted.
            if (request.AssignedToIssueId != null)
            {
                // The issue must be readable by the caller; otherwise the handler returns
                // Forbidden without querying any posts.
                if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.AssignedToIssueId!.Value, AccessLevel.Read))
                    return new CommandResult(Utilities.ResultStatus.Forbidden);

                // A fresh DataQuery is passed here, so the request's own query settings are not
                // forwarded, and the access levels are not passed either.
                command = await _context.KnowledgeBasePostRepository.GetAllRelatedToIssue(request.AssignedToIssueId.Value,
                    new DataQuery());
            }
            else if (request.KnowledgeBasePostId != null)
            {
                // The post-id branch forwards the request as the query, but passes no user, group
                // or level filter.
                command = await _context.KnowledgeBasePostRepository.GetAllForKnowledgeBasePostId(
                    request.KnowledgeBasePostId.Value,
                    request);
            }
            else if (request.KnowledgeBaseId != null && request.KnowledgeBaseCategoryId == null)
            {
                // This branch is reached only when KnowledgeBaseId is set and
                // KnowledgeBaseCategoryId is null. Here the request's WithNoCategory value is
                // passed through.
                command = await _context.KnowledgeBasePostRepository.GetAllAsync(callingUser.UserId, userGroupIds, request.KnowledgeBaseId,
                    null, request.SearchText, request.WithNoCategory, request.WithSubCategoryPosts, levels, request);

            }else if (request.KnowledgeBaseCategoryId != null)
            {
                // When a category id is given, WithNoCategory is forced to false, and
                // KnowledgeBaseId is still passed along whether or not it is set.
                command = await _context.KnowledgeBasePostRepository.GetAllAsync(callingUser.UserId, userGroupIds, request.KnowledgeBaseId,
                    request.KnowledgeBaseCategoryId!.Value, request.SearchText, false, request.WithSubCategoryPosts, levels, request);
            }
            else if (request.LastCreatedInBase == true)
            {
                // This branch returns the latest posts across bases, filtered by the access levels
                // and the request only.
                command = await _context.KnowledgeBasePostRepository.GetLastPostsBasesAsync(levels, request);
            }
            else
            {
                // In this fallback, KnowledgeBaseId is necessarily null, because a set base id
                // with no category is already caught by the earlier branch. The call is otherwise
                // identical to that branch.
                command = await _context.KnowledgeBasePostRepository.GetAllAsync(callingUser.UserId, userGroupIds, request.KnowledgeBaseId,
                    null, request.SearchText, request.WithNoCategory, request.WithSubCategoryPosts, levels, request);
            }

            // The repository's summary DTOs are returned as they come, with no further mapping.
            return new CommandResult(command);
        }
    }
}
