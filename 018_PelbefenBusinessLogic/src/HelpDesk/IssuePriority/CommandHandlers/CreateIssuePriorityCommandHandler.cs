/*
 * Creates an issue priority whose name is stored through the translation service. The name is
 * stored under a key built from a freshly generated id. The request is rejected when the
 * translated name already exists; otherwise the mapped entity is added and the context committed.
 * The translation is written before the duplicate check, so a rejected request has already called
 * AddOrUpdate.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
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

public class CreateIssuePriorityCommandHandler(DAOContext context, AutoMapper.IMapper mapper, TranslationService translationService) : CreateCommandHandler<CreateIssuePriorityCommand, Domain.Entities.HelpDesk.IssuePriority>(context, mapper) {

    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssuePriority> GetCRUDDAORepository() {
        return _context.IssuePriorityRepository;
    }

    public override async Task<ICommandResult> Handle(CreateIssuePriorityCommand request, CancellationToken cancellationToken) {
        // The same Guid builds the translation key "IssuePriority_{id}" and becomes the entity's
        // Id, so each priority's name entry can be found from its id.
        Guid newId = Guid.NewGuid();

        var translation = await translationService.AddOrUpdate(request.Name, "IssuePriority_" + newId);
        // When AddOrUpdate returns null, the NameId sent by the caller is kept unchanged.
        request.NameId = translation?.Id ?? request.NameId;
        string name = translation?.GetText(_context.UserLanguage);

        if(await _context.IssuePriorityRepository.ExistsPriority(name))
            return new CommandResult {
                CommandStatus = ResultStatus.UnprocessableEntity
            }.AddErrorMessage("", $"Ticket priority named {name} already exists!");

        var ticketPriority = mapper.Map<Domain.Entities.HelpDesk.IssuePriority>(request);
        // This is set after mapping, so whatever the mapper produced cannot replace the id already
        // used in the translation key.
        ticketPriority.Id = newId;
        // The new priority is tied to the current DralaDexId from the context.
        ticketPriority.DralaDexId = _context.DralaDexId;

        await GetCRUDDAORepository().AddAsync(ticketPriority);

        await _context.CommitAsync();

        // The result carries the new id.
        return new CommandResult(ticketPriority.Id);
    }
}
