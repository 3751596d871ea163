/*
 * Returns knowledge base posts in the form produced by the repository's GetAllForList, filtered by
 * the access levels from the conditional group service. The handler implements the MediatR handler
 * interface directly and works with the data context itself, with no generic base handler.
 */
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePost.QueryHandlers {
    public class GetKnowledgeBasePostListInlineListQueryHandler : IRequestHandler<GetKnowledgeBasePostListInlineListQuery, ICommandResult> {
        private readonly DAOContext context;
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetKnowledgeBasePostListInlineListQueryHandler(DAOContext context, 
            UserConditionalGroupService conditionalGroupService, IMapper mapper)  {
            this.context = context;
            this.conditionalGroupService = conditionalGroupService;
        }

        public async Task<ICommandResult> Handle(GetKnowledgeBasePostListInlineListQuery request, CancellationToken cancellationToken) {
            // The levels are awaited first because GetAllForList takes them as its first argument.
            // The request object itself is forwarded as the second argument.
            var levels = await conditionalGroupService.GetKnowledgeBaseDataAccessLevel();

            return new CommandResult(await context.KnowledgeBasePostRepository.GetAllForList(
                 levels, request));
        }
    }
}
