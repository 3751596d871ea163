/*
 * Lists knowledge base post relation contexts using the shared list handler. This class only
 * points that handler at the relation context repository and registers as the MediatR handler for
 * this query.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelationContext.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePostRelationContext.QueryHandlers
{
    public class GetKnowledgeBasePostRelationContextListQueryHandler : GetListQueryHandler<GetKnowledgeBasePostRelationContextListQuery, Domain.Entities.HelpDesk.KnowledgeBasePostRelationContext>, IRequestHandler<GetKnowledgeBasePostRelationContextListQuery, ICommandResult>
    {
        public GetKnowledgeBasePostRelationContextListQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper) { }

        protected override IReadDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePostRelationContext> GetReadDAORepository()
        {
            return _context.KnowledgeBasePostRelationContextRepository;
        }
    }
}
