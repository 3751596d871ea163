/*
 * Deletes dictionary definitions except those the repository marks as system definitions, which
 * are rejected with BadRequest. All other definitions are removed by the base delete handler.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Dictionary.Commands;
using ResultStatus = Pelbefen.Utilities.ResultStatus;

namespace Pelbefen.BusinessLogic.Settings.DictionaryDefinition.CommandHandlers;

public class DeleteDictionaryDefinitionCommandHandler(DAOContext context, IMapper mapper) : DeleteCommandHandler<DeleteDictionaryDefinitionCommand, Domain.Entities.Dictionaries.DictionaryDefinition>(context, mapper)
{
    protected override ICRUDDAORepository<Domain.Entities.Dictionaries.DictionaryDefinition> GetCRUDDAORepository()
    {
        return _context.DictionaryDefinitionRepository;
    }

    public override async Task<ICommandResult> Handle(DeleteDictionaryDefinitionCommand request, CancellationToken cancellationToken)
    {
        // The system check runs before any delete, so system definitions are never passed to the
        // base handler.
        if (await _context.DictionaryDefinitionRepository.IsSystem(request.Id))
            return new CommandResult(ResultStatus.BadRequest);

        return await base.Handle(request, cancellationToken);
    }
}
