/*
 * Updates a document status record through the shared update handler, pointed at the document
 * status repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DocumentStatus;

namespace Pelbefen.BusinessLogic.Core.DocumentStatus.CommandHandlers;

public class UpdateDocumentStatusCommandHandler
    : UpdateCommandHandler<UpdateDocumentStatusCommand, Domain.Entities.Core.Documents.DocumentStatus>
{
    public UpdateDocumentStatusCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    /// <summary>
    /// The inherited update logic reads and writes through this repository.
    /// </summary>
    protected override ICRUDDAORepository<Domain.Entities.Core.Documents.DocumentStatus> GetCRUDDAORepository()
    {
        return _context.DocumentStatusRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateDocumentStatusCommand request,
        CancellationToken cancellationToken)
    {
        // Adds nothing of its own; all update behaviour, including how the request is mapped and
        // saved, comes from the base handler.
        return await base.Handle(request, cancellationToken);
    }
}
