/*
 * Lists knowledge base posts related to an issue category, with optional search text. The handler
 * first resolves the knowledge base access levels from the conditional group service. It then
 * passes the category id, the search text, those levels and the request itself to the post
 * repository. The returned data is wrapped unmapped in a command result.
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
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePost.QueryHandlers {
    public class GetKnowledgeBasePostForIssueCategoryListQueryHandler : GetListQueryHandler<GetKnowledgeBasePostForIssueCategoryListQuery, Domain.Entities.HelpDesk.KnowledgeBasePost> {
        private readonly ICallingUserService callingUser;
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetKnowledgeBasePostForIssueCategoryListQueryHandler(DAOContext context, ICallingUserService callingUser, UserConditionalGroupService conditionalGroupService, IMapper mapper) : base(context, mapper) {
            this.callingUser = callingUser;
            this.conditionalGroupService = conditionalGroupService;
        }

        protected override IReadDAORepository<Pelbefen.Domain.Entities.HelpDesk.KnowledgeBasePost> GetReadDAORepository() {
            return _context.KnowledgeBasePostRepository;
        }

        public override async Task<ICommandResult> Handle(GetKnowledgeBasePostForIssueCategoryListQuery request, CancellationToken cancellationToken) {
            var levels = await conditionalGroupService.GetKnowledgeBaseDataAccessLevel();
            // IssueCategoryId must be set, because .Value on an empty nullable throws an
            // InvalidOperationException before the repository is called. SearchText is forwarded
            // as it stands.
            return new CommandResult(await _context.KnowledgeBasePostRepository.GetAllRelatedToIssueCategory(
                request.IssueCategoryId!.Value, request.SearchText, levels, request));
        }
    }
}
