/*
 * Creates a rule definition and, when a triggering event id is given, links the rule to that
 * event. Handle first rejects a name that already exists, then maps the request, assigns a new id,
 * and adds the rule and its event relation. It then commits and renumbers the OrderIndex of the
 * rules returned for the triggering event, committing a second time.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleDefinition.CommandHandlers;

public class CreateRuleDefinitionCommandHandler : CreateCommandHandler<CreateRuleDefinitionCommand, Domain.Entities.HelpDesk.RuleDefinition>
{
    public CreateRuleDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.RuleDefinition> GetCRUDDAORepository() => _context.RuleDefinitionRepository;


    public override async Task<ICommandResult> Handle(CreateRuleDefinitionCommand request, CancellationToken cancellationToken)
    {
        // A duplicate name returns UnprocessableEntity before anything is mapped or added.
        if (await _context.RuleDefinitionRepository.Exists(request.Name))
        {
            return new CommandResult(ResultStatus.UnprocessableEntity, $"Rule definition named {request.Name} already exists!");
        }
        var rule = mapper.Map<Domain.Entities.HelpDesk.RuleDefinition>(request);
        // The id is generated here rather than taken from the mapped request, and the relation row
        // below reuses it.
        rule.Id = Guid.NewGuid();
        rule.DralaDexId = _context.DralaDexId;

        if (request.BusinessObject is null)
        {
            request.BusinessObject = BusinessObjectHelper.DeterminateBusinessObject((MHModule)request.Module, request.BusinessObject);
        }
        await GetCRUDDAORepository().AddAsync(rule);

        if (request.TriggeringEventId is not null)
        {
            var ruleEventRelation = new RuleEventRelation
            {
                Id = Guid.NewGuid(),
                RuleId = rule.Id,
                EventId = request.TriggeringEventId.Value,
                DralaDexId = _context.DralaDexId
            };

            await _context.RuleEventRelationRepository.AddAsync(ruleEventRelation);
        }
        // This first commit persists the new rule and relation before the rule list is read back
        // for renumbering.
        await _context.CommitAsync();
        var rules = (await _context.RuleDefinitionRepository.GetAll(request.TriggeringEventId)).Data;
        // Numbering starts at 1 in the order GetAll returns the rules, so three returned rules get
        // 1, 2 and 3.
        int orderIndex = 0;
        foreach (var ruleDef in rules)
        {
            ruleDef.OrderIndex = ++orderIndex;
            await GetCRUDDAORepository().EditAsync(ruleDef);
        }

        await _context.CommitAsync();

        return new CommandResult(rule.Id);
    }
}
