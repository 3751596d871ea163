/*
 * Fetches a single document status with the generic get query handler, which reads from the
 * repository returned below.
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

public class GetDocumentStatusQueryHandler : GetQueryHandler<GetDocumentStatusQuery, Domain.Entities.Core.Documents.DocumentStatus>
{
    public GetDocumentStatusQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// The only member overridden; the context's status repository is the same one the status
    /// command handlers use.
    /// </summary>
    protected override IReadDAORepository<Domain.Entities.Core.Documents.DocumentStatus> GetReadDAORepository()
    {
        return _context.DocumentStatusRepository;
    }
}
