/*
 * Passes the query's action id to the rule definition repository and returns the rule name it
 * yields, with no checks of its own.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Queries;
using MediatR;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleDefinition.QueryHandlers;

public class GetExistingRuleNameForActionQueryHandler : IRequestHandler<GetExistingRuleNameForActionQuery, string>
{
    private readonly DAOContext context;

    public GetExistingRuleNameForActionQueryHandler(DAOContext context)
    {
        this.context = context;
    }

    public async Task<string> Handle(GetExistingRuleNameForActionQuery request, CancellationToken cancellationToken)
    {
        return await context.RuleDefinitionRepository.GetExistingRuleNameForAction(request.ActionId);
    }
}
