/*
 * Increments a knowledge base post's view counter for a caller who may see the post. Visibility is
 * decided the same way as when reading the post: the caller's conditional group ids and the
 * knowledge base access level go to the repository lookup. An empty result means Forbidden, and no
 * increment happens. Otherwise the value that IncrementViewsCount gives back is wrapped in a
 * KnowledgeBasePostViewsCountDto.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePost.CommandHandlers
{
    public class IncrementKnowledgebasePostViewsCountCommandHandler : IRequestHandler<IncrementKnowledgebasePostViewsCountCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUser;
        private readonly UserConditionalGroupService conditionalGroupService;

        public IncrementKnowledgebasePostViewsCountCommandHandler(DAOContext context, ICallingUserService callingUser, UserConditionalGroupService conditionalGroupService)
        {
            this.context = context;
            this.callingUser = callingUser;
            this.conditionalGroupService = conditionalGroupService;
        }

        public async Task<ICommandResult> Handle(IncrementKnowledgebasePostViewsCountCommand request, CancellationToken cancellationToken)
        {
            // The caller must have an identity id. If it is null, reading Value throws instead of
            // producing a result.
            var userGroups = await context.UserConcreteGroupRepository.GetAllByUserIdentityAsync(callingUser.IdentityId!.Value);
            var userGroupIds = userGroups.Data.Where(x => x.UserConditionalGroupId.HasValue).Select(x => x.UserConditionalGroupId!.Value).ToList();

            var knowledgeBaseDataAccessLevel = await conditionalGroupService.GetKnowledgeBaseDataAccessLevel();
            var result = await context.KnowledgeBasePostRepository.GetAsync(request.PostId, callingUser.UserId, userGroupIds, knowledgeBaseDataAccessLevel, new DataQuery());
            if (result.Data == null || !result.Data.Any())
                return new CommandResult(Utilities.ResultStatus.Forbidden);

            // The increment runs only after the visibility check has passed. Its value is wrapped
            // in a DTO and then in a DataAccessResult.
            return new CommandResult(new DataAccessResult<KnowledgeBasePostViewsCountDto>(new KnowledgeBasePostViewsCountDto( await context.KnowledgeBasePostRepository.IncrementViewsCount(request.PostId))));
        }
    }
}
