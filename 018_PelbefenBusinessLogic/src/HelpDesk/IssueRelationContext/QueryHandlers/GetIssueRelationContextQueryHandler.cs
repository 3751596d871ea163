/*
 * Gets a single issue relation context entirely through the GetQueryHandler base, which is given
 * IssueRelationContextRepository as its read repository. Lookup, mapping and the returned result
 * therefore all come from the base class.
 */
using AutoMapper;

using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelationContext.QueryHandlers
{
    public class GetIssueRelationContextQueryHandler : GetQueryHandler<GetIssueRelationContextQuery, Domain.Entities.HelpDesk.IssueRelationContext>
    {
        public GetIssueRelationContextQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.HelpDesk.IssueRelationContext> GetReadDAORepository()
        {
            return _context.IssueRelationContextRepository;
        }
    }
}
