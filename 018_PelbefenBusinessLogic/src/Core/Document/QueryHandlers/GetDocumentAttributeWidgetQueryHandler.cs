/*
 * Answers a query for one document's attribute widget by asking the document repository for it by
 * id and wrapping whatever comes back in a command result.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Document.Queries;

namespace Pelbefen.BusinessLogic.Core.Document.QueryHandlers
{
    public class GetDocumentAttributeWidgetQueryHandler : GetQueryHandler<GetDocumentAttributeWidgetQuery, Domain.Entities.Core.Documents.Document>
    {
        public GetDocumentAttributeWidgetQueryHandler(DAOContext context, IMapper mapper)
                : base(context, mapper) { }

        /// <summary>
        /// Gives the base handler the document repository, the same one that Handle queries
        /// directly.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.Core.Documents.Document> GetReadDAORepository()
            => _context.DocumentRepository;

        public override async Task<ICommandResult> Handle(GetDocumentAttributeWidgetQuery request, CancellationToken cancellationToken)
        {
            // The repository does the lookup from request.Id alone; no other field of the query is
            // read here.
            var data = await _context.DocumentRepository.GetDocumentAttributeWidget(request.Id);
            return new CommandResult(data);
        }
    }
}
