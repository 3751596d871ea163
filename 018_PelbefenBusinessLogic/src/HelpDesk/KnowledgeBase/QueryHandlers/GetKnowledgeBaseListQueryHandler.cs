/*
 * Serves read queries for knowledge bases, both as a list and as a single item by id. Both
 * handlers add include paths for the localized name and description entries to the incoming query.
 * They map each entity to KnowledgeBaseDto with AutoMapper and then fill the translated name and
 * description for the context's current user language. Only the list handler restricts results by
 * the knowledge base access levels from the conditional group service. The single-item handler
 * returns NotFound when nothing comes back.
 */
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBase;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBase.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBase.QueryHandlers {
    internal class GetKnowledgeBaseListQueryHandler : GetListQueryHandler<GetKnowledgeBaseListQuery, Domain.Entities.HelpDesk.KnowledgeBase> {
        private readonly UserConditionalGroupService conditionalGroupService;
        public GetKnowledgeBaseListQueryHandler(DAOContext context, UserConditionalGroupService conditionalGroupService, IMapper mapper) : base(context, mapper) {
            this.conditionalGroupService = conditionalGroupService;
        }

        protected override IReadDAORepository<Domain.Entities.HelpDesk.KnowledgeBase> GetReadDAORepository() {
            return _context.KnowledgeBaseRepository;
        }

        public override async Task<ICommandResult> Handle(GetKnowledgeBaseListQuery request, CancellationToken cancellationToken) {
            // The include paths are added to the incoming request object, which the repository
            // call below also receives as its query argument.
            request.AddWith(@"Name.Entries");
            request.AddWith(@"Description.Entries");

            // These levels are passed to GetAllAsync as its first argument to restrict which
            // knowledge bases come back.
            var levels = await conditionalGroupService.GetKnowledgeBaseDataAccessLevel();

            var result = (await _context.KnowledgeBaseRepository.GetAllAsync(levels, request))
                .Convert(x =>
                {
                    var dto = mapper.Map<KnowledgeBaseDto>(x);
                    // The null-conditional leaves NameTranslated null when the entity has no Name,
                    // instead of throwing. DescriptionTranslated is handled the same way.
                    dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                    dto.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
                    return dto;
                });
            return new CommandResult(result);
        }
    }

    /// <summary>
    /// This is the single-item counterpart of the list handler. It uses the same include paths and
    /// DTO mapping but passes no access levels to the repository.
    /// </summary>
    internal class GetKnowledgeBaseQueryHandler : GetQueryHandler<GetKnowledgeBaseQuery, Domain.Entities.HelpDesk.KnowledgeBase> {
        public GetKnowledgeBaseQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) {
        }

        protected override IReadDAORepository<Domain.Entities.HelpDesk.KnowledgeBase> GetReadDAORepository() {
            return _context.KnowledgeBaseRepository;
        }

        public override async Task<ICommandResult> Handle(GetKnowledgeBaseQuery request, CancellationToken cancellationToken) {
            request.AddWith(@"Name.Entries");
            request.AddWith(@"Description.Entries");

            var command = await GetReadDAORepository().GetAsync(request.Id, request);
            // A null result and a result with an empty Data collection are both treated as not
            // found. In either case the handler returns status NotFound with no data.
            if (command == null || command.Data.Count == 0) {
                var result = new CommandResult();
                result.CommandStatus= Utilities.ResultStatus.NotFound;
                return result;
            }
            return new CommandResult(
                command.Convert(x =>
                {
                    // The mapping is the same as in the list handler: AutoMapper fills the DTO,
                    // then the translated texts are taken from the entries for the context's user
                    // language.
                    var dto = mapper.Map<KnowledgeBaseDto>(x);
                    dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                    dto.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
                    return dto;
                })
            );
        }
    }
}
