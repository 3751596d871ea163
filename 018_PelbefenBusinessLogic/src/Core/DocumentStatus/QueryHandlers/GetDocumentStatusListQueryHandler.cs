/*
 * Lists document statuses with the generic list query handler, pointed at the document status
 * repository.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DocumentStatus;

namespace Pelbefen.BusinessLogic.Core.DocumentStatus.QueryHandlers;

/// <summary>
/// Also declares the MediatR IRequestHandler interface for this query and result type explicitly.
/// </summary>
public class GetDocumentStatusListQueryHandler : GetListQueryHandler<GetDocumentStatusListQuery, Pelbefen.Domain.Entities.Core.Documents.DocumentStatus>,
    IRequestHandler<GetDocumentStatusListQuery, ICommandResult>
{
    public GetDocumentStatusListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Pelbefen.Domain.Entities.Core.Documents.DocumentStatus> GetReadDAORepository()
    {
        return _context.DocumentStatusRepository;
    }

    /// <summary>
    /// Passes the same request and token straight to the base list logic, so the results match the
    /// generic handler exactly.
    /// </summary>
    public override Task<ICommandResult> Handle(GetDocumentStatusListQuery request, CancellationToken cancellationToken)
    {
        return base.Handle(request, cancellationToken);
    }
}
