/*
 * Updates an issue impact and stores its name as a translation keyed by the impact id. The update
 * is refused when another impact already uses the same name in the user's language. The
 * translation id is written onto the command before the base update handler saves it.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueImpact.Commands;
using Pelbefen.BusinessLogic.Services.Settings;
using AutoMapper;
using Translation = Pelbefen.Domain.Entities.Translations.Translation;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;

namespace Pelbefen.BusinessLogic.HelpDesk.IsssueImpact.CommandHandlers;

public class UpdateIssueImpactCommandHandler : UpdateCommandHandler<UpdateIssueImpactCommand, Domain.Entities.HelpDdesk.IssueImpact> {
    private readonly TranslationService translationService;

    public UpdateIssueImpactCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper) {
        this.translationService = translationService;
    }
    protected override Pelbefen.DataAccess.Core.Repositories.Common.ICRUDDAORepository<Domain.Entities.HelpDdesk.IssueImpact> GetCRUDDAORepository() {
        return _context.IssueImpactRepository;
    }

    public async override Task<ICommandResult> Handle(UpdateIssueImpactCommand request, CancellationToken cancellationToken) {
        // The translation key includes the impact id, so each impact keeps its own translation; an
        // impact with id X uses the key IssueImpact_X.
        Translation translation = await translationService.AddOrUpdate(request.Name, "IssueImpact_" + request.Id);
        request.NameId = translation?.Id ?? request.NameId;
        // The duplicate check below compares on this user-language name and ignores the row whose
        // id matches the request, so saving an impact under its current name is not a conflict.
        var name = translation?.GetText(_context.UserLanguage);
        // Check parameter

        if (_context.IssueImpactRepository.GetAllWithName(name!).Result.Data.Any(x => x.Id != request.Id)) {
            var result = new CommandResult {
                CommandStatus = Utilities.ResultStatus.Conflict,
            };
            // A conflict returns before base.Handle, so the impact itself is not saved, although
            // the translation above has already been added or updated.
            result.AddErrorMessage("", $"Ticket impact named {name} already exists!");
            return result;
        }


        return await base.Handle(request, cancellationToken);
    }


}
