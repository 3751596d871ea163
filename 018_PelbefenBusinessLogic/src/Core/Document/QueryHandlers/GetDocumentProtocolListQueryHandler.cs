/*
 * Loads protocol data for the documents named in the request and returns it inside a command
 * result. The base list handler gets the shared context, mapper and document repository. Handle
 * bypasses the base class and calls the repository's protocol lookup itself.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Core.Document.Queries;

namespace Pelbefen.BusinessLogic.Core.Document.QueryHandlers
{
    public class GetDocumentProtocolListQueryHandler : GetListQueryHandler<GetDocumentProtocolListQuery, Domain.Entities.Core.Documents.Document>,
        IRequestHandler<GetDocumentProtocolListQuery, ICommandResult>
    {
        public GetDocumentProtocolListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.Core.Documents.Document> GetReadDAORepository()
        {
            return _context.DocumentRepository;
        }

        public async Task<ICommandResult> Handle(GetDocumentProtocolListQuery request, CancellationToken cancellationToken)
        {
            // The request's identifier collection is passed through unchanged, and this handler
            // applies no filtering or ordering of its own.
            var results = await _context.DocumentRepository.GetForProtocolAsync(request.DocumentIds);
            return new CommandResult(new DataAccessResult<DocumentProtocolDto>(results));
        }
    }
}
