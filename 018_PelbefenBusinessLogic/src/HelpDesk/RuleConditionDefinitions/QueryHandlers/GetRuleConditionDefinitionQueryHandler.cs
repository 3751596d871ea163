/*
 * Returns a single rule condition definition through the generic GetQueryHandler. This class only
 * provides the repository; how the item is fetched and returned is decided in the base class.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.QueryHandlers;

public class GetRuleConditionDefinitionQueryHandler : GetQueryHandler<GetRuleConditionDefinitionQuery, Domain.Entities.HelpDesk.RuleConditionDefinition>
{
    public GetRuleConditionDefinitionQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }
    /// <summary>
    /// Points the generic read base at the rule condition repository, the same one the list handler
    /// uses.
    /// </summary>
    protected override IReadDAORepository<Domain.Entities.HelpDesk.RuleConditionDefinition> GetReadDAORepository()
    {
        return _context.RuleConditionDefinitionRepository;
    }
}
