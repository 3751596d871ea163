/*
 * Updates an issue priority after writing its name to the translation service under
 * "IssuePriority_{Id}", the same key form the create handler builds. The update is refused when
 * another priority already carries the translated name; otherwise the shared update handler does
 * the rest.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssuePriority.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssuePriority.CommandHandlers;

public class UpdateIssuePriorityCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : UpdateCommandHandler<UpdateIssuePriorityCommand, Domain.Entities.HelpDesk.IssuePriority>(context, mapper) {

    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssuePriority> GetCRUDDAORepository() {
        return _context.IssuePriorityRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateIssuePriorityCommand request, CancellationToken cancellationToken) {
        var translation = await translationService.AddOrUpdate(request.Name, "IssuePriority_" + request.Id);
        // A null translation leaves the caller's NameId in place, and the name checked below is
        // then null.
        request.NameId = translation?.Id ?? request.NameId;
        string name = translation?.GetText(_context.UserLanguage);
        // Records with the request's own Id are skipped, so saving a priority under its unchanged
        // name passes. Any other record with that name returns Conflict.
        if(_context.IssuePriorityRepository.GetAllWithName(name).Result.Data.Any(x => x.Id != request.Id))
            return new CommandResult {
                CommandStatus = ResultStatus.Conflict
            }.AddErrorMessage("", $"Ticket priority named {name} already exists!");


        return await base.Handle(request, cancellationToken);
    }
}
