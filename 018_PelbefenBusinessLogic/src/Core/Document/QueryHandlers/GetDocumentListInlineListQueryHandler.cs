/*
 * Fetches a list of documents for an inline list by passing the query and its document type id to
 * the document repository and wrapping the result in a command result.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Document.Queries;

namespace Pelbefen.BusinessLogic.Core.Document.QueryHandlers
{
    public class GetDocumentListInlineListQueryHandler : GetListQueryHandler<GetDocumentListInlineListQuery, Domain.Entities.Core.Documents.Document>, IRequestHandler<GetDocumentListInlineListQuery, ICommandResult>
    {
        public GetDocumentListInlineListQueryHandler(DAOContext context, IMapper mapper)
                : base(context, mapper) { }

        protected override IReadDAORepository<Domain.Entities.Core.Documents.Document> GetReadDAORepository() => _context.DocumentRepository;

        public override async Task<ICommandResult> Handle(GetDocumentListInlineListQuery request, CancellationToken cancellationToken)
        {
            // Unlike the grid handler, this applies no access level, view filter or row styles;
            // the repository receives only the request and its DocumentTypeId.
            var result = await _context.DocumentRepository.GetAllForListAsync(request, request.DocumentTypeId);
            var data = new CommandResult(result);

            return data;
        }
    }
}
