/*
 * Fetches one document type with the generic get query handler, which reads from the repository
 * returned below.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DocumentType.Queries;

namespace Pelbefen.BusinessLogic.Core.DocumentType.QueryHandlers;

/// <summary>
/// Handler for the <see cref="GetDocumentTypeQuery"/>
/// </summary>
public class GetDocumentTypeQueryHandler : GetQueryHandler<GetDocumentTypeQuery, Pelbefen.Domain.Entities.Core.Documents.DocumentType>
{
    public GetDocumentTypeQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// The only override; the same document type repository backs the list, create, update and
    /// remove type handlers.
    /// </summary>
    protected override IReadDAORepository<Pelbefen.Domain.Entities.Core.Documents.DocumentType> GetReadDAORepository()
    {
        return _context.DocumentTypeRepository;
    }
}
