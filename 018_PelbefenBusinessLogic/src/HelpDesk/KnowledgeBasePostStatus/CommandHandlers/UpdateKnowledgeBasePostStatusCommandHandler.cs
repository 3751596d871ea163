/*
 * Updates a knowledge base post status and its translated name. The name is stored under a key
 * built from the status id, and the request is pointed at the resulting translation. The name text
 * in the user's language is then compared with existing statuses, and a clash with any other
 * status returns Conflict. Otherwise the generic update handler applies the change.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePostStatus.CommandHandlers
{
    public class UpdateKnowledgeBasePostStatusCommandHandler : UpdateCommandHandler<UpdateKnowledgeBasePostStatusCommand, Domain.Entities.HelpDesk.KnowledgeBasePostStatus>
    {
        private readonly TranslationService translationService;
        public UpdateKnowledgeBasePostStatusCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
        {
            this.translationService = translationService;
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePostStatus> GetCRUDDAORepository()
        {
            return _context.KnowledgeBasePostStatusRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateKnowledgeBasePostStatusCommand request, CancellationToken cancellationToken)
        {
            // Using the status id in the key gives the same KnowledgeBasePostStatus_ form that the
            // create handler uses. This runs before the conflict check.
            Translation translation = await translationService.AddOrUpdate(request.Name, $"KnowledgeBasePostStatus_{request.Id}");
            request.NameId = translation?.Id ?? request.NameId;

            var nameText = translation?.GetText(_context.UserLanguage);
            // This loads every status whose name matches the text in the user's language. That
            // list can include the status being updated.
            var all = (await _context.KnowledgeBasePostStatusRepository.GetAllWithName(nameText)).Data;

            // The status's own match is ignored, so saving it under its current name passes. For
            // example, if status A is renamed to a name that status B already has, B's different
            // id gives Conflict.
            if (all.Any(x => x.Id != request.Id))
            {
                return new CommandResult() { CommandStatus = Utilities.ResultStatus.Conflict }
                        .AddErrorMessage("", $"Knowledgebase post status type named {nameText} already exists!");
            }

            // The request now carries the updated NameId, which the base handler applies to the
            // stored entity.
            return await base.Handle(request, cancellationToken);
        }

    }
}
