/*
 * Fetches a single knowledge base post relation context, leaving all the work to the shared get
 * handler, which reads from the repository returned here.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelationContext.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePostRelationContext.QueryHandlers
{
    public class GetKnowledgeBasePostRelationContextQueryHandler : GetQueryHandler<GetKnowledgeBasePostRelationContextQuery, Domain.Entities.HelpDesk.KnowledgeBasePostRelationContext>
    {
        public GetKnowledgeBasePostRelationContextQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper) { }

        protected override IReadDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePostRelationContext> GetReadDAORepository()
        {
            return _context.KnowledgeBasePostRelationContextRepository;
        }
    }
}
