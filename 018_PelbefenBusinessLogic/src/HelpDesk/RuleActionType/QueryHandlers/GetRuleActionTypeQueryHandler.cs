/*
 * Fetches one rule action type through the generic GetQueryHandler; the base class does the lookup
 * and mapping against the rule action type repository returned below.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleActionType.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleActionType.QueryHandlers
{
    public class GetRuleActionTypeQueryHandler : GetQueryHandler<GetRuleActionTypeQuery, Domain.Entities.HelpDesk.RuleActionType>
    {
        public GetRuleActionTypeQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.HelpDesk.RuleActionType> GetReadDAORepository()
        {
            return _context.RuleActionTypeRepository;
        }
    }
}
