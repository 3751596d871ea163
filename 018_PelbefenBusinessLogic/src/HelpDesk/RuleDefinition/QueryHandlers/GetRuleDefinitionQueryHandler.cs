/*
 * Reads one rule definition through the base GetQueryHandler and adds its triggering event id and
 * code. When the base result has no rule, it returns NotFound instead.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleDefinition.QueryHandlers;

public class GetRuleDefinitionQueryHandler : GetQueryHandler<GetRuleDefinitionQuery, Domain.Entities.HelpDesk.RuleDefinition>
{
    public GetRuleDefinitionQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Domain.Entities.HelpDesk.RuleDefinition> GetReadDAORepository() => _context.RuleDefinitionRepository;

    public override async Task<ICommandResult> Handle(GetRuleDefinitionQuery request, CancellationToken cancellationToken)
    {
        var result = await base.Handle(request, cancellationToken);
        // If Data is not a list of rules, or the list is empty, rule is null and NotFound is
        // returned.
        var rule = (result.Data as List<Domain.Entities.HelpDesk.RuleDefinition>)?.FirstOrDefault();
        if (rule == null)
        {
            return new CommandResult(ResultStatus.NotFound);
        }
        var tevents = await _context.RuleEventRelationRepository.GetAll(rule.Id);
        // The rule is modified inside the base result, so the result returned below carries these
        // values. TriggeringEvent itself is not set here.
        rule.TriggeringEventId = tevents.Data.FirstOrDefault()?.Event.Id;
        rule.TriggeringEventCode = tevents.Data.FirstOrDefault()?.Event.Code;
        return result;
    }
}
