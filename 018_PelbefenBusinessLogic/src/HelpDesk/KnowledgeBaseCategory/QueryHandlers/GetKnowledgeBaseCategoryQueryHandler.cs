/*
 * Fetches one knowledge base category by id and returns it as a DTO with its name and description
 * translated into the context's user language. Handle adds the translation entries to the query
 * and reads through the repository that GetReadDAORepository returns. It answers NotFound when the
 * result is null or holds no rows.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBaseCategory.QueryHandlers
{
    public class GetKnowledgeBaseCategoryQueryHandler : GetQueryHandler<GetKnowledgeBaseCategoryQuery, Domain.Entities.HelpDesk.KnowledgeBaseCategory>
    {
        public GetKnowledgeBaseCategoryQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper) { }

        protected override IReadDAORepository<Domain.Entities.HelpDesk.KnowledgeBaseCategory> GetReadDAORepository()
        {
            return _context.KnowledgeBaseCategoryRepository;
        }

        public override async Task<ICommandResult> Handle(GetKnowledgeBaseCategoryQuery request, CancellationToken cancellationToken)
        {
            request.AddWith("Name.Entries");
            request.AddWith("Description.Entries");

            // request carries both the id and the includes added above.
            var data = await GetReadDAORepository().GetAsync(request.Id, request);
            if (data == null || data.Data.Count == 0)
                return new CommandResult(Utilities.ResultStatus.NotFound);

            // The translated fields stay null when the entity lacks a Name or Description; all
            // other DTO fields come from the AutoMapper mapping.
            var commandResult = new CommandResult(data.Convert(x =>
            {
                var dto = mapper.Map<KnowledgeBaseCategoryDto>(x);
                dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                dto.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
                return dto;
            }));
            return commandResult;
        }
    }
}
