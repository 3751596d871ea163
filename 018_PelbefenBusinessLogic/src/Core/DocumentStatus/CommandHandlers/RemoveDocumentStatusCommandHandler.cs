/*
 * Deletes DocumentStatus records with the generic delete handler, pointed at the document status
 * repository; nothing else is changed.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Core.DocumentStatus;

namespace Pelbefen.BusinessLogic.Core.DocumentStatus.CommandHandlers;

/// <summary>
/// Handler for the <see cref="RemoveDocumentStatusCommand"/>
/// </summary>
public class RemoveDocumentStatusCommandHandler : DeleteCommandHandler<RemoveDocumentStatusCommand, Pelbefen.Domain.Entities.Core.Documents.DocumentStatus>
{
    public RemoveDocumentStatusCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Returns the context's status repository, the same one the create, get and list status
    /// handlers return.
    /// </summary>
    protected override ICRUDDAORepository<Pelbefen.Domain.Entities.Core.Documents.DocumentStatus> GetCRUDDAORepository()
    {
        return _context.DocumentStatusRepository;
    }
}
