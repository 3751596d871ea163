/*
 * Returns the calling user's favourite knowledge base posts, limited by the knowledge base access
 * levels from the conditional group service. The handler fetches those levels first. It then
 * passes them, together with the request and the caller's identity id, to the post repository's
 * favourites query. Whatever the repository returns is wrapped in a command result without further
 * mapping.
 */
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePost.QueryHandlers {
    public class GetFavouritesKnowledgeBasePostListQueryHandler : GetListQueryHandler<GetFavouritesKnowledgeBasePostListQuery, Domain.Entities.HelpDesk.KnowledgeBasePost> {
        private readonly ICallingUserService callingUser;
        private readonly UserConditionalGroupService conditionalGroupService;
        
        public GetFavouritesKnowledgeBasePostListQueryHandler(DAOContext context, ICallingUserService callingUser, UserConditionalGroupService conditionalGroupService, IMapper mapper) : 
            base(context, mapper) {
            this.callingUser = callingUser;
            this.conditionalGroupService = conditionalGroupService;
        }

        protected override IReadDAORepository<Pelbefen.Domain.Entities.HelpDesk.KnowledgeBasePost> GetReadDAORepository() {
            return _context.KnowledgeBasePostRepository;
        }

        /// <summary>
        /// The levels are resolved before the repository call because GetAllFavourite takes them as
        /// its first argument. Unlike the other post handlers here, IdentityId is passed as the
        /// nullable value itself and is not unwrapped with .Value.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetFavouritesKnowledgeBasePostListQuery request, CancellationToken cancellationToken) {
            var levels = await conditionalGroupService.GetKnowledgeBaseDataAccessLevel();
            return new CommandResult(await _context.KnowledgeBasePostRepository.GetAllFavourite(levels, request, callingUser.IdentityId));
        }
    }
}
