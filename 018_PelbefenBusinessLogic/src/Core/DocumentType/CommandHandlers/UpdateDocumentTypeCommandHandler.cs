/*
 * Updates document types with the generic update handler; the document type repository is its only
 * customization.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DocumentType.Commands;

namespace Pelbefen.BusinessLogic.Core.DocumentType.CommandHandlers;

/// <summary>
/// Unlike the document update handler, this one overrides no Handle and passes no service provider
/// to the base.
/// </summary>
public class UpdateDocumentTypeCommandHandler : UpdateCommandHandler<UpdateDocumentTypeCommand, Pelbefen.Domain.Entities.Core.Documents.DocumentType>
{
    public UpdateDocumentTypeCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Pelbefen.Domain.Entities.Core.Documents.DocumentType> GetCRUDDAORepository()
    {
        return _context.DocumentTypeRepository;
    }
}
