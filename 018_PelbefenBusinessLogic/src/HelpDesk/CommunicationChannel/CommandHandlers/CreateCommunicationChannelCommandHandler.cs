/*
 * Creates a communication channel after storing its name as a translation, and rejects the request
 * when a channel with the resulting name in the user's language already exists. Handle saves the
 * name through the translation service and writes the returned translation id back onto the
 * command. It then checks the channel repository for a duplicate. Only when there is no conflict
 * does it pass on to the base create handler.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.CommunicationChannel.Commands;
using Translation = Pelbefen.Domain.Entities.Translations.Translation;

namespace Pelbefen.BusinessLogic.HelpDesk.CommunicationChannel.CommandHandlers;

public class CreateCommunicationChannelCommandHandler : CreateCommandHandler<CreateCommunicationChannelCommand, Domain.Entities.HelpDdesk.CommunicationChannel>
{
    private readonly TranslationService translationService;

    public CreateCommunicationChannelCommandHandler(DAOContext context, IMapper mapper,TranslationService translationService) : base(context, mapper)
    {
        this.translationService = translationService;
    }

    /// <summary>
    /// Supplies the repository that the base create handler writes through.
    /// </summary>
    protected override Pelbefen.DataAccess.Core.Repositories.Common.ICRUDDAORepository<Domain.Entities.HelpDdesk.CommunicationChannel> GetCRUDDAORepository() {
        return _context.CommunicationChanelRepository;
    }


    public async override Task<ICommandResult> Handle(CreateCommunicationChannelCommand request, CancellationToken cancellationToken) {

        Translation translation = await translationService.AddOrUpdate(request.Name, "CommunicationChannel");

        // When the translation service returns null, the command keeps whatever NameId it already
        // carried.
        request.NameId = translation?.Id ?? request.NameId;

        var name = translation?.GetText(_context.UserLanguage);
        // The duplicate check uses the name text in the current user's language; if no translation
        // came back, the name passed here is null.
        if (_context.CommunicationChanelRepository.ExistsCommunicationChannel(name)) {
            var result = new CommandResult {
                CommandStatus = Utilities.ResultStatus.Conflict
            };
            // The conflict result carries one error message with an empty key, and the base create
            // handler is never reached.
            result.AddErrorMessage("", $"Communication chanel named {name} already exists!");
            return result;
        }

        return await base.Handle(request, cancellationToken);
    }


}
