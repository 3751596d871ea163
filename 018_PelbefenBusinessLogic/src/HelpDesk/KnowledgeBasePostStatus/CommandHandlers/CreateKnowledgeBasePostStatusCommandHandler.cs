/*
 * Creates a knowledge base post status whose name is held as a translation. The new id is
 * generated first, so the translation key and the entity share it. Next the name text in the
 * user's language is checked against existing statuses, and a match returns Conflict with an error
 * message. Otherwise the request is mapped to an entity, given the id and DralaDexId, added and
 * committed, and the id is returned.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePostStatus.CommandHandlers
{
    public class CreateKnowledgeBasePostStatusCommandHandler : CreateCommandHandler<CreateKnowledgeBasePostStatusCommand, Domain.Entities.HelpDesk.KnowledgeBasePostStatus>
    {
        private readonly TranslationService translationService;
        public CreateKnowledgeBasePostStatusCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
        {
            this.translationService = translationService;
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePostStatus> GetCRUDDAORepository()
        {
            return _context.KnowledgeBasePostStatusRepository;
        }

        public async override Task<ICommandResult> Handle(CreateKnowledgeBasePostStatusCommand request, CancellationToken cancellationToken)
        {
            // Generated before anything else so that the translation key below and the saved
            // entity use the same id.
            var id = Guid.NewGuid();
            // The key takes the form KnowledgeBasePostStatus_ followed by the new id. This is the
            // same form the update handler builds from an existing status id. AddOrUpdate runs
            // before the duplicate-name check below.
            Translation translation = await translationService.AddOrUpdate(request.Name, $"KnowledgeBasePostStatus_{id}");
            // If no translation comes back, the NameId already on the request is kept, and the
            // name text below becomes null.
            request.NameId = translation?.Id ?? request.NameId;
            var nameText = translation?.GetText(_context.UserLanguage);
            // The check uses only the name text in the current user's language, not the other
            // translations.
            if (_context.KnowledgeBasePostStatusRepository.ExistsType(nameText))
            {
                return new CommandResult() { CommandStatus = Utilities.ResultStatus.Conflict }
                                                .AddErrorMessage("", $"Knowledgebase post stauts type named {nameText} already exists!");
            }

            // The mapped entity picks up the NameId set above. Id and DralaDexId are set after
            // mapping, so they replace whatever the mapping produced.
            var entity = mapper.Map<Domain.Entities.HelpDesk.KnowledgeBasePostStatus>(request);
            entity.Id = id;
            entity.DralaDexId = _context.DralaDexId;

            await GetCRUDDAORepository().AddAsync(entity);
            await _context.CommitAsync();

            return new CommandResult(entity.Id);
        }
    }
}
