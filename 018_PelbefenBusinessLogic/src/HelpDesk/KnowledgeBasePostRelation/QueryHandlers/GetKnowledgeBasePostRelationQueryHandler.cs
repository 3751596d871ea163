/*
 * Returns a single knowledge base post relation through the generic single-item query handler,
 * with the relation repository as its source.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePostRelation.QueryHandlers
{
    public class GetKnowledgeBasePostRelationQueryHandler : GetQueryHandler<GetKnowledgeBasePostRelationQuery, Domain.Entities.HelpDesk.KnowledgeBasePostRelation>
    {
        public GetKnowledgeBasePostRelationQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The base handler loads the relation by the id in the query through this repository.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePostRelation> GetReadDAORepository()
        {
            return _context.KnowledgeBasePostRelationRepository;
        }
    }
}
