/*
 * Returns compact summaries of the documents linked to one issue, person or asset, depending on
 * which identifier the query carries. The base list handler gets the shared context and mapper,
 * with the document repository as its read source. Handle queries that same repository directly
 * and wraps the rows in a data access result inside a command result.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Document.Queries;

namespace Pelbefen.BusinessLogic.Core.Document.QueryHandlers
{
    public class GetDocumentMiniBlockDataListQueryHandler : GetListQueryHandler<GetDocumentMiniBlockDataListQuery, Domain.Entities.Core.Documents.Document>,
        IRequestHandler<GetDocumentMiniBlockDataListQuery, ICommandResult>
    {
        public GetDocumentMiniBlockDataListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.Core.Documents.Document> GetReadDAORepository()
        {
            return _context.DocumentRepository;
        }

        public override async Task<ICommandResult> Handle(GetDocumentMiniBlockDataListQuery request, CancellationToken cancellationToken)
        {
            // The checks run in a fixed order, so the issue identifier wins over the person
            // identifier, which wins over the asset identifier. For example, a query carrying both
            // an issue and an asset identifier returns only the issue's documents.
            if (request.AssignedToIssueId is not null)
            {
                return new CommandResult(new DataAccessResult<Web.DTO.Core.Document.DocumentMiniBlockDto>(await _context.DocumentRepository.GetDocumentMiniBlockDataListAssociatedWithIssue(request.AssignedToIssueId!.Value)));
            }
            else if (request.AssignedToPersonId is not null)
            {
                return new CommandResult(new DataAccessResult<Web.DTO.Core.Document.DocumentMiniBlockDto>(await _context.DocumentRepository.GetDocumentMiniBlockDataListAssociatedWithPerson(request.AssignedToPersonId!.Value)));
            }
            else if (request.AssignedToAssetId is not null)
            {
                return new CommandResult(new DataAccessResult<Web.DTO.Core.Document.DocumentMiniBlockDto>(await _context.DocumentRepository.GetDocumentMiniBlockDataListAssociatedWithAsset(request.AssignedToAssetId!.Value)));
            }
            else
            {
                // With no identifier set, an empty list is wrapped instead of querying, so the
                // caller still gets a result object with zero entries.
                return new CommandResult(new DataAccessResult<Web.DTO.Core.Document.DocumentMiniBlockDto>(new List<Web.DTO.Core.Document.DocumentMiniBlockDto>()));
            }
        }
    }
}
