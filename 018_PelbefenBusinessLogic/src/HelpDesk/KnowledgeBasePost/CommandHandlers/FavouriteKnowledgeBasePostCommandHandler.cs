/*
 * Toggles the calling user's favourite mark on a knowledge base post. The caller needs an identity
 * id. Their concrete groups are reduced to conditional group ids, and these, together with the
 * access level from UserConditionalGroupService, decide whether the post is visible to them. Only
 * a visible post can be marked. If a mark already exists it is removed, otherwise a new Favourite
 * mark is added. Both paths end in one commit and an OK result.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePost.CommandHandlers
{
    public class FavouriteKnowledgeBasePostCommandHandler : IRequestHandler<FavouriteKnowledgeBasePostCommand, ICommandResult>
    {
        private readonly ICallingUserService callingUserService;
        private readonly DAOContext context;
        private readonly UserConditionalGroupService conditionalGroupService;
        private readonly IServiceProvider serviceProvider;

        public FavouriteKnowledgeBasePostCommandHandler(ICallingUserService callingUserService, DAOContext context, UserConditionalGroupService conditionalGroupService, IServiceProvider serviceProvider)
        {
            this.callingUserService = callingUserService;
            this.context = context;
            this.conditionalGroupService = conditionalGroupService;
            this.serviceProvider = serviceProvider;
        }


        public async Task<ICommandResult> Handle(FavouriteKnowledgeBasePostCommand request, CancellationToken cancellationToken)
        {
            var callingIdentityId = callingUserService.IdentityId;
            // This is checked first because the identity id is needed both for the group lookup
            // and as the owner of the mark.
            if (!callingIdentityId.HasValue)
                return new CommandResult(Utilities.ResultStatus.BadRequest, "IdentityId is null");
            var userGroups = await context.UserConcreteGroupRepository.GetAllByUserIdentityAsync(callingIdentityId.Value);
            // Groups without a conditional group id are dropped.
            var userGroupIds = userGroups.Data.Where(x => x.UserConditionalGroupId.HasValue).Select(x => x.UserConditionalGroupId!.Value).ToList();

            var knowledgeBaseDataAccessLevel = await conditionalGroupService.GetKnowledgeBaseDataAccessLevel();
            var result = await context.KnowledgeBasePostRepository.GetAsync(request.PostId, callingUserService.UserId, userGroupIds, knowledgeBaseDataAccessLevel, new DataQuery());
            // A post that does not exist and one the caller may not see both give Forbidden, so
            // the two cases are not told apart.
            if (result.Data == null || !result.Data.Any())
                return new CommandResult(Utilities.ResultStatus.Forbidden);

            // The lookup, keyed by identity and post, gives the id of an existing mark or null.
            var favourite = await context.KnowledgeBasePostMarkingRepository.GetAsync(callingIdentityId.GetValueOrDefault(), request.PostId);
            if (favourite != null)
            {
                await context.KnowledgeBasePostMarkingRepository.RemoveAsync(favourite.Value);
                favourite = Guid.Empty;
            }
            else
            {
                // MarkType stores the integer value of the Favourite enum member, and CreatedDate
                // uses local time.
                var newFavourite = new KnowledgeBasePostMarking
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    UserIdentityId = callingIdentityId,
                    KnowledgeBasePostId = request.PostId,
                    MarkType = (int)Pelbefen.Shared.Helpdesk.MarkType.Favourite,
                    CreatedDate = DateTime.Now
                };
                await context.KnowledgeBasePostMarkingRepository.AddAsync(newFavourite);
                favourite = newFavourite.Id;
            }
            await context.CommitAsync();
            return new CommandResult(Utilities.ResultStatus.OK);
        }
    }
}
