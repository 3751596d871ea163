/*
 * Returns one knowledge base post as a KnowledgeBasePostDto, with its title, summary and body
 * translated into the user's language, but only if the caller may see the post. The request itself
 * serves as the data query after the translation entries are added to it. Whatever query options
 * it carries therefore reach the repository, together with the caller's conditional group ids and
 * the knowledge base access level.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePost.QueryHandlers
{
    public class GetKnowledgeBasePostQueryHandler : GetQueryHandler<GetKnowledgeBasePostQuery, Domain.Entities.HelpDesk.KnowledgeBasePost>
    {
        private readonly ICallingUserService callingUser;
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetKnowledgeBasePostQueryHandler(DAOContext context, IMapper mapper, ICallingUserService callingUser, UserConditionalGroupService conditionalGroupService) : base(context, mapper)
        {
            this.callingUser = callingUser;
            this.conditionalGroupService = conditionalGroupService;
        }

        protected override IReadDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePost> GetReadDAORepository() => _context.KnowledgeBasePostRepository;
        public override async Task<ICommandResult> Handle(GetKnowledgeBasePostQuery request, CancellationToken cancellationToken)
        {
            // Asks the query to also load the entries behind the title, summary and body.
            request.AddWith("Title.Entries");
            request.AddWith("Summary.Entries");
            request.AddWith("Body.Entries");

            // If the caller has no identity id, reading Value throws, so this handler needs an
            // identity id to be present.
            var userGroups = await _context.UserConcreteGroupRepository.GetAllByUserIdentityAsync(callingUser.IdentityId!.Value);
            var userGroupIds = userGroups.Data.Where(x => x.UserConditionalGroupId.HasValue).Select(x => x.UserConditionalGroupId!.Value).ToList();

            var knowledgeBaseDataAccessLevel = await conditionalGroupService.GetKnowledgeBaseDataAccessLevel();
            var result = await _context.KnowledgeBasePostRepository.GetAsync(request.Id, callingUser.UserId, userGroupIds, knowledgeBaseDataAccessLevel, request);
            // Missing posts and hidden posts both give Forbidden.
            if (result.Data == null || !result.Data.Any())
                return new CommandResult(Utilities.ResultStatus.Forbidden);

            // Each post is mapped first, then the three translated fields are filled for the
            // user's language. A null title, body or summary leaves its field null.
            return new CommandResult(result.Convert(x =>
            {
                var dto = mapper.Map<KnowledgeBasePostDto>(x);
                dto.TitleTranslated = x.Title?.GetText(_context.UserLanguage);
                dto.BodyTranslated = x.Body?.GetText(_context.UserLanguage);
                dto.SummaryTranslated = x.Summary?.GetText(_context.UserLanguage);
                return dto;
            }));
        }
    }
}
