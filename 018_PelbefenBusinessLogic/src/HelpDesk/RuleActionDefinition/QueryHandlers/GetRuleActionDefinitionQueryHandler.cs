/*
 * Fetches one rule action definition through the generic GetQueryHandler; the only customization
 * here is pointing it at the rule action definition repository, so lookup, mapping and the result
 * shape all come from the base class.
 */
using AutoMapper;
using Newtonsoft.Json.Linq;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleActionDefinition.QueryHandlers
{
    public class GetRuleActionDefinitionQueryHandler : GetQueryHandler<GetRuleActionDefinitionQuery, Domain.Entities.HelpDesk.RuleActionDefinition>
    {
        public GetRuleActionDefinitionQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.HelpDesk.RuleActionDefinition> GetReadDAORepository()
        {
            return _context.RuleActionDefinitionRepository;
        }
    }
}
