/*
 * Returns rule definitions visible to the caller and attaches each rule's triggering event. By
 * default it filters by module and business object. When a triggering event code is given, it
 * instead filters by that code and by whether the caller is an agent. Both queries apply the
 * caller's rule definition access levels. Afterwards it reads each rule's event relations and
 * copies the first related event onto the rule.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Queries;
using MediatR;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleDefinition.QueryHandlers;

public class GetRuleDefinitionListQueryHandler : GetListQueryHandler<GetRuleDefinitionListQuery, Domain.Entities.HelpDesk.RuleDefinition>, IRequestHandler<GetRuleDefinitionListQuery, ICommandResult>
{
    /// <summary>
    /// This field holds the same context that is passed to the base; Handle reads it through the
    /// base's _context.
    /// </summary>
    private readonly DAOContext context;
    private readonly ICallingUserService callingUserService;
    private readonly UserConditionalGroupService conditionalGroupService;

    public GetRuleDefinitionListQueryHandler(DAOContext context, ICallingUserService callingUserService, UserConditionalGroupService conditionalGroupService, IMapper mapper) : base(context, mapper)
    {
        this.context = context;
        this.callingUserService = callingUserService;
        this.conditionalGroupService = conditionalGroupService;
    }

    protected override IReadDAORepository<Domain.Entities.HelpDesk.RuleDefinition> GetReadDAORepository() => _context.RuleDefinitionRepository;

    public override async Task<ICommandResult> Handle(GetRuleDefinitionListQuery request, CancellationToken cancellationToken)
    {
        var ruleDefinitionAccesslevels = await conditionalGroupService.GetRuleDefinitionDataAccessLevel();


        // This query always runs, and its result is replaced when a triggering event code is
        // present.
        var result = new CommandResult(await _context.RuleDefinitionRepository.GetAll(request.Module, request.BusinessObject, request, ruleDefinitionAccesslevels));

        if (request.TriggeringEventCode is not null)
        {
            List<Domain.Entities.AccessLevels.Levels.MenuCustomActionDataAccessLevel>? customActionAccesslevels = null;
            // Custom action access levels are loaded only for DocumentActionOnClick; for any other
            // event code, null is passed.
            if (request.TriggeringEventCode == (int)EventType.DocumentActionOnClick)
            {
                customActionAccesslevels = await conditionalGroupService.GetMenuCustomActionDataAccessLevel(MHModule.HelpDesk);
            }
            result = new CommandResult(await _context.RuleDefinitionRepository.GetAll(request.TriggeringEventCode.Value, callingUserService.UserIsAgent(), customActionAccesslevels, ruleDefinitionAccesslevels));
        }

        // Both GetAll overloads are expected to return a List of RuleDefinition in Data.
        var rules = result.Data as List<Domain.Entities.HelpDesk.RuleDefinition>;
        foreach (var rule in rules!)
        {
            // This issues one relation query per rule and uses only the first relation, so a rule
            // with no relation gets null in all three fields.
            var tevents = await _context.RuleEventRelationRepository.GetAll(rule.Id);
            rule.TriggeringEventId = tevents.Data.FirstOrDefault()?.Event.Id;
            rule.TriggeringEventCode = tevents.Data.FirstOrDefault()?.Event.Code;
            rule.TriggeringEvent = tevents.Data.FirstOrDefault()?.Event;

        }
        return result;
    }
}
