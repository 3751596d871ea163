/*
 * Updates a communication channel after storing its name translation and making sure no other
 * channel already uses that name. The handler saves the request's name through TranslationService
 * and copies the resulting translation id into the request. It then reads the name text in the
 * user's language and looks for channels with that name. A match with a different id returns
 * Conflict; otherwise the base UpdateCommandHandler applies the update.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.CommunicationChannel.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.CommunicationChannel.CommandHandlers
{
    public class UpdateCommunicationChannelCommandHandelr : UpdateCommandHandler<UpdateCommunicationChannelCommand, Domain.Entities.HelpDdesk.CommunicationChannel>
    {
        private readonly TranslationService translationService;

        public UpdateCommunicationChannelCommandHandelr(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
        {
            this.translationService = translationService;
        }

        protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<Domain.Entities.HelpDdesk.CommunicationChannel> GetCRUDDAORepository()
        {
            return _context.CommunicationChanelRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateCommunicationChannelCommand request, CancellationToken cancellationToken)
        {
            // AddOrUpdate runs before the uniqueness check, so the translation is written even
            // when the update is then rejected with Conflict.
            var name = await translationService.AddOrUpdate(request.Name, "CommunicationChannel");
            // If AddOrUpdate returns null, the request keeps the NameId it arrived with.
            request.NameId = name?.Id ?? request.NameId;
            var nameString = name?.GetText(_context.UserLanguage);

            // The channel being updated is excluded by id, so saving it under its own current name
            // is allowed. GetAllWithName is waited on with .Result, which blocks the thread until
            // the lookup finishes.
            if (_context.CommunicationChanelRepository.GetAllWithName(nameString).Result.Data.Any(x => x.Id != request.Id))
            {
                var result = new CommandResult() { CommandStatus = Utilities.ResultStatus.Conflict };
                // The message is added under an empty key and names the conflicting text in the
                // user's language.
                result.AddErrorMessage("", $"Communication channel named {nameString} already exists!");
                return result;
            }

            return await base.Handle(request, cancellationToken);
        }
    }
}
