/*
 * Creates DocumentStatus records with the generic create handler, pointed at the document status
 * repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Core.DocumentStatus;

namespace Pelbefen.BusinessLogic.Core.DocumentStatus.CommandHandlers;

/// <summary>
/// Handler for the <see cref="CreateDocumentStatusCommand"/>
/// </summary>
public class CreateDocumentStatusCommandHandler : CreateCommandHandler<CreateDocumentStatusCommand, Pelbefen.Domain.Entities.Core.Documents.DocumentStatus>
{
    public CreateDocumentStatusCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Supplies the repository the inherited create logic works with; no other behaviour is
    /// overridden.
    /// </summary>
    protected override ICRUDDAORepository<Pelbefen.Domain.Entities.Core.Documents.DocumentStatus> GetCRUDDAORepository()
    {
        return _context.DocumentStatusRepository;
    }
}
