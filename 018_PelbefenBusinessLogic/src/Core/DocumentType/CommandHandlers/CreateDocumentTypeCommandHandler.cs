/*
 * Creates document types with the generic create handler, pointed at the document type repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DocumentType.Commands;

namespace Pelbefen.BusinessLogic.Core.DocumentType.CommandHandlers;

/// <summary>
/// Handler for the <see cref="CreateDocumentTypeCommand"/>
/// </summary>
public class CreateDocumentTypeCommandHandler : CreateCommandHandler<CreateDocumentTypeCommand, Pelbefen.Domain.Entities.Core.Documents.DocumentType>
{
    public CreateDocumentTypeCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Repository the inherited create logic uses; the update, remove and get type handlers return
    /// the same one.
    /// </summary>
    protected override ICRUDDAORepository<Pelbefen.Domain.Entities.Core.Documents.DocumentType> GetCRUDDAORepository()
    {
        return _context.DocumentTypeRepository;
    }

    /// <summary>
    /// Overridden only to call the base handler and return its task unchanged, so it behaves like
    /// the generic create.
    /// </summary>
    public override Task<ICommandResult> Handle(CreateDocumentTypeCommand request, CancellationToken cancellationToken)
    {
        var result = base.Handle(request, cancellationToken);
        return result;
    }
}
