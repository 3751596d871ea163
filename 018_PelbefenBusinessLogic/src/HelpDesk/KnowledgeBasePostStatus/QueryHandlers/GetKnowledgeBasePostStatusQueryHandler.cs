/*
 * Returns a single knowledge base post status as a DTO with its name translated into the current
 * user's language. The query is extended so the repository also loads the name's translation
 * entries. Those entries are what the text lookup reads when the entity is converted.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePostStatus.QueryHandlers
{
    public class GetKnowledgeBasePostStatusQueryHandler : GetQueryHandler<GetKnowledgeBasePostStatusQuery, Domain.Entities.HelpDesk.KnowledgeBasePostStatus>
    {
        public GetKnowledgeBasePostStatusQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePostStatus> GetReadDAORepository()
        {
            return _context.KnowledgeBasePostStatusRepository;
        }


        public override async Task<ICommandResult> Handle(GetKnowledgeBasePostStatusQuery request, CancellationToken cancellationToken)
        {
            // This adds the include path Name.Entries, so the translation entries are loaded
            // together with the status.
            request.AddWith(nameof(Domain.Entities.HelpDesk.KnowledgeBasePostStatus.Name) + ".Entries");
            // Convert keeps the repository's result and changes only its data. Each entity is
            // mapped to the DTO and given the translated name.
            return new CommandResult((await GetReadDAORepository().GetAsync(request.Id, request)).Convert(x => {
                    var postStatus = mapper.Map<KnowledgeBasePostStatusDto>(x);
                    // NameTranslated is null when the status has no Name.
                    postStatus.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                    return postStatus;
                }));
        }
    }
}
