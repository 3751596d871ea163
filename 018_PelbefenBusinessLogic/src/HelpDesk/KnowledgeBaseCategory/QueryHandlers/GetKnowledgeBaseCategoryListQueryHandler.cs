/*
 * Serves the knowledge base category list, narrowing it by the caller's knowledge base access
 * level whenever the conditional group service returns one. Handle first asks for the translation
 * entries of name and description. It then fetches the access level and picks one of four paths: a
 * single knowledge base with or without the restriction, all categories under the restriction, or
 * the generic list handling of the base class when there is neither a knowledge base id nor a
 * non-empty access level. Each entity from the three repository paths is mapped to a DTO, with
 * name and description translated into the context's user language.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBaseCategory.QueryHandlers
{
    public class GetKnowledgeBaseCategoryListQueryHandler : GetListQueryHandler<GetKnowledgeBaseCategoryListQuery, Domain.Entities.HelpDesk.KnowledgeBaseCategory>, IRequestHandler<GetKnowledgeBaseCategoryListQuery, ICommandResult>
    {
        /// <summary>
        /// Supplies the caller's knowledge base access level. A null or empty result selects the
        /// repository overloads that take no access level, or hands the request to the base
        /// handler.
        /// </summary>
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetKnowledgeBaseCategoryListQueryHandler(DAOContext context, UserConditionalGroupService conditionalGroupService, IMapper mapper)
            : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
        }

        protected override IReadDAORepository<Domain.Entities.HelpDesk.KnowledgeBaseCategory> GetReadDAORepository()
        {
            return _context.KnowledgeBaseCategoryRepository;
        }

        public override async Task<ICommandResult> Handle(GetKnowledgeBaseCategoryListQuery request, CancellationToken cancellationToken)
        {
            // These includes travel with request, which the restricted repository calls and the
            // base handler receive, so GetText below has entries to read.
            request.AddWith("Name.Entries");
            request.AddWith("Description.Entries");

            var knowledgeBaseDataAccessLevel = await conditionalGroupService.GetKnowledgeBaseDataAccessLevel();

            DataAccess.Core.Helpers.DataAccessResult<Domain.Entities.HelpDesk.KnowledgeBaseCategory> data = null;
            // For example, KnowledgeBaseId 5 with a two-entry access level uses the restricted
            // per-knowledge-base call. KnowledgeBaseId 5 with an empty level uses the unrestricted
            // one. No id and an empty level returns the base result as it is, skipping the
            // translation mapping below.
            if (request.KnowledgeBaseId.HasValue)
            {
                if (knowledgeBaseDataAccessLevel != null && knowledgeBaseDataAccessLevel.Any())
                {
                    data = await _context.KnowledgeBaseCategoryRepository.GetAllForKnowledgeBaseAsync(request.KnowledgeBaseId.Value, knowledgeBaseDataAccessLevel, request);
                }
                else
                {
                    data = await _context.KnowledgeBaseCategoryRepository.GetAllForKnowledgeBaseAsync(request.KnowledgeBaseId.Value);
                }
            }
            else if (knowledgeBaseDataAccessLevel != null && knowledgeBaseDataAccessLevel.Any())
            {
                data = await _context.KnowledgeBaseCategoryRepository.GetAllAsync(knowledgeBaseDataAccessLevel, request);
            }
            else
            {
                return await base.Handle(request, cancellationToken);
            }

            // The translated fields are set after AutoMapper because they depend on the user
            // language held by the context. They stay null when the entity has no Name or
            // Description.
            var commandResult = new CommandResult(data.Convert(x =>
            {
                var dto = mapper.Map<Web.DTO.HelpDesk.KnowledgeBaseCategory.KnowledgeBaseCategoryDto>(x);
                dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                dto.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
                return dto;
            }));
            return commandResult;
        }
    }
}
