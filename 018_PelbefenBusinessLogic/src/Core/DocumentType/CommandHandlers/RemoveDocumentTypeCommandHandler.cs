/*
 * Deletes document types with the generic delete handler, pointed at the document type repository;
 * nothing else is changed.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DocumentType.Commands;

namespace Pelbefen.BusinessLogic.Core.DocumentType.CommandHandlers;

/// <summary>
/// Handler for the <see cref="RemoveDocumentTypeCommand"/>
/// </summary>
public class RemoveDocumentTypeCommandHandler : DeleteCommandHandler<RemoveDocumentTypeCommand, Pelbefen.Domain.Entities.Core.Documents.DocumentType>
{
    public RemoveDocumentTypeCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Hands the inherited delete logic the context's document type repository, the same one the
    /// other type handlers return.
    /// </summary>
    protected override ICRUDDAORepository<Pelbefen.Domain.Entities.Core.Documents.DocumentType> GetCRUDDAORepository()
    {
        return _context.DocumentTypeRepository;
    }
}
