/*
 * Answers a query for a document's history in inline list form. When the request carries a
 * DocumentId, the rows come from the document history repository; otherwise the request is refused
 * as a bad request.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DocumentHistory.Queries;
using Pelbefen.Domain.Entities.Core.Documents;

namespace Pelbefen.BusinessLogic.Core.DocumentHistory.QueryHandlers;

public class GetDocumentHistoryInlineListQueryHandler : GetListQueryHandler<GetDocumentHistoryInlineListQuery, Domain.Entities.Core.Documents.DocumentHistory>, IRequestHandler<GetDocumentHistoryInlineListQuery, ICommandResult>
{
    public GetDocumentHistoryInlineListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Names the repository the inherited list handler works with. The overridden Handle below goes
    /// to the same repository directly instead of calling the base.
    /// </summary>
    protected override IReadDAORepository<Domain.Entities.Core.Documents.DocumentHistory> GetReadDAORepository()
    {
        return _context.DocumentHistoryRepository;
    }

    public override async Task<ICommandResult> Handle(GetDocumentHistoryInlineListQuery request, CancellationToken cancellationToken)
    {
        if (request.DocumentId.HasValue)
        {
            // The whole request is handed over along with the id value.
            var result = await _context.DocumentHistoryRepository.GetAllForDocumentInline(request.DocumentId.Value, request);
            return new CommandResult(result);
        }
        else
        {
            // A missing id is answered with a BadRequest result and a message rather than an
            // exception, and no repository call is made.
            return new CommandResult(ResultStatus.BadRequest, "Parameter DocumentId is required.");
        }
    }
}
