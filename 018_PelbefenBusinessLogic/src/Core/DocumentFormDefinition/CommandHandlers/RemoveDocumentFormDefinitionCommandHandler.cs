/*
 * Removes a document form definition by deleting the form definition record itself through its own
 * repository, then committing and returning the id. The overridden Handle bypasses the inherited
 * delete, so this request does not use the link repository returned below.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DocumentFormDefinition.Commands;

namespace Pelbefen.BusinessLogic.Core.DocumentFormDefinition.CommandHandlers;

public class RemoveDocumentFormDefinitionCommandHandler : DeleteCommandHandler<RemoveDocumentFormDefinitionCommand, Pelbefen.Domain.Entities.Core.Documents.DocumentFormDefinition>
{
    public RemoveDocumentFormDefinitionCommandHandler(DAOContext context, AutoMapper.IMapper mapper) : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Pelbefen.Domain.Entities.Core.Documents.DocumentFormDefinition> GetCRUDDAORepository()
    {
        return _context.DocumentFormDefinitionRepository;
    }

    public override async Task<ICommandResult> Handle(RemoveDocumentFormDefinitionCommand request, CancellationToken cancellationToken)
    {
        await _context.FormDefinitionRepository.RemoveAsync(request.FormDefinitionId);
        await _context.CommitAsync();
        // Returns the requested id rather than a value read back from storage.
        return new CommandResult(request.FormDefinitionId);
    }
}
